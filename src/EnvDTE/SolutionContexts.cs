/*
 * A COM collection of solution contexts. Its default member Item, dispatch ID 0, takes a VARIANT
 * index and returns one context. Items implements it with a 1-based number or a name.
 */
namespace EnvDTE
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("0685B546-FB84-4917-AB98-98D40F892D61")]
    [TypeIdentifier()]
    [DefaultMember("Item")]
    [ComImport()]
    public interface SolutionContexts : IEnumerable
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        SolutionContext Item([In, MarshalAs(UnmanagedType.Struct)] object index);
    }
}
