/*
 * Connects .NET delegates to the COM events of the add-on monitor object, and declares two COM
 * class wrappers whose methods are carried out by the COM component. The event provider wraps an
 * object cast to IConnectionPointContainer. The first add_ call looks up the connection point for
 * the __CAddOnMonitor interface and creates the sink list. Each add_ then creates a fresh sink
 * helper, registers it with Advise, stores the returned cookie and sets one delegate field on it.
 * When the source raises an event it calls that method on every advised sink, and a sink forwards
 * the call only if it has that event's delegate set. Each remove_ call unadvises one matching
 * sink, and releasing the last sink drops the connection point so the next add_ looks it up again.
 */
namespace Genius
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so the COM source sees this
    /// sink only through the __CAddOnMonitor interface it implements. FHidden keeps it out of
    /// type-library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class __CAddOnMonitor_SinkHelper : __CAddOnMonitor
    {

        /// <summary>
        /// One field per event. The provider's add_ methods set exactly one of these per helper, so
        /// any single helper forwards one event kind and ignores the others.
        /// </summary>
        public __CAddOnMonitor_AddOnCreateRequestEventHandler m_AddOnCreateRequestDelegate;
        public __CAddOnMonitor_CommStatusChangeEventHandler m_CommStatusChangeDelegate;
        public __CAddOnMonitor_ConnectionStatusChangeEventHandler m_ConnectionStatusChangeDelegate;
        public __CAddOnMonitor_DevicePanelChangeEventHandler m_DevicePanelChangeDelegate;
        public __CAddOnMonitor_FormUnloadEventHandler m_FormUnloadDelegate;
        public __CAddOnMonitor_MenuChangeEventHandler m_MenuChangeDelegate;
        public __CAddOnMonitor_StatusTextChangeEventHandler m_StatusTextChangeDelegate;
        public __CAddOnMonitor_TitlebarChangeEventHandler m_TitlebarChangeDelegate;
        public __CAddOnMonitor_ToolbarButtonChangeEventHandler m_ToolbarButtonChangeDelegate;
        public __CAddOnMonitor_VisibilityChangeEventHandler m_VisibilityChangeDelegate;
        /// <summary>
        /// Connection cookie returned by IConnectionPoint.Advise. The provider passes it back to
        /// Unadvise to disconnect this helper. It stays 0 until Advise has succeeded.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Addon and Result are passed by reference, so whatever the handler assigns flows back to
        /// the COM caller through the same call. With no handler set, both come back unchanged.
        /// </summary>
        public void AddOnCreateRequest(string ProgID, short ClusterIndex, short DeviceIndex, string Argument, VBRUN.FormShowConstants Modal, ref DLAddOn.AddOn Addon, ref bool Result)
        {
            // Every advised helper receives every event, including events it was not created for.
            // This null check is what makes those calls no-ops; invoking a null delegate would
            // throw NullReferenceException back across the COM call.
            if (this.m_AddOnCreateRequestDelegate != null)
            {
                this.m_AddOnCreateRequestDelegate(ProgID, ClusterIndex, DeviceIndex, Argument, Modal, ref Addon, ref Result);
            }
        }

        /// <summary>
        /// Status arrives as a plain int here and is passed through unchanged.
        /// </summary>
        public void CommStatusChange(int Status)
        {
            if (this.m_CommStatusChangeDelegate != null)
            {
                this.m_CommStatusChangeDelegate(Status);
            }
        }

        /// <summary>
        /// Same forwarding pattern as CommStatusChange, for the connection status value.
        /// </summary>
        public void ConnectionStatusChange(int Status)
        {
            if (this.m_ConnectionStatusChangeDelegate != null)
            {
                this.m_ConnectionStatusChangeDelegate(Status);
            }
        }

        /// <summary>
        /// PanelText is handed to the handler as received; null is passed through as is.
        /// </summary>
        public void DevicePanelChange(string PanelText)
        {
            if (this.m_DevicePanelChangeDelegate != null)
            {
                this.m_DevicePanelChangeDelegate(PanelText);
            }
        }

        /// <summary>
        /// Carries no arguments; the handler only learns that the event fired.
        /// </summary>
        public void FormUnload()
        {
            if (this.m_FormUnloadDelegate != null)
            {
                this.m_FormUnloadDelegate();
            }
        }

        /// <summary>
        /// Index is a 16-bit value taken from the COM call and passed on without range checks.
        /// </summary>
        public void MenuChange(short Index)
        {
            if (this.m_MenuChangeDelegate != null)
            {
                this.m_MenuChangeDelegate(Index);
            }
        }

        /// <summary>
        /// Same null-guarded forwarding as the other event methods.
        /// </summary>
        public void StatusTextChange(string StatusText)
        {
            if (this.m_StatusTextChangeDelegate != null)
            {
                this.m_StatusTextChangeDelegate(StatusText);
            }
        }

        /// <summary>
        /// Caption is passed through untouched to the registered handler.
        /// </summary>
        public void TitlebarChange(string Caption)
        {
            if (this.m_TitlebarChangeDelegate != null)
            {
                this.m_TitlebarChangeDelegate(Caption);
            }
        }

        /// <summary>
        /// Same shape as MenuChange: a short index forwarded only when this helper has a toolbar
        /// handler.
        /// </summary>
        public void ToolbarButtonChange(short Index)
        {
            if (this.m_ToolbarButtonChangeDelegate != null)
            {
                this.m_ToolbarButtonChangeDelegate(Index);
            }
        }

        /// <summary>
        /// Visible is forwarded as the bool received from the COM call.
        /// </summary>
        public void VisibilityChange(bool Visible)
        {
            if (this.m_VisibilityChangeDelegate != null)
            {
                this.m_VisibilityChangeDelegate(Visible);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly (the provider's add_ methods) creates helpers.
        /// The assignments spell out the default values: cookie 0 and no handlers.
        /// </summary>
        internal __CAddOnMonitor_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_AddOnCreateRequestDelegate = null;
            this.m_CommStatusChangeDelegate = null;
            this.m_ConnectionStatusChangeDelegate = null;
            this.m_DevicePanelChangeDelegate = null;
            this.m_StatusTextChangeDelegate = null;
            this.m_ToolbarButtonChangeDelegate = null;
            this.m_MenuChangeDelegate = null;
            this.m_TitlebarChangeDelegate = null;
            this.m_VisibilityChangeDelegate = null;
            this.m_FormUnloadDelegate = null;
        }
    }

    internal sealed partial class __CAddOnMonitor_EventProvider : __CAddOnMonitor_Event, IDisposable
    {

        /// <summary>
        /// Sinks currently advised on m_ConnectionPoint, in the order they were added. It is null
        /// before the first add_ and again after the last sink is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value is the "not initialised" signal. Each add_ checks it to decide whether Init
        /// must run, and removing the last sink resets it to null.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Set once in the constructor and never cleared, so Init can be rerun after the connection
        /// point has been released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Called only under the lock and only when m_ConnectionPoint is null. If
        /// FindConnectionPoint fails, the interop layer throws and m_ConnectionPoint stays null, so
        /// a later add_ retries the lookup.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // The interface identifier of the event interface this provider subscribes to: the
            // source interface of the monitor class, or FindConnectionPoint fails.
            Guid riid = typeof(__CAddOnMonitor).GUID;
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // A fresh list replaces any earlier one. This is consistent because remove_ nulls the
            // list and the connection point together.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public void add_AddOnCreateRequest(__CAddOnMonitor_AddOnCreateRequestEventHandler value)
        {
            // Locks on the provider instance itself, so every add_ and remove_ call is serialised.
            // Outside code that locks the same object will also contend here.
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                // Advise runs before the delegate is stored, so an event arriving in between
                // reaches a helper with null fields and is ignored. If Advise throws, the helper
                // is never added to the list.
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_AddOnCreateRequestDelegate = value;
                // Keeping the helper in the list is what lets a later remove_ find its cookie. It
                // also keeps the helper referenced from the .NET side while it is advised.
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_AddOnCreateRequest: lazy Init, new helper, Advise, then store cookie
        /// and handler. Adding the same delegate twice creates two helpers, and it fires twice per
        /// event.
        /// </summary>
        public void add_CommStatusChange(__CAddOnMonitor_CommStatusChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_CommStatusChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Each call advises a separate helper, so n subscriptions mean n Advise connections on the
        /// COM side.
        /// </summary>
        public void add_ConnectionStatusChange(__CAddOnMonitor_ConnectionStatusChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_ConnectionStatusChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Identical to the other add_ methods except for the delegate field that is filled.
        /// </summary>
        public void add_DevicePanelChange(__CAddOnMonitor_DevicePanelChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_DevicePanelChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same lazy-init-then-advise sequence, storing the handler in m_FormUnloadDelegate.
        /// </summary>
        public void add_FormUnload(__CAddOnMonitor_FormUnloadEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_FormUnloadDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same sequence, storing the handler in m_MenuChangeDelegate.
        /// </summary>
        public void add_MenuChange(__CAddOnMonitor_MenuChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_MenuChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same sequence, storing the handler in m_StatusTextChangeDelegate.
        /// </summary>
        public void add_StatusTextChange(__CAddOnMonitor_StatusTextChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_StatusTextChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same sequence, storing the handler in m_TitlebarChangeDelegate.
        /// </summary>
        public void add_TitlebarChange(__CAddOnMonitor_TitlebarChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_TitlebarChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same sequence, storing the handler in m_ToolbarButtonChangeDelegate.
        /// </summary>
        public void add_ToolbarButtonChange(__CAddOnMonitor_ToolbarButtonChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_ToolbarButtonChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same sequence, storing the handler in m_VisibilityChangeDelegate.
        /// </summary>
        public void add_VisibilityChange(__CAddOnMonitor_VisibilityChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                int cookie;
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                __CAddOnMonitor_SinkHelper item = new __CAddOnMonitor_SinkHelper();
                this.m_ConnectionPoint.Advise(item, out cookie);
                item.m_dwCookie = cookie;
                item.m_VisibilityChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes at most one helper per call: the first one, in list order, whose create-request
        /// delegate equals value. Example: list [A menu, B create d, C create d]; removing d skips
        /// A at index 0, removes B at index 1 and unadvises B's cookie. Count was 3, so nothing is
        /// released and C stays. A second call is needed to remove C.
        /// </summary>
        public void remove_AddOnCreateRequest(__CAddOnMonitor_AddOnCreateRequestEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                // Null before any add_ or after the last removal. Removing then does nothing and
                // raises no error, as does removing a handler that was never added.
                if (this.m_aEventSinkHelpers != null)
                {
                    // Count is read once before the loop. The loop breaks right after RemoveAt, so
                    // the shrinking list is never indexed past its end.
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            // Delegate.Equals compares target and method (and invocation lists for
                            // multicast delegates). A newly created delegate for the same method
                            // and object therefore matches the stored one.
                            if ((helper.m_AddOnCreateRequestDelegate != null) && helper.m_AddOnCreateRequestDelegate.Equals(value))
                            {
                                // The helper leaves the list before Unadvise runs. If Unadvise
                                // throws, the helper is already gone and its cookie is lost to
                                // this provider.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // Count is the size before RemoveAt, so count <= 1 means the list
                                // is now empty. The connection point's runtime wrapper is released
                                // and both fields are nulled, so the next add_ calls Init again.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            // Reaching the end without a match leaves the list and all connections
                            // unchanged.
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same first-match search and removal as remove_AddOnCreateRequest, comparing
        /// m_CommStatusChangeDelegate.
        /// </summary>
        public void remove_CommStatusChange(__CAddOnMonitor_CommStatusChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            // Helpers registered for other events have a null field here and are
                            // skipped.
                            if ((helper.m_CommStatusChangeDelegate != null) && helper.m_CommStatusChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_ConnectionStatusChangeDelegate. Emptying the list
        /// releases the connection point.
        /// </summary>
        public void remove_ConnectionStatusChange(__CAddOnMonitor_ConnectionStatusChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_ConnectionStatusChangeDelegate != null) && helper.m_ConnectionStatusChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_DevicePanelChangeDelegate.
        /// </summary>
        public void remove_DevicePanelChange(__CAddOnMonitor_DevicePanelChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            // Only the first equal handler is removed, so duplicate subscriptions
                            // each need their own remove call.
                            if ((helper.m_DevicePanelChangeDelegate != null) && helper.m_DevicePanelChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_FormUnloadDelegate.
        /// </summary>
        public void remove_FormUnload(__CAddOnMonitor_FormUnloadEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_FormUnloadDelegate != null) && helper.m_FormUnloadDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_MenuChangeDelegate.
        /// </summary>
        public void remove_MenuChange(__CAddOnMonitor_MenuChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_MenuChangeDelegate != null) && helper.m_MenuChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_StatusTextChangeDelegate.
        /// </summary>
        public void remove_StatusTextChange(__CAddOnMonitor_StatusTextChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_StatusTextChangeDelegate != null) && helper.m_StatusTextChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_TitlebarChangeDelegate.
        /// </summary>
        public void remove_TitlebarChange(__CAddOnMonitor_TitlebarChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_TitlebarChangeDelegate != null) && helper.m_TitlebarChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_ToolbarButtonChangeDelegate.
        /// </summary>
        public void remove_ToolbarButtonChange(__CAddOnMonitor_ToolbarButtonChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_ToolbarButtonChangeDelegate != null) && helper.m_ToolbarButtonChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and removal, comparing m_VisibilityChangeDelegate.
        /// </summary>
        public void remove_VisibilityChange(__CAddOnMonitor_VisibilityChangeEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        while (true)
                        {
                            __CAddOnMonitor_SinkHelper helper = (__CAddOnMonitor_SinkHelper) this.m_aEventSinkHelpers[index];
                            if ((helper.m_VisibilityChangeDelegate != null) && helper.m_VisibilityChangeDelegate.Equals(value))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // As in every remove_ method, the release happens only when this
                                // removal empties the list.
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= count)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the wrapped object does not expose
        /// IConnectionPointContainer. No connection point is looked up until the first add_ call.
        /// </summary>
        public __CAddOnMonitor_EventProvider(object RCWToWrap)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWToWrap;
        }

        /// <summary>
        /// Sinks still in the list stay advised after Dispose. Only the remove_ methods call
        /// Unadvise or release the connection point.
        /// </summary>
        public void Dispose()
        {
            // The provider has no finalizer logic to run: nothing subscribes through it, so
            // Dispose only suppresses the finalizer call.
            GC.SuppressFinalize(this);
        }
    }
}

namespace Genius
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using DLAddOn;

    /// <summary>
    /// ComImport with extern InternalCall methods: calls are routed by the runtime to the COM
    /// object created from this Guid. ComSourceInterfaces names __CAddOnMonitor, the
    /// double-null-terminated list of event interfaces, which is the interface Init looks up.
    /// FCanCreate marks the class as creatable.
    /// </summary>
    [ComImport, ComSourceInterfaces("Genius.__CAddOnMonitor\0\0"), ClassInterface(ClassInterfaceType.None), Guid("BD80AD51-87FD-11D5-B4AF-002018B8B090"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CAddOnMonitorClass : _CAddOnMonitor, CAddOnMonitor, __CAddOnMonitor_Event, IAddOnMonitor
    {
        /// <summary>
        /// Unlike the event of the same name, this call returns its result as bool. It takes Modal
        /// as a short, and AddOn is an interface pointer marshalled in and back out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool AddOnCreateRequest([In, MarshalAs(UnmanagedType.BStr)] string ProgID, [In] short ClusterIndex, [In] short DeviceIndex, [In, MarshalAs(UnmanagedType.BStr)] string Argument, [In] short Modal, [In, MarshalAs(UnmanagedType.Interface), Out] ref AddOn AddOn);
        /// <summary>
        /// Two flags passed by value to the COM object; nothing is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CheckEditCommands([In] bool EditActive, [In] bool HasSelection);
        /// <summary>
        /// FHidden hides this member from type-library browsers; it remains callable.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ContainerEnableChange([In] bool Enabled);
        /// <summary>
        /// Shares its name with an event of the sink interface, but this is an outgoing call on the
        /// COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FormUnload();
        /// <summary>
        /// Single bool argument marshalled as the COM boolean type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void HighlightActiveDevice([In] bool HighlightOn);
        /// <summary>
        /// Outgoing call with a 16-bit index; its range is not checked on this side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MenuChange([In] short Index);
        /// <summary>
        /// Status is optional. When a caller omits it, the value -1 from DefaultParameterValue is
        /// passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void NotifyDeviceStatusChange([In] short ClusterIndex, [In] short DeviceIndex, [In, Optional, DefaultParameterValue((short) (-1))] short Status);
        /// <summary>
        /// Both strings are marshalled as BSTRs for the duration of the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OutputLog([In, MarshalAs(UnmanagedType.BStr)] string Operation, [In, MarshalAs(UnmanagedType.BStr)] string Result);
        /// <summary>
        /// Outgoing counterpart of the StatusTextChange event; the text is passed as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StatusTextChange([In, MarshalAs(UnmanagedType.BStr)] string StatusText);
        /// <summary>
        /// Caption is marshalled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void TitlebarChange([In, MarshalAs(UnmanagedType.BStr)] string Caption);
        /// <summary>
        /// Outgoing counterpart of the ToolbarButtonChange event, taking the same 16-bit index
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ToolbarButtonChange([In] short Index);
        /// <summary>
        /// Visible is marshalled as the COM boolean type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void VisibilityChange([In] bool Visible);
        /// <summary>
        /// ComAliasName records the type-library alias of the enum. The sink's CommStatusChange
        /// receives the same status as a plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CommStatusChange([In, ComAliasName("DLAddOn.CommStatusEnum")] CommStatusEnum Status);
        /// <summary>
        /// Typed as an enum here, while the matching sink method receives an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ConnectionStatusChange([In, ComAliasName("DLAddOn.ConnectionStatusEnum")] ConnectionStatusEnum Status);
        /// <summary>
        /// PanelText is marshalled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DevicePanelChange([In, MarshalAs(UnmanagedType.BStr)] string PanelText);
        /// <summary>
        /// Text is marshalled as a BSTR; nothing is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void WriteSessionLog([In, MarshalAs(UnmanagedType.BStr)] string Text);
    }

    /// <summary>
    /// Another creatable COM class identified by its own Guid. It declares no ComSourceInterfaces,
    /// so no event provider like the one above is tied to it.
    /// </summary>
    [Guid("1723843C-2229-4A78-9439-5834130A2D0D"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport,ClassInterface(ClassInterfaceType.None)]
    public class CDLDiagsMonitorClass : _CDLDiagsMonitor, CDLDiagsMonitor, DLAPPSUPPORTLib.IDLDiagsMonitor
    {
        /// <summary>
        /// No arguments and no return value; the call goes straight to the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Connected();
        /// <summary>
        /// The error value is marshalled as its underlying enum integer, under the type-library
        /// alias given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Error([In, ComAliasName("DLAPPSUPPORTLib.DiagsErrorEnum")] DLAPPSUPPORTLib.DiagsErrorEnum DiagsError);
        /// <summary>
        /// Response is marshalled as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ResponseReceived([In, MarshalAs(UnmanagedType.BStr)] string Response);
        /// <summary>
        /// Message is marshalled as a BSTR, like ResponseReceived.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void MessageReceived([In, MarshalAs(UnmanagedType.BStr)] string Message);
    }
}
