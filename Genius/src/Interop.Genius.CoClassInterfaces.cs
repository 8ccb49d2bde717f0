namespace Genius
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The default interfaces of the monitor classes, with the members their classes implement,
    /// and the coclass interfaces through which "new" creates each class.
    /// </summary>
    [ComImport, Guid("F6506E3B-EE2A-11D5-B4B0-002018B8B090")]
    public interface _CTerminalMonitor : DLPROTLib.ITerminalMonitor
    {
    }

    [ComImport, Guid("F6506E3B-EE2A-11D5-B4B0-002018B8B090"), CoClass(typeof(CTerminalMonitorClass))]
    public interface CTerminalMonitor : _CTerminalMonitor
    {
    }

    [ComImport, Guid("BD80AD50-87FD-11D5-B4AF-002018B8B090")]
    public interface _CAddOnMonitor : DLAddOn.IAddOnMonitor
    {
    }

    [ComImport, Guid("BD80AD50-87FD-11D5-B4AF-002018B8B090"), CoClass(typeof(CAddOnMonitorClass))]
    public interface CAddOnMonitor : _CAddOnMonitor, __CAddOnMonitor_Event
    {
    }

    /// <summary>
    /// The events of __CAddOnMonitor. Nothing in the product subscribes to them, so none is listed.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(__CAddOnMonitor), typeof(__CAddOnMonitor_EventProvider))]
    public interface __CAddOnMonitor_Event
    {
    }

    [ComImport, Guid("1723843B-2229-4A78-9439-5834130A2D0D")]
    public interface _CDLDiagsMonitor : DLAPPSUPPORTLib.IDLDiagsMonitor
    {
    }

    [ComImport, Guid("1723843B-2229-4A78-9439-5834130A2D0D"), CoClass(typeof(CDLDiagsMonitorClass))]
    public interface CDLDiagsMonitor : _CDLDiagsMonitor
    {
    }

    [ComImport, Guid("E99E3649-5324-4ED6-88AA-80C824A648E4"), CoClass(typeof(SAPObjectClass))]
    public interface SAPObject : _SAPObject
    {
    }

    [ComImport, Guid("A13BEED7-9913-4DED-B75D-B3EBBD3DD40C"), CoClass(typeof(ScriptObjectClass))]
    public interface ScriptObject : ScriptObject___v1
    {
    }
}
