/*
 * Delegate with no parameters matching __CAddOnMonitor.FormUnload, not visible to COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_FormUnloadEventHandler();
}
