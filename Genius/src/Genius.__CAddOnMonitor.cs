/*
 * Declares a dispatch-only COM interface with ten void members, DispIds 1 to 10, each carrying one
 * notification such as a status, text, button, menu or visibility change, a form unload or an
 * add-on create request. Calls reach it through IDispatch Invoke by DispId, so the DispIds, not
 * the declaration order, must match the COM side.
 */
namespace Genius
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must equal the interface identifier on the COM side, or casts to this interface
    /// fail.
    /// </summary>
    [ComImport, Guid("860CCFEE-D2DD-11D6-B4B1-002018B8B090"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __CAddOnMonitor
    {
        /// <summary>
        /// Addon and Result are marshaled in and out, so values the implementer assigns return to
        /// the COM caller; PreserveSig stops HRESULTs becoming exceptions.
        /// </summary>
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        void AddOnCreateRequest([In, MarshalAs(UnmanagedType.BStr)] string ProgID, [In] short ClusterIndex, [In] short DeviceIndex, [In, MarshalAs(UnmanagedType.BStr)] string Argument, [In] VBRUN.FormShowConstants Modal, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DLAddOn.AddOn Addon, [In, Out] ref bool Result);
        [DispId(2), PreserveSig, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CommStatusChange([In] int Status);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), PreserveSig, DispId(3)]
        void ConnectionStatusChange([In] int Status);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), PreserveSig]
        void DevicePanelChange([In, MarshalAs(UnmanagedType.BStr)] string PanelText);
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), PreserveSig]
        void StatusTextChange([In, MarshalAs(UnmanagedType.BStr)] string StatusText);
        [DispId(6), PreserveSig, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ToolbarButtonChange([In] short Index);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7), PreserveSig]
        void MenuChange([In] short Index);
        [DispId(8), PreserveSig, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void TitlebarChange([In, MarshalAs(UnmanagedType.BStr)] string Caption);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(9), PreserveSig]
        void VisibilityChange([In] bool Visible);
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(10)]
        void FormUnload();
    }
}
