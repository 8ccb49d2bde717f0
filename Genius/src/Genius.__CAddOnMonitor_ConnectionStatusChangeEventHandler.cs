/*
 * Delegate matching __CAddOnMonitor.ConnectionStatusChange, taking the int Status, not visible to
 * COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_ConnectionStatusChangeEventHandler([In] int Status);
}
