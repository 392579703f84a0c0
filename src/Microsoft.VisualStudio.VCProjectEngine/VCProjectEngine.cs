/*
 * Declares typed views of COM objects in a project model, so managed code can go from a project to
 * its active configuration, that configuration's tools and rules, and from a file to its
 * per-configuration settings. Every shown member is marked InternalCall, so the runtime forwards
 * each call to the COM object and nothing runs or is stored on the managed side. Several members
 * return untyped objects. Callers cast those to one of the interfaces here, and each cast becomes
 * a QueryInterface for that interface's GUID.
 */
namespace Microsoft.VisualStudio.VCProjectEngine
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// TypeIdentifier with the Guid lets the runtime treat this interface as equivalent to any
    /// other declaration carrying the same GUID. Changing the GUID breaks that match, and casts to
    /// this type then fail.
    /// </summary>
    [Guid("BF47C580-9C75-4D6C-995F-775BF1B57BF0")]
    [TypeIdentifier()]
    [ComImport()]
    [DefaultMember("Item")]
    public interface IVCCollection : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator id. The custom marshaler wraps the returned COM
        /// enumerator in an IEnumerator, which is what lets foreach walk the collection.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// The index travels as a VARIANT, so any boxed value, such as an int or a string, can be
        /// passed. Which kinds the COM object accepts, and what it does with an unknown index, is
        /// decided on its side. The result is an IDispatch-backed object that the caller must cast.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        object Item([MarshalAs(UnmanagedType.Struct)] object Index);
    }

    [Guid("AF2D5186-3E6A-4BA2-886D-90B1309B1EE9")]
    [TypeIdentifier()]
    [ComImport()]
    public interface IVCRulePropertyStorage
    {
        /// <summary>
        /// The property name and the result both cross as BSTRs. A failing HRESULT from the COM
        /// side is turned into an exception rather than returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetEvaluatedPropertyValue([In, MarshalAs(UnmanagedType.BStr)] string bstrPropertyName);
    }

    /// <summary>
    /// Like each tool interface here, it exposes only the tool's name. DispId 0 and DefaultMember
    /// together make that name the default property for late-bound callers.
    /// </summary>
    [Guid("06E7E374-AFD6-4F20-B277-2F4D3C831D96")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCALinkTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("850A46F3-E25A-49D4-B472-7F16E83A9D28")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCBscMakeTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// A cast to this interface succeeds only if the COM object answers QueryInterface for this
    /// GUID; otherwise an InvalidCastException is thrown.
    /// </summary>
    [Guid("DBB8193A-D362-4926-8A22-09B0558C3393")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCCLCompilerTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// With no InterfaceType attribute the interface is dual. Managed calls therefore bind through
    /// its vtable in declaration order, so reordering these members changes which slot each call
    /// reaches.
    /// </summary>
    [Guid("861547F6-1818-4F3B-9655-A42FAF30280A")]
    [TypeIdentifier()]
    [ComImport()]
    public interface VCConfiguration
    {
        [DispId(707)]
        object Tools { [DispId(707), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(709), MethodImpl(MethodImplOptions.InternalCall)]
        string Evaluate([In, MarshalAs(UnmanagedType.BStr)] string In);

        /// <summary>
        /// Assigning a managed null passes a null BSTR to the COM object.
        /// </summary>
        [DispId(760)]
        string BuildLogFile { [DispId(760), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(760), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Unlike Tools, Rules is typed as IVCCollection, but each item fetched from it still
        /// arrives as an object that needs a cast.
        /// </summary>
        [DispId(781)]
        IVCCollection Rules { [DispId(781), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [Guid("D76DDDB5-052F-49E5-B4B5-63BA596B8D35")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCCustomBuildTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// In COM interop, deriving from VCProjectItem adds no inherited slots to this interface's
    /// vtable, so converting a VCFile to VCProjectItem still goes through a QueryInterface.
    /// </summary>
    [Guid("BFE4236D-FEDB-4846-9B2B-C636BD305E6F")]
    [TypeIdentifier()]
    [ComImport()]
    public interface VCFile : VCProjectItem
    {
        /// <summary>
        /// Returned as an untyped IDispatch object, so it has to be cast before use.
        /// </summary>
        [DispId(400)]
        object FileConfigurations { [DispId(400), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    [Guid("477BBA8E-86CF-4D3F-AF56-BE76391948AB")]
    [TypeIdentifier()]
    [ComImport()]
    public interface VCFileConfiguration
    {
        /// <summary>
        /// The setter passes the assigned object to the COM side as an IDispatch pointer.
        /// </summary>
        [DispId(500)]
        object Tool { [DispId(500), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; [DispId(500), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.IDispatch)] set; }

        /// <summary>
        /// A bool in a COM interface marshals as VARIANT_BOOL by default, so true crosses as -1 and
        /// false as 0.
        /// </summary>
        [DispId(501)]
        bool ExcludedFromBuild { [DispId(501), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(501), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(513), MethodImpl(MethodImplOptions.InternalCall)]
        string Evaluate([In, MarshalAs(UnmanagedType.BStr)] string bstrIn);
    }

    [Guid("5A2CD3C7-78DD-4409-BBB4-FF08C6C367D6")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCFxCopTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("D11FF610-9E82-43AF-96C0-27827A0D7230")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCLibrarianTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("3F804FBD-75B7-4AC5-96C4-713D328687D1")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCLinkerTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("1BC13E5A-CCA0-4F4B-8A53-61A0C3DD3F4D")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCManagedResourceCompilerTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("68A40E44-0A9D-49EF-A8E5-89BD3EACC9A3")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCManifestTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("66C1900B-CC7B-49B8-BD1E-7D72E0734F5F")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCMidlTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("BBC86FD8-A13E-4B1B-B3F8-54915C7BB466")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCNMakeTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("FC39FB7B-1CBD-46A1-BCD9-80A874C15AEB")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCPostBuildEventTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("6A7CF48B-AAA2-4A00-B981-836FA6B4D06E")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCPreBuildEventTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("97896D38-9EAC-48D6-B564-FE71F6085258")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCPreLinkEventTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [Guid("011E1A96-A0E7-479B-B1FD-177E2BAD1D4D")]
    [TypeIdentifier()]
    [ComImport()]
    public interface VCProject : VCProjectItem
    {
        /// <summary>
        /// Unlike Tools, this is typed on the managed side, so the result is usable without a cast.
        /// The DispId matters only to late-bound callers.
        /// </summary>
        [DispId(1610809432)]
        VCConfiguration ActiveConfiguration { [DispId(1610809432), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Declares no members, so it serves only as a shared base type. A cast to it asks the COM
    /// object for this GUID.
    /// </summary>
    [Guid("13909EE1-E871-457A-B567-B1E98BBCC8E8")]
    [TypeIdentifier()]
    [ComImport()]
    public interface VCProjectItem
    {
    }

    [Guid("87FAB93F-7ECC-4E5D-B089-717DFE5EF058")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCResourceCompilerTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// The toolName getter has no setter, so tool names can only be read through these interfaces.
    /// </summary>
    [Guid("838B8B39-AB8B-4FFC-9DA4-E452B52C0074")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCXDCMakeTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// Follows the same shape as the other tool interfaces: the GUID identifies the tool kind for
    /// casts, and toolName is the default member.
    /// </summary>
    [Guid("09498B2C-3F0D-4496-A2F2-8FA295A1D8EB")]
    [TypeIdentifier()]
    [DefaultMember("toolName")]
    [ComImport()]
    public interface VCXMLDataGeneratorTool
    {
        [DispId(0)]
        string toolName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

}
