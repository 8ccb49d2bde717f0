/*
 * Receives the fourteen callbacks of the _IServiceObjectEvents interface and forwards each one to
 * a matching delegate held in a public field. Every callback method checks its own delegate field
 * and, when it is set, calls it with the arguments exactly as they arrived. When the field is
 * null, the callback does nothing and returns. The delegates and the integer cookie are the only
 * state, and they are public fields that code outside the class assigns directly. Creating an
 * instance leaves every delegate unset, so no event reaches a handler until its field is assigned.
 */
namespace DecoderServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None means COM sees no class interface for this type, only the interfaces
    /// it implements. TypeLibTypeFlags.FHidden marks the type as hidden in a type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IServiceObjectEvents_SinkHelper : _IServiceObjectEvents
    {
        /// <summary>
        /// There is one delegate field per callback. Each field holds one delegate value, so
        /// several handlers only run together if they are combined into a multicast delegate before
        /// being stored here.
        /// </summary>
        public _IServiceObjectEvents_OnProgramExitEventHandler m_OnProgramExitDelegate;
        public _IServiceObjectEvents_OnEnginePackageInfoEventHandler m_OnEnginePackageInfoDelegate;
        public _IServiceObjectEvents_OnEngineCodeInfoEventHandler m_OnEngineCodeInfoDelegate;
        public _IServiceObjectEvents_OnPhPackageInfoEventHandler m_OnPhPackageInfoDelegate;
        public _IServiceObjectEvents_OnPhCodeInfoEventHandler m_OnPhCodeInfoDelegate;
        public _IServiceObjectEvents_OnConveyorImageAvailableEventHandler m_OnConveyorImageAvailableDelegate;
        public _IServiceObjectEvents_OnSymbolImageAvailableEventHandler m_OnSymbolImageAvailableDelegate;
        public _IServiceObjectEvents_OnStatusInformationEventHandler m_OnStatusInformationDelegate;
        public _IServiceObjectEvents_OnImageBufferAcquiredEventHandler m_OnImageBufferAcquiredDelegate;
        public _IServiceObjectEvents_OnSpeedInformationEventHandler m_OnSpeedInformationDelegate;
        public _IServiceObjectEvents_OnStatisticsDataUpdateEventHandler m_OnStatisticsDataUpdateDelegate;
        public _IServiceObjectEvents_OnStatisticsStatusChangeEventHandler m_OnStatisticsStatusChangeDelegate;
        public _IServiceObjectEvents_OnElapsedTimeInformationEventHandler m_OnElapsedTimeInformationDelegate;
        public _IServiceObjectEvents_DoCameraRestoreEventHandler m_DoCameraRestoreDelegate;
        /// <summary>
        /// The constructor sets this to 0, and nothing in this class reads or changes it
        /// afterwards.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// All fourteen callbacks follow this pattern: call the handler if one is assigned, and
        /// otherwise drop the event without raising an error. Clearing a field therefore stops
        /// delivery of that event only.
        /// </summary>
        public void OnProgramExit(int DoReboot)
        {
            if (m_OnProgramExitDelegate != null)
            {
                m_OnProgramExitDelegate(DoReboot);
                return;
            }
        }

        /// <summary>
        /// The twelve arguments are passed on unchanged and in the same order. The parameter list
        /// must stay in step with both the interface and the delegate type, because a reordered or
        /// retyped parameter would no longer match one of them.
        /// </summary>
        public void OnEnginePackageInfo(int iSrcID, int PkgNum, int HostId, int HostIdAdvance, int NumCodes, int Height, int Speed, int Orientation, int XLeft, int XRight, long YStart, long YStop)
        {
            if (m_OnEnginePackageInfoDelegate != null)
            {
                m_OnEnginePackageInfoDelegate(iSrcID, PkgNum, HostId, HostIdAdvance, NumCodes, Height, Speed, Orientation, XLeft, XRight, YStart, YStop);
                return;
            }
        }

        /// <summary>
        /// Twenty arguments are forwarded one to one. The X coordinates are int and the Y
        /// coordinates are long, so a changed type here must change the same way in the interface
        /// and in the delegate.
        /// </summary>
        public void OnEngineCodeInfo(int Source, int PkgNum, int TextLength, string Text, string AimCodeId, string ExtraData, int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3, int Symbology, int Modifier, int CodeType)
        {
            if (m_OnEngineCodeInfoDelegate != null)
            {
                m_OnEngineCodeInfoDelegate(Source, PkgNum, TextLength, Text, AimCodeId, ExtraData, CenterX, CenterY, Height, x0, y0, x1, y1, x2, y2, x3, y3, Symbology, Modifier, CodeType);
                return;
            }
        }

        public void OnPhPackageInfo(int PkgNum, int HostId, int NumCodes, int Height, int Speed, int Orientation, int TotalReadingsMask, int XLeft, int XRight, long YStart, long YStop, int OutStatus, string DelayString, string VolumeString)
        {
            if (m_OnPhPackageInfoDelegate != null)
            {
                m_OnPhPackageInfoDelegate(PkgNum, HostId, NumCodes, Height, Speed, Orientation, TotalReadingsMask, XLeft, XRight, YStart, YStop, OutStatus, DelayString, VolumeString);
                return;
            }
        }

        /// <summary>
        /// This has the same shape as OnEngineCodeInfo except for the first two parameters, PkgNum
        /// and ReadingsMask. The rest are forwarded in the same order.
        /// </summary>
        public void OnPhCodeInfo(int PkgNum, int ReadingsMask, int TextLength, string Text, string AimCodeId, string ExtraData, int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3, int Symbology, int Modifier, int CodeType)
        {
            if (m_OnPhCodeInfoDelegate != null)
            {
                m_OnPhCodeInfoDelegate(PkgNum, ReadingsMask, TextLength, Text, AimCodeId, ExtraData, CenterX, CenterY, Height, x0, y0, x1, y1, x2, y2, x3, y3, Symbology, Modifier, CodeType);
                return;
            }
        }

        /// <summary>
        /// The Array arguments reach the handler as the same references this method received, with
        /// no conversion applied.
        /// </summary>
        public void OnConveyorImageAvailable(int iSlaveId, Array ConveyorPosArray, Array ImgData)
        {
            if (m_OnConveyorImageAvailableDelegate != null)
            {
                m_OnConveyorImageAvailableDelegate(iSlaveId, ConveyorPosArray, ImgData);
                return;
            }
        }

        public void OnSymbolImageAvailable(int iSlaveId, int iWidth, int iHeight, Array ImgData)
        {
            if (m_OnSymbolImageAvailableDelegate != null)
            {
                m_OnSymbolImageAvailableDelegate(iSlaveId, iWidth, iHeight, ImgData);
                return;
            }
        }

        public void OnStatusInformation(Array ImgData, string bstrMessageList)
        {
            if (m_OnStatusInformationDelegate != null)
            {
                m_OnStatusInformationDelegate(ImgData, bstrMessageList);
                return;
            }
        }

        /// <summary>
        /// This callback carries no arguments, so the handler is only signalled that the event
        /// happened.
        /// </summary>
        public void OnImageBufferAcquired()
        {
            if (m_OnImageBufferAcquiredDelegate != null)
            {
                m_OnImageBufferAcquiredDelegate();
                return;
            }
        }

        /// <summary>
        /// SlaveNum is an int here, while DoCameraRestore below takes its SlaveNum as a long. Each
        /// value is forwarded with its own type.
        /// </summary>
        public void OnSpeedInformation(int SlaveNum, int ScanRate, int Speed)
        {
            if (m_OnSpeedInformationDelegate != null)
            {
                m_OnSpeedInformationDelegate(SlaveNum, ScanRate, Speed);
                return;
            }
        }

        public void OnStatisticsDataUpdate(Array CountersDataArray, Array GaugesDataArray)
        {
            if (m_OnStatisticsDataUpdateDelegate != null)
            {
                m_OnStatisticsDataUpdateDelegate(CountersDataArray, GaugesDataArray);
                return;
            }
        }

        public void OnStatisticsStatusChange(string Status, string ShortBeginTime, string ShortEndTime, string LongBeginTime, string LongEndTime)
        {
            if (m_OnStatisticsStatusChangeDelegate != null)
            {
                m_OnStatisticsStatusChangeDelegate(Status, ShortBeginTime, ShortEndTime, LongBeginTime, LongEndTime);
                return;
            }
        }

        public void OnElapsedTimeInformation(long time)
        {
            if (m_OnElapsedTimeInformationDelegate != null)
            {
                m_OnElapsedTimeInformationDelegate(time);
                return;
            }
        }

        /// <summary>
        /// This is the last callback. It follows the same rule: with no delegate assigned, the call
        /// has no effect.
        /// </summary>
        public void DoCameraRestore(long SlaveNum)
        {
            if (m_DoCameraRestoreDelegate != null)
            {
                m_DoCameraRestoreDelegate(SlaveNum);
                return;
            }
        }

        /// <summary>
        /// Because the constructor is internal, instances can only be created by code in the same
        /// assembly.
        /// </summary>
        internal _IServiceObjectEvents_SinkHelper()
        {
            // These assignments give the same values the runtime already gives by default: 0 for
            // the cookie and null for every delegate, so a new sink starts with no handlers
            // attached.
            this.m_dwCookie = 0;
            this.m_OnProgramExitDelegate = null;
            this.m_OnEnginePackageInfoDelegate = null;
            this.m_OnEngineCodeInfoDelegate = null;
            this.m_OnPhPackageInfoDelegate = null;
            this.m_OnPhCodeInfoDelegate = null;
            this.m_OnConveyorImageAvailableDelegate = null;
            this.m_OnSymbolImageAvailableDelegate = null;
            this.m_OnStatusInformationDelegate = null;
            this.m_OnImageBufferAcquiredDelegate = null;
            this.m_OnSpeedInformationDelegate = null;
            this.m_OnStatisticsDataUpdateDelegate = null;
            this.m_OnStatisticsStatusChangeDelegate = null;
            this.m_OnElapsedTimeInformationDelegate = null;
            this.m_DoCameraRestoreDelegate = null;
        }
    }
}
