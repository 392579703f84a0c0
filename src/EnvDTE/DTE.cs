/*
 * Declares the DTE automation interface as a type-equivalent COM interface whose Solution property
 * is read through dispatch ID 209.
 */
namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, DefaultMember("Name"), Guid("04A72314-32E9-48E2-9B87-A63603454F3E")]
    public interface DTE
    {
        [DispId(209)]
        Solution Solution { [DispId(209), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
