/*
 * Delegate matching __CAddOnMonitor.ToolbarButtonChange with its short Index, not visible to COM.
 */
namespace Genius
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_ToolbarButtonChangeEventHandler([In] short Index);
}
