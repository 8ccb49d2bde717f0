/*
 * Declares the fourteen events of ServiceObjectClass as extern virtual members without accessor
 * bodies, so subscribing runs no managed code of this class. The runtime routes each add and
 * remove through the COM event provider to the service's connection point, and the service raises
 * the events.
 */
namespace DecoderServiceLib
{
   /// <summary>
   /// The events of the coclass, provided by the runtime through _IServiceObjectEvents_EventProvider.
   /// </summary>
   public partial class ServiceObjectClass
   {
      /// <summary>
      /// Names and delegate types match those of _IServiceObjectEvents_Event one for one and in the
      /// same order.
      /// </summary>
      public virtual extern event _IServiceObjectEvents_OnProgramExitEventHandler OnProgramExit;
      public virtual extern event _IServiceObjectEvents_OnEnginePackageInfoEventHandler OnEnginePackageInfo;
      public virtual extern event _IServiceObjectEvents_OnEngineCodeInfoEventHandler OnEngineCodeInfo;
      public virtual extern event _IServiceObjectEvents_OnPhPackageInfoEventHandler OnPhPackageInfo;
      public virtual extern event _IServiceObjectEvents_OnPhCodeInfoEventHandler OnPhCodeInfo;
      public virtual extern event _IServiceObjectEvents_OnConveyorImageAvailableEventHandler OnConveyorImageAvailable;
      public virtual extern event _IServiceObjectEvents_OnSymbolImageAvailableEventHandler OnSymbolImageAvailable;
      public virtual extern event _IServiceObjectEvents_OnStatusInformationEventHandler OnStatusInformation;
      public virtual extern event _IServiceObjectEvents_OnImageBufferAcquiredEventHandler OnImageBufferAcquired;
      public virtual extern event _IServiceObjectEvents_OnSpeedInformationEventHandler OnSpeedInformation;
      public virtual extern event _IServiceObjectEvents_OnStatisticsDataUpdateEventHandler OnStatisticsDataUpdate;
      public virtual extern event _IServiceObjectEvents_OnStatisticsStatusChangeEventHandler OnStatisticsStatusChange;
      public virtual extern event _IServiceObjectEvents_OnElapsedTimeInformationEventHandler OnElapsedTimeInformation;
      public virtual extern event _IServiceObjectEvents_DoCameraRestoreEventHandler DoCameraRestore;
   }
}
