/*
 * Delegate matching __CAddOnMonitor.StatusTextChange, taking StatusText as a BStr, hidden from
 * COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_StatusTextChangeEventHandler([In, MarshalAs(UnmanagedType.BStr)] string StatusText);
}
