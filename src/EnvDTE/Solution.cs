/*
 * Declares the Solution COM interface, reached through DTE.Solution, whose SolutionBuild property
 * is read through dispatch ID 38.
 */
namespace EnvDTE
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("26F6CC4B-7A48-4E4D-8AF5-9E960232E05F"), TypeIdentifier]
    public interface Solution
    {
        [DispId(38)]
        SolutionBuild SolutionBuild { [DispId(38), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
