/*
 * Declares the COM collection of solution configurations, which can be enumerated through
 * IEnumerable and indexed through Item, its default member.
 */
namespace EnvDTE
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("23E78ED7-C9E1-462D-8BC6-366003486ED9"), DefaultMember("Item")]
    public interface SolutionConfigurations : IEnumerable
    {
        /// <summary>
        /// The index object is marshaled as a VARIANT.
        /// </summary>
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SolutionConfiguration Item([In, MarshalAs(UnmanagedType.Struct)] object index);
    }
}
