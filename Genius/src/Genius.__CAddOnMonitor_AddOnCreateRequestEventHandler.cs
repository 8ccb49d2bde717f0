/*
 * Delegate matching __CAddOnMonitor.AddOnCreateRequest; ref Addon and Result let a handler pass
 * values back, and ComVisible(false) keeps it from COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_AddOnCreateRequestEventHandler([In, MarshalAs(UnmanagedType.BStr)] string ProgID, [In] short ClusterIndex, [In] short DeviceIndex, [In, MarshalAs(UnmanagedType.BStr)] string Argument, [In] VBRUN.FormShowConstants Modal, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DLAddOn.AddOn Addon, [In, Out] ref bool Result);
}
