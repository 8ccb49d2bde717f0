/*
 * Delegate matching __CAddOnMonitor.TitlebarChange, taking Caption as a BStr, hidden from COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_TitlebarChangeEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Caption);
}
