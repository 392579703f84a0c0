/*
 * Declares the COM interface for one item of a project, matched by its GUID, giving the item's
 * name, its language-specific object and the project that contains it.
 */
namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("0B48100A-473E-433C-AB8F-66B9739AB620"), DefaultMember("Name")]
    public interface ProjectItem
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(108)]
        object Object { [MethodImpl(MethodImplOptions.InternalCall), DispId(108)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// VSApi reads UniqueName from this project to find the item's entry in the active solution
        /// build.
        /// </summary>
        [DispId(0x79)]
        Project ContainingProject { [DispId(0x79), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
