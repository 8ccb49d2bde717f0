/*
 * Binds a COM class into managed code. Constructing ServiceObjectClass makes the runtime create
 * the COM object whose CLSID is the Guid on the class, and each method forwards to that object.
 * The class implements IServiceObject, ServiceObject and _IServiceObjectEvents_Event, so one
 * object serves both the service methods and event subscription. Events come from the COM event
 * interface _IServiceObjectEvents named in ComSourceInterfaces. No method has a managed body:
 * every one is extern, and its members mirror IServiceObject one to one with identical DispIds and
 * marshaling.
 */
namespace DecoderServiceLib
{
   [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
   [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
   [System.Runtime.InteropServices.ComSourceInterfaces("DecoderServiceLib._IServiceObjectEvents\0\0")]
   [System.Runtime.InteropServices.Guid("573CADF6-6113-4EA8-A785-58B21A5AACE8")]
   [System.Runtime.InteropServices.ComImport]
   public partial class ServiceObjectClass : IServiceObject, ServiceObject, _IServiceObjectEvents_Event
   {
      /// <summary>
      /// extern with InternalCall lets the runtime supply the implementation; for a ComImport class
      /// it routes the call to the matching method of the created COM object. Because the method is
      /// virtual, a derived class can override it.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(1)]
      public virtual extern int GetAvailableSlaves();
      /// <summary>
      /// Name and address for one index come back together from a single call to the server.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(2)]
      public virtual extern void GetSlaveInfo([System.Runtime.InteropServices.In] int iSlaveIdx, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrSlaveName, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrSlaveAddr);
      /// <summary>
      /// The return-value attribute applies to the string result, which the server hands back as a
      /// BSTR.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(3)]
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
      public virtual extern string GetVersion();
      /// <summary>
      /// The mask setter and getter are separate calls keyed by the same slave id, and each read is
      /// a server call.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(4)]
      public virtual extern void SetMessageMask([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.In] ulong ul64MessageMask);
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(5)]
      public virtual extern ulong GetMessageMask([System.Runtime.InteropServices.In] int iSlaveId);
      /// <summary>
      /// The mode is forwarded as a plain int, with no check on its value before the call.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(6)]
      public virtual extern void SetProcessingMode([System.Runtime.InteropServices.In] int iProcessingMode);
      /// <summary>
      /// Takes no arguments and returns nothing, so its whole effect lies in the COM server.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(7)]
      public virtual extern void SystemShutdown();
      /// <summary>
      /// Width and height arrive in separate out ints, so a caller must declare both even if it
      /// needs only one.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(8)]
      public virtual extern void GetConveyorWindowSize([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.Out] out int piWidth, [System.Runtime.InteropServices.Out] out int piHeight);
      /// <summary>
      /// Same signature shape as GetConveyorWindowSize; it differs only in the server method and
      /// DispId it reaches.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(9)]
      public virtual extern void GetSymbolWindowSize([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.Out] out int piWidth, [System.Runtime.InteropServices.Out] out int piHeight);
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(10)]
      public virtual extern void GetImageBufferSize([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.Out] out int piWidth, [System.Runtime.InteropServices.Out] out int piHeight);
      /// <summary>
      /// The six int inputs pass by value in declared order. Swapping iX0 and iY0, or iWidth and
      /// iHeight, at a call site still compiles but asks the server for a different window.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(11)]
      public virtual extern System.Array GetImageBufferWindow([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.In] int iX0, [System.Runtime.InteropServices.In] int iY0, [System.Runtime.InteropServices.In] int iWidth, [System.Runtime.InteropServices.In] int iHeight, [System.Runtime.InteropServices.In] int iZoom);
      /// <summary>
      /// The histogram result is also a System.Array; its length and element type are set by the
      /// server, not by this declaration.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(12)]
      public virtual extern System.Array GetImageWindowHistogram([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.In] int iX0, [System.Runtime.InteropServices.In] int iY0, [System.Runtime.InteropServices.In] int iWidth, [System.Runtime.InteropServices.In] int iHeight);
      /// <summary>
      /// ResetLog and ResetStatistics, like ResetStatisticsLog and ResetStatusHistory further down,
      /// take no arguments and map to distinct DispIds.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(13)]
      public virtual extern void ResetLog();
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(14)]
      public virtual extern void ResetStatistics();
      /// <summary>
      /// The status arrives as an int out value, and this declaration defines none of its codes.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(15)]
      public virtual extern void GetDecoderDLLStatus([System.Runtime.InteropServices.Out] out int piStatus);
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(16)]
      public virtual extern void GetStatisticsSettings([System.Runtime.InteropServices.Out] out int pCountersNum, [System.Runtime.InteropServices.Out] out int pGaugesNum);
      /// <summary>
      /// pRefCounterHandle is a second handle written back alongside the counter name.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(17)]
      public virtual extern void GetCounterInfo([System.Runtime.InteropServices.In] int CounterHandle, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string CounterName, [System.Runtime.InteropServices.Out] out int pRefCounterHandle);
      /// <summary>
      /// A gauge's eight outputs are filled in one call instead of one round trip per threshold.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(18)]
      public virtual extern void GetGaugeInfo([System.Runtime.InteropServices.In] int GaugeHandle, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string GaugeName, [System.Runtime.InteropServices.Out] out float pfMin, [System.Runtime.InteropServices.Out] out float pfMax, [System.Runtime.InteropServices.Out] out float pfLowerAlarmTh, [System.Runtime.InteropServices.Out] out float pfUpperAlarmTh, [System.Runtime.InteropServices.Out] out float pfLowerWarningTh, [System.Runtime.InteropServices.Out] out float pfUpperWarningTh, [System.Runtime.InteropServices.Out] out float pfResetValue);
      /// <summary>
      /// The int return and all five out strings are returned together from a single call.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(19)]
      public virtual extern int GetStatisticsStatus([System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string StatusString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ShortBeginTimeString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ShortEndTimeString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string LongBeginTimeString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string LongEndTimeString);
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(20)]
      public virtual extern void ResetStatisticsLog();
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(21)]
      public virtual extern void ResetStatusHistory();
      /// <summary>
      /// The backup path comes back as an out BSTR rather than as a return value, unlike
      /// GetVersion.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(22)]
      public virtual extern void GetBackupPath([System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrBackupPath);
      /// <summary>
      /// Device and the backup name go in, and ipErrCode comes back; bstrSlaveCameraBackupName is
      /// marshaled as a BSTR for the call.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(23)]
      public virtual extern void BackupToKey([System.Runtime.InteropServices.In] int Device, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSlaveCameraBackupName, [System.Runtime.InteropServices.Out] out int ipErrCode);
      /// <summary>
      /// Looks up a serial number by slave index, using the same index parameter style as
      /// GetSlaveInfo.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(24)]
      public virtual extern void GetCameraSerialNumber([System.Runtime.InteropServices.In] int iSlaveIdx, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrSerialNumber);
      /// <summary>
      /// GetCameraUnconfirmedReplacement, GetIsEnabled, GetVCSEnabled and GetIsBackupAvailable each
      /// report one int through an out parameter.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(25)]
      public virtual extern void GetCameraUnconfirmedReplacement([System.Runtime.InteropServices.Out] out int unconfirmed);
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(26)]
      public virtual extern void GetIsEnabled([System.Runtime.InteropServices.Out] out int isEnabled);
      /// <summary>
      /// SrcName and InBuff are marshaled as BSTRs, while InBuffLen is a separate int passed
      /// through unchanged.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(27)]
      public virtual extern void LogWrite([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SrcName, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InBuff, [System.Runtime.InteropServices.In] int InBuffLen);
      /// <summary>
      /// Returns the scanner count directly as an int, like GetAvailableSlaves.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(28)]
      public virtual extern int GetAvailableScanners();
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(29)]
      public virtual extern void GetScannerInfo([System.Runtime.InteropServices.In] int iScannerIdx, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrScannerName, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrScannerAddr);
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(30)]
      public virtual extern void GetVCSEnabled([System.Runtime.InteropServices.Out] out int iVCSEnabled);
      /// <summary>
      /// ProgramRestore, ProgramReset and BackupConfigurationFileToKey take no inputs and return
      /// nothing, so a thrown exception is the only outcome the caller can see.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(31)]
      public virtual extern void ProgramRestore();
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(32)]
      public virtual extern void GetIsBackupAvailable([System.Runtime.InteropServices.Out] out int IsBackupAvailable);
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(33)]
      public virtual extern void ProgramReset();
      /// <summary>
      /// The enabled setting travels as an int, not a bool, so whatever value the caller passes
      /// reaches the server without conversion.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(34)]
      public virtual extern void ConfigureProgramReset([System.Runtime.InteropServices.In] int enabled);
      /// <summary>
      /// This is the last method, DispId 35. Any member added to IServiceObject needs a matching
      /// extern declaration here with the same DispId and marshaling attributes, or the class no
      /// longer implements the interface.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(35)]
      public virtual extern void BackupConfigurationFileToKey();
   }
}
