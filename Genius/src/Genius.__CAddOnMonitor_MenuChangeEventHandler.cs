/*
 * Delegate matching __CAddOnMonitor.MenuChange with its short Index, not visible to COM.
 */
namespace Genius
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void __CAddOnMonitor_MenuChangeEventHandler([In] short Index);
}
