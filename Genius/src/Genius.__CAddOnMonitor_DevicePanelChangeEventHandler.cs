/*
 * Delegate matching __CAddOnMonitor.DevicePanelChange, taking PanelText as a BStr, hidden from
 * COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_DevicePanelChangeEventHandler([In, MarshalAs(UnmanagedType.BStr)] string PanelText);
}
