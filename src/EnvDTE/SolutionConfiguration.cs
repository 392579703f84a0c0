/*
 * Declares the COM interface for one solution configuration, giving its name and the per-project
 * contexts that hold each project's configuration and platform.
 */
namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, DefaultMember("Name"), Guid("60AAAD75-CB8D-4C62-9959-24D6A6A50DE7")]
    public interface SolutionConfiguration
    {
        [DispId(0)]
        string Name { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// VSApi indexes these contexts by a project's unique name.
        /// </summary>
        [DispId(3)]
        SolutionContexts SolutionContexts { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
