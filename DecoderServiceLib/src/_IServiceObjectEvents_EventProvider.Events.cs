/*
 * Makes the provider the implementation of _IServiceObjectEvents_Event and ends its subscriptions
 * when it is collected. Each explicit event hands the subscriber's delegate to an add_ or remove_
 * method of the same provider; those methods keep the connection point and the sink helpers that
 * Release later walks. Release takes the provider's own monitor, unadvises every sink by its
 * cookie, frees the connection point and clears both fields. The finalizer is where Release is
 * called.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace DecoderServiceLib
{
    /// <summary>
    /// The events of _IServiceObjectEvents_Event, each handing its handler to the add_ and remove_
    /// methods of the provider's other part.
    /// </summary>
    internal sealed partial class _IServiceObjectEvents_EventProvider
    {
        /// <summary>
        /// These are explicit implementations, so the events are reachable only through the
        /// interface, which is how the runtime's event plumbing calls them; value is the
        /// subscriber's delegate.
        /// </summary>
        event _IServiceObjectEvents_OnProgramExitEventHandler _IServiceObjectEvents_Event.OnProgramExit { add { this.add_OnProgramExit(value); } remove { this.remove_OnProgramExit(value); } }
        event _IServiceObjectEvents_OnEnginePackageInfoEventHandler _IServiceObjectEvents_Event.OnEnginePackageInfo { add { this.add_OnEnginePackageInfo(value); } remove { this.remove_OnEnginePackageInfo(value); } }
        event _IServiceObjectEvents_OnEngineCodeInfoEventHandler _IServiceObjectEvents_Event.OnEngineCodeInfo { add { this.add_OnEngineCodeInfo(value); } remove { this.remove_OnEngineCodeInfo(value); } }
        event _IServiceObjectEvents_OnPhPackageInfoEventHandler _IServiceObjectEvents_Event.OnPhPackageInfo { add { this.add_OnPhPackageInfo(value); } remove { this.remove_OnPhPackageInfo(value); } }
        event _IServiceObjectEvents_OnPhCodeInfoEventHandler _IServiceObjectEvents_Event.OnPhCodeInfo { add { this.add_OnPhCodeInfo(value); } remove { this.remove_OnPhCodeInfo(value); } }
        event _IServiceObjectEvents_OnConveyorImageAvailableEventHandler _IServiceObjectEvents_Event.OnConveyorImageAvailable { add { this.add_OnConveyorImageAvailable(value); } remove { this.remove_OnConveyorImageAvailable(value); } }
        event _IServiceObjectEvents_OnSymbolImageAvailableEventHandler _IServiceObjectEvents_Event.OnSymbolImageAvailable { add { this.add_OnSymbolImageAvailable(value); } remove { this.remove_OnSymbolImageAvailable(value); } }
        event _IServiceObjectEvents_OnStatusInformationEventHandler _IServiceObjectEvents_Event.OnStatusInformation { add { this.add_OnStatusInformation(value); } remove { this.remove_OnStatusInformation(value); } }
        event _IServiceObjectEvents_OnImageBufferAcquiredEventHandler _IServiceObjectEvents_Event.OnImageBufferAcquired { add { this.add_OnImageBufferAcquired(value); } remove { this.remove_OnImageBufferAcquired(value); } }
        event _IServiceObjectEvents_OnSpeedInformationEventHandler _IServiceObjectEvents_Event.OnSpeedInformation { add { this.add_OnSpeedInformation(value); } remove { this.remove_OnSpeedInformation(value); } }
        event _IServiceObjectEvents_OnStatisticsDataUpdateEventHandler _IServiceObjectEvents_Event.OnStatisticsDataUpdate { add { this.add_OnStatisticsDataUpdate(value); } remove { this.remove_OnStatisticsDataUpdate(value); } }
        event _IServiceObjectEvents_OnStatisticsStatusChangeEventHandler _IServiceObjectEvents_Event.OnStatisticsStatusChange { add { this.add_OnStatisticsStatusChange(value); } remove { this.remove_OnStatisticsStatusChange(value); } }
        event _IServiceObjectEvents_OnElapsedTimeInformationEventHandler _IServiceObjectEvents_Event.OnElapsedTimeInformation { add { this.add_OnElapsedTimeInformation(value); } remove { this.remove_OnElapsedTimeInformation(value); } }
        event _IServiceObjectEvents_DoCameraRestoreEventHandler _IServiceObjectEvents_Event.DoCameraRestore { add { this.add_DoCameraRestore(value); } remove { this.remove_DoCameraRestore(value); } }

        /// <summary>
        /// Ends every subscription still open and releases the connection point.
        /// </summary>
        private void Release()
        {
            // The lock is the provider object itself; the finally exits it even when Unadvise or
            // ReleaseComObject throws.
            Monitor.Enter(this);
            try
            {
                // A null connection point means there is nothing to undo, either because it was
                // never set or because an earlier Release cleared it, so a second call does
                // nothing.
                if (this.m_ConnectionPoint != null)
                {
                    foreach (_IServiceObjectEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                    {
                        // Each helper's cookie names the subscription it was advised with.
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // Marshal.ReleaseComObject throws ArgumentException for an object that is not
                    // a COM object, hence the check.
                    if (Marshal.IsComObject(this.m_ConnectionPoint))
                    {
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    }
                    // Clearing both fields is what makes later calls stop at the null check.
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs on the finalizer thread when the collector reclaims the provider, so subscriptions
        /// end at a time the program does not choose.
        /// </summary>
        ~_IServiceObjectEvents_EventProvider()
        {
            this.Release();
        }
    }
}
