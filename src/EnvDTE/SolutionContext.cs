/*
 * A COM interface for one project's context in a solution configuration: the configuration name
 * can be read and written, the platform only read. Both are BSTRs under dispatch IDs 4 and 5.
 * ProjectContext implements it.
 */
namespace EnvDTE
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("FC6A1A82-9C8A-47BB-A046-6E965DF5A99B")]
    [TypeIdentifier()]
    [ComImport()]
    public interface SolutionContext
    {
        [DispId(4)]
        string ConfigurationName { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(5)]
        string PlatformName { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
