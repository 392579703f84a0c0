/*
 * Declares the COM interface through which the automation model hands over a project, matched by
 * its GUID, with each member bound to a dispatch id and every string marshaled as a BSTR.
 */
namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, DefaultMember("Name"), Guid("866311E6-C887-4143-9833-645F5B93F6F1"), TypeIdentifier]
    public interface Project
    {
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(204)]
        string UniqueName { [MethodImpl(MethodImplOptions.InternalCall), DispId(204)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Comes back as IDispatch; VSApi casts it to VCProject and treats a failed cast as a
        /// project that is not C++.
        /// </summary>
        [DispId(205)]
        object Object { [MethodImpl(MethodImplOptions.InternalCall), DispId(205)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
