/*
 * Declares the COM event contract of a decoder service so managed code can receive its
 * notifications. The dispatch interface has fourteen methods at DispIds 1 to 14. Each of the
 * fourteen delegates copies the parameter list of the interface method whose name ends its own, so
 * a handler bound to one gets the same arguments in the same order. The enum gives nine event
 * kinds fixed integer values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace DecoderServiceLib
{
    /// <summary>
    /// Dispatch-only source interface, so the service
    /// raises these events by DispId rather than vtable slot; a sink must keep every DispId
    /// unchanged or events land on the wrong handler.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("DE02DD92-DD07-4C5D-B79A-0953371CE4BD")]
    public interface _IServiceObjectEvents
    {
        /// <summary>
        /// InternalCall together with ComImport means there is no managed body, and the call goes
        /// through COM interop. The same pairing appears on every method below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnProgramExit([In] int DoReboot);
        /// <summary>
        /// Coordinate types are mixed: XLeft and XRight are int while YStart and YStop are long. A
        /// sink must keep these widths, since a 64-bit value declared as int will not marshal to
        /// the right argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OnEnginePackageInfo([In] int iSrcID, [In] int PkgNum, [In] int HostId, [In] int HostIdAdvance, [In] int NumCodes, [In] int Height, [In] int Speed, [In] int Orientation, [In] int XLeft, [In] int XRight, [In] long YStart, [In] long YStop);
        /// <summary>
        /// Shares PkgNum with OnEnginePackageInfo. Corner y-values and CenterY are long while the
        /// x-values are int. Text, AimCodeId and ExtraData arrive as BSTRs and are marshalled to
        /// managed strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void OnEngineCodeInfo([In] int Source, [In] int PkgNum, [In] int TextLength, [In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string AimCodeId, [In, MarshalAs(UnmanagedType.BStr)] string ExtraData, [In] int CenterX, [In] long CenterY, [In] int Height, [In] int x0, [In] long y0, [In] int x1, [In] long y1, [In] int x2, [In] long y2, [In] int x3, [In] long y3, [In] int Symbology, [In] int Modifier, [In] int CodeType);
        /// <summary>
        /// Same layout as OnEnginePackageInfo, but without the leading source id and HostIdAdvance.
        /// It adds TotalReadingsMask, OutStatus and two BSTR strings at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OnPhPackageInfo([In] int PkgNum, [In] int HostId, [In] int NumCodes, [In] int Height, [In] int Speed, [In] int Orientation, [In] int TotalReadingsMask, [In] int XLeft, [In] int XRight, [In] long YStart, [In] long YStop, [In] int OutStatus, [In, MarshalAs(UnmanagedType.BStr)] string DelayString, [In, MarshalAs(UnmanagedType.BStr)] string VolumeString);
        /// <summary>
        /// Has the same parameters as OnEngineCodeInfo except the first one, which is ReadingsMask
        /// here instead of Source.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OnPhCodeInfo([In] int PkgNum, [In] int ReadingsMask, [In] int TextLength, [In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string AimCodeId, [In, MarshalAs(UnmanagedType.BStr)] string ExtraData, [In] int CenterX, [In] long CenterY, [In] int Height, [In] int x0, [In] long y0, [In] int x1, [In] long y1, [In] int x2, [In] long y2, [In] int x3, [In] long y3, [In] int Symbology, [In] int Modifier, [In] int CodeType);
        /// <summary>
        /// Both Array parameters arrive as SAFEARRAYs with no declared element type, so a handler
        /// must check their rank and element type before reading them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void OnConveyorImageAvailable([In] int iSlaveId, [In] Array ConveyorPosArray, [In] Array ImgData);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void OnSymbolImageAvailable([In] int iSlaveId, [In] int iWidth, [In] int iHeight, [In] Array ImgData);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void OnStatusInformation([In] Array ImgData, [In, MarshalAs(UnmanagedType.BStr)] string bstrMessageList);
        /// <summary>
        /// The only event with no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void OnImageBufferAcquired();
        /// <summary>
        /// Here SlaveNum is int, whereas DoCameraRestore takes SlaveNum as long, so handlers for
        /// the two must declare different widths.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void OnSpeedInformation([In] int SlaveNum, [In] int ScanRate, [In] int Speed);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void OnStatisticsDataUpdate([In] Array CountersDataArray, [In] Array GaugesDataArray);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void OnStatisticsStatusChange([In, MarshalAs(UnmanagedType.BStr)] string Status, [In, MarshalAs(UnmanagedType.BStr)] string ShortBeginTime, [In, MarshalAs(UnmanagedType.BStr)] string ShortEndTime, [In, MarshalAs(UnmanagedType.BStr)] string LongBeginTime, [In, MarshalAs(UnmanagedType.BStr)] string LongEndTime);
        /// <summary>
        /// The time is carried as a 64-bit long.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void OnElapsedTimeInformation([In] long time);
        /// <summary>
        /// Unlike the others, the name has no On prefix, but it is still raised through DispId 14
        /// like any other event.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void DoCameraRestore([In] long SlaveNum);
    }

    /// <summary>
    /// Parameter is long so that it matches DoCameraRestore exactly.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_DoCameraRestoreEventHandler([In] long SlaveNum);

    /// <summary>
    /// ComVisible(false) keeps these delegates out of what is exported to COM, so they exist only
    /// on the managed side.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnConveyorImageAvailableEventHandler([In] int iSlaveId, [In] Array ConveyorPosArray, [In] Array ImgData);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnElapsedTimeInformationEventHandler([In] long time);

    /// <summary>
    /// Must stay identical, order and widths included, to OnEngineCodeInfo so that a handler can
    /// receive those arguments unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnEngineCodeInfoEventHandler([In] int Source, [In] int PkgNum, [In] int TextLength, [In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string AimCodeId, [In, MarshalAs(UnmanagedType.BStr)] string ExtraData, [In] int CenterX, [In] long CenterY, [In] int Height, [In] int x0, [In] long y0, [In] int x1, [In] long y1, [In] int x2, [In] long y2, [In] int x3, [In] long y3, [In] int Symbology, [In] int Modifier, [In] int CodeType);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnEnginePackageInfoEventHandler([In] int iSrcID, [In] int PkgNum, [In] int HostId, [In] int HostIdAdvance, [In] int NumCodes, [In] int Height, [In] int Speed, [In] int Orientation, [In] int XLeft, [In] int XRight, [In] long YStart, [In] long YStop);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnImageBufferAcquiredEventHandler();

    /// <summary>
    /// Mirrors OnPhCodeInfo. Changing any long to int here would make it no longer match that
    /// method.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnPhCodeInfoEventHandler([In] int PkgNum, [In] int ReadingsMask, [In] int TextLength, [In, MarshalAs(UnmanagedType.BStr)] string Text, [In, MarshalAs(UnmanagedType.BStr)] string AimCodeId, [In, MarshalAs(UnmanagedType.BStr)] string ExtraData, [In] int CenterX, [In] long CenterY, [In] int Height, [In] int x0, [In] long y0, [In] int x1, [In] long y1, [In] int x2, [In] long y2, [In] int x3, [In] long y3, [In] int Symbology, [In] int Modifier, [In] int CodeType);

    /// <summary>
    /// Mirrors the fourteen parameters of OnPhPackageInfo, ending with the two BSTR strings.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnPhPackageInfoEventHandler([In] int PkgNum, [In] int HostId, [In] int NumCodes, [In] int Height, [In] int Speed, [In] int Orientation, [In] int TotalReadingsMask, [In] int XLeft, [In] int XRight, [In] long YStart, [In] long YStop, [In] int OutStatus, [In, MarshalAs(UnmanagedType.BStr)] string DelayString, [In, MarshalAs(UnmanagedType.BStr)] string VolumeString);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnProgramExitEventHandler([In] int DoReboot);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnSpeedInformationEventHandler([In] int SlaveNum, [In] int ScanRate, [In] int Speed);

    /// <summary>
    /// Counters and gauges arrive as separate untyped arrays.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnStatisticsDataUpdateEventHandler([In] Array CountersDataArray, [In] Array GaugesDataArray);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnStatisticsStatusChangeEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Status, [In, MarshalAs(UnmanagedType.BStr)] string ShortBeginTime, [In, MarshalAs(UnmanagedType.BStr)] string ShortEndTime, [In, MarshalAs(UnmanagedType.BStr)] string LongBeginTime, [In, MarshalAs(UnmanagedType.BStr)] string LongEndTime);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnStatusInformationEventHandler([In] Array ImgData, [In, MarshalAs(UnmanagedType.BStr)] string bstrMessageList);

    [ComVisible(false)]
    public delegate void _IServiceObjectEvents_OnSymbolImageAvailableEventHandler([In] int iSlaveId, [In] int iWidth, [In] int iHeight, [In] Array ImgData);

    /// <summary>
    /// Every member has an explicit value, so reordering members does not change the integers they
    /// stand for.
    /// </summary>
    public enum __MIDL___MIDL_itf_DecoderService_0262_0001
    {
        /// <summary>
        /// Counts from zero and rises by one per member, up to 8 for the last.
        /// </summary>
        EnginePackageInfoEvt = 0,
        EngineCodeInfoEvt = 1,
        PhPackageInfoEvt = 2,
        PhCodeInfoEvt = 3,
        ConveyorImageEvt = 4,
        SymbolImageEvt = 5,
        StatusInformationEvt = 6,
        /// <summary>
        /// The name is kept exactly as declared, because code that looks the member up by name
        /// depends on this spelling.
        /// </summary>
        StatiticsDataEvt = 7,
        /// <summary>
        /// Has no event method of the same name in the interface above.
        /// </summary>
        EngineTxLineReached = 8
    }
}
