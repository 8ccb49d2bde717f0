/*
 * Delegate matching __CAddOnMonitor.VisibilityChange, taking a bool Visible, hidden from COM.
 */
namespace Genius
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_VisibilityChangeEventHandler([In] bool Visible);
}
