/*
 * Lists the fourteen events a client can subscribe to. ComEventInterface pairs this interface with
 * the source interface _IServiceObjectEvents and with the provider class, so attaching a handler
 * goes through the provider rather than through the COM object itself. ComVisible(false) keeps the
 * interface out of what COM clients see.
 */
using System.Runtime.InteropServices;

namespace DecoderServiceLib
{
    /// <summary>
    /// The managed face of the service's source interface: one event per method of
    /// _IServiceObjectEvents, carried by the event provider's sink helpers.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IServiceObjectEvents), typeof(_IServiceObjectEvents_EventProvider))]
    public interface _IServiceObjectEvents_Event
    {
        /// <summary>
        /// Each delegate type is the one that the provider's add_ and remove_ methods for that
        /// event take.
        /// </summary>
        event _IServiceObjectEvents_OnProgramExitEventHandler OnProgramExit;
        event _IServiceObjectEvents_OnEnginePackageInfoEventHandler OnEnginePackageInfo;
        event _IServiceObjectEvents_OnEngineCodeInfoEventHandler OnEngineCodeInfo;
        event _IServiceObjectEvents_OnPhPackageInfoEventHandler OnPhPackageInfo;
        event _IServiceObjectEvents_OnPhCodeInfoEventHandler OnPhCodeInfo;
        event _IServiceObjectEvents_OnConveyorImageAvailableEventHandler OnConveyorImageAvailable;
        event _IServiceObjectEvents_OnSymbolImageAvailableEventHandler OnSymbolImageAvailable;
        event _IServiceObjectEvents_OnStatusInformationEventHandler OnStatusInformation;
        event _IServiceObjectEvents_OnImageBufferAcquiredEventHandler OnImageBufferAcquired;
        event _IServiceObjectEvents_OnSpeedInformationEventHandler OnSpeedInformation;
        event _IServiceObjectEvents_OnStatisticsDataUpdateEventHandler OnStatisticsDataUpdate;
        event _IServiceObjectEvents_OnStatisticsStatusChangeEventHandler OnStatisticsStatusChange;
        event _IServiceObjectEvents_OnElapsedTimeInformationEventHandler OnElapsedTimeInformation;
        event _IServiceObjectEvents_DoCameraRestoreEventHandler DoCameraRestore;
    }
}
