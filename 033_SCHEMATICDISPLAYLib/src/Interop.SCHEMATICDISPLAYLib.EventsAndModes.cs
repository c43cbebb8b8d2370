#pragma warning disable 1591

namespace SCHEMATICDISPLAYLib
{
    /// <summary>
    /// Because the interface is IDispatch-only, the runtime binds each member by its DispId value
    /// rather than by its position, so reordering the methods changes nothing. Each DispId must
    /// match the number the COM side uses for that callback, and changing one sends calls to a
    /// different method.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("70C4802C-63FE-4ED3-9FA4-B3D89AC1688B")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DSchematicDisplayEvents
    {
        /// <summary>
        /// All four strings are BSTRs passed by reference, so they are marshaled in both directions
        /// and any change the receiver makes is copied back to the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void MakeConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcComponent, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sDstDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sDstComponent);
        
        /// <summary>
        /// Dispatch IDs 2 and 3 pass only the source device and component, while MakeConnection
        /// also passes a destination pair.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void ComponentClicked([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcComponent);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void MouseOver([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcComponent);
    }

    /// <summary>
    /// Each delegate repeats the parameter list and BStr marshaling of the interface method it is
    /// named after. ComVisible false keeps the delegate types themselves from being exposed to COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSchematicDisplayEvents_ComponentClickedEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcComponent);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSchematicDisplayEvents_MakeConnectionEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcComponent, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sDstDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sDstComponent);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSchematicDisplayEvents_MouseOverEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcDevice, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSrcComponent);

    /// <summary>
    /// With no explicit values, the members take 0, 1 and 2 in declaration order. Inserting or
    /// reordering a member therefore changes the number passed across COM for every member after
    /// it.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("836669BD-94EF-4227-837B-BAC212481FDC")]
    public enum sdcModePropConstants
    {
        sdcDisplayMode,
        
        sdcComponentDesignMode,
        
        sdcPipeworkDesignMode,
    }
}
#pragma warning restore 1591
