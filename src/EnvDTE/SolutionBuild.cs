/*
 * Declares the COM interface for a solution's build settings, exposing the active solution
 * configuration and the collection of all configurations.
 */
namespace EnvDTE
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("A3C1C40C-9218-4D4C-9DAA-075F64F6922C"), TypeIdentifier]
    public interface SolutionBuild
    {
        /// <summary>
        /// VSApi starts here to find each project's configuration and platform in the active build.
        /// </summary>
        [DispId(3)]
        SolutionConfiguration ActiveConfiguration { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(13)]
        SolutionConfigurations SolutionConfigurations { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
