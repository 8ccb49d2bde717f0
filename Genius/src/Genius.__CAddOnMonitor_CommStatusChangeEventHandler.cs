/*
 * Delegate with the same signature as __CAddOnMonitor.CommStatusChange, not visible to COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_CommStatusChangeEventHandler([In] int Status);
}
