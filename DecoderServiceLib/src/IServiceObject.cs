/*
 * Declares the managed view of a COM interface for a decoder service. Through it a client counts
 * and describes slaves and scanners, reads and sets per-slave message masks, and reads window
 * sizes, image data and histograms. It also manages logs, statistics, backups and program reset.
 * Every call goes to the COM server: strings travel as BSTRs, and most results come back through
 * out parameters rather than return values.
 */
namespace DecoderServiceLib
{
   /// <summary>
   /// The Guid is the interface ID the runtime asks the COM object for. The type library flags mark
   /// the interface as dual and dispatchable, so the same methods can be reached through the vtable
   /// and also by DispId through IDispatch.
   /// </summary>
   [System.Runtime.InteropServices.Guid("CF118B9E-5CA3-4D10-BC5A-421167AA141B")]
   [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | 
 System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
   [System.Runtime.InteropServices.ComImport]
   public interface IServiceObject
   {
      /// <summary>
      /// Methods are listed in vtable slot order, so moving or inserting a member shifts every
      /// later slot and sends early-bound calls to the wrong server method. The DispId values 1 to
      /// 35 must also match the server's for late-bound calls.
      /// </summary>
      [System.Runtime.InteropServices.DispId(1)]
      int GetAvailableSlaves();
      /// <summary>
      /// The caller sends only the index; both strings come back as BSTR out parameters that the
      /// marshaler turns into managed strings.
      /// </summary>
      [System.Runtime.InteropServices.DispId(2)]
      void GetSlaveInfo([System.Runtime.InteropServices.In] int iSlaveIdx, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrSlaveName, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrSlaveAddr);
      /// <summary>
      /// The version string is the return value, marshaled from a BSTR. No member here uses
      /// PreserveSig, so a failing HRESULT from the server surfaces as an exception rather than as
      /// a return code.
      /// </summary>
      [System.Runtime.InteropServices.DispId(3)]
      [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
      string GetVersion();
      /// <summary>
      /// The mask is a 64-bit unsigned value passed by value, so all 64 bits reach the server;
      /// GetMessageMask reads the same width back for a slave id.
      /// </summary>
      [System.Runtime.InteropServices.DispId(4)]
      void SetMessageMask([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.In] ulong ul64MessageMask);
      [System.Runtime.InteropServices.DispId(5)]
      ulong GetMessageMask([System.Runtime.InteropServices.In] int iSlaveId);
      [System.Runtime.InteropServices.DispId(6)]
      void SetProcessingMode([System.Runtime.InteropServices.In] int iProcessingMode);
      [System.Runtime.InteropServices.DispId(7)]
      void SystemShutdown();
      /// <summary>
      /// This and the next two size getters share one shape: a slave id goes in, and width and
      /// height come out as two separate ints.
      /// </summary>
      [System.Runtime.InteropServices.DispId(8)]
      void GetConveyorWindowSize([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.Out] out int piWidth, [System.Runtime.InteropServices.Out] out int piHeight);
      [System.Runtime.InteropServices.DispId(9)]
      void GetSymbolWindowSize([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.Out] out int piWidth, [System.Runtime.InteropServices.Out] out int piHeight);
      [System.Runtime.InteropServices.DispId(10)]
      void GetImageBufferSize([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.Out] out int piWidth, [System.Runtime.InteropServices.Out] out int piHeight);
      /// <summary>
      /// The image data is typed only as System.Array, so its element type is fixed at run time and
      /// callers must cast it before indexing elements.
      /// </summary>
      [System.Runtime.InteropServices.DispId(11)]
      System.Array GetImageBufferWindow([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.In] int iX0, [System.Runtime.InteropServices.In] int iY0, [System.Runtime.InteropServices.In] int iWidth, [System.Runtime.InteropServices.In] int iHeight, [System.Runtime.InteropServices.In] int iZoom);
      /// <summary>
      /// Takes the same rectangle arguments as GetImageBufferWindow minus the zoom, and also
      /// returns an untyped System.Array.
      /// </summary>
      [System.Runtime.InteropServices.DispId(12)]
      System.Array GetImageWindowHistogram([System.Runtime.InteropServices.In] int iSlaveId, [System.Runtime.InteropServices.In] int iX0, [System.Runtime.InteropServices.In] int iY0, [System.Runtime.InteropServices.In] int iWidth, [System.Runtime.InteropServices.In] int iHeight);
      [System.Runtime.InteropServices.DispId(13)]
      void ResetLog();
      [System.Runtime.InteropServices.DispId(14)]
      void ResetStatistics();
      [System.Runtime.InteropServices.DispId(15)]
      void GetDecoderDLLStatus([System.Runtime.InteropServices.Out] out int piStatus);
      /// <summary>
      /// Both totals come back in one call; GetCounterInfo and GetGaugeInfo then each take a handle
      /// per item.
      /// </summary>
      [System.Runtime.InteropServices.DispId(16)]
      void GetStatisticsSettings([System.Runtime.InteropServices.Out] out int pCountersNum, [System.Runtime.InteropServices.Out] out int pGaugesNum);
      [System.Runtime.InteropServices.DispId(17)]
      void GetCounterInfo([System.Runtime.InteropServices.In] int CounterHandle, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string CounterName, [System.Runtime.InteropServices.Out] out int pRefCounterHandle);
      /// <summary>
      /// Eight out values in one round trip: the gauge name plus seven single-precision floats for
      /// range, alarm and warning thresholds, and reset value.
      /// </summary>
      [System.Runtime.InteropServices.DispId(18)]
      void GetGaugeInfo([System.Runtime.InteropServices.In] int GaugeHandle, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string GaugeName, [System.Runtime.InteropServices.Out] out float pfMin, [System.Runtime.InteropServices.Out] out float pfMax, [System.Runtime.InteropServices.Out] out float pfLowerAlarmTh, [System.Runtime.InteropServices.Out] out float pfUpperAlarmTh, [System.Runtime.InteropServices.Out] out float pfLowerWarningTh, [System.Runtime.InteropServices.Out] out float pfUpperWarningTh, [System.Runtime.InteropServices.Out] out float pfResetValue);
      /// <summary>
      /// Besides the int return, five BSTR out parameters are filled: a status string and two begin
      /// and end time strings, one pair for Short and one for Long.
      /// </summary>
      [System.Runtime.InteropServices.DispId(19)]
      int GetStatisticsStatus([System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string StatusString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ShortBeginTimeString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string ShortEndTimeString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string LongBeginTimeString, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string LongEndTimeString);
      [System.Runtime.InteropServices.DispId(20)]
      void ResetStatisticsLog();
      [System.Runtime.InteropServices.DispId(21)]
      void ResetStatusHistory();
      [System.Runtime.InteropServices.DispId(22)]
      void GetBackupPath([System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrBackupPath);
      /// <summary>
      /// ipErrCode is written as a separate out value, apart from any failing HRESULT that becomes
      /// an exception.
      /// </summary>
      [System.Runtime.InteropServices.DispId(23)]
      void BackupToKey([System.Runtime.InteropServices.In] int Device, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSlaveCameraBackupName, [System.Runtime.InteropServices.Out] out int ipErrCode);
      [System.Runtime.InteropServices.DispId(24)]
      void GetCameraSerialNumber([System.Runtime.InteropServices.In] int iSlaveIdx, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrSerialNumber);
      [System.Runtime.InteropServices.DispId(25)]
      void GetCameraUnconfirmedReplacement([System.Runtime.InteropServices.Out] out int unconfirmed);
      [System.Runtime.InteropServices.DispId(26)]
      void GetIsEnabled([System.Runtime.InteropServices.Out] out int isEnabled);
      /// <summary>
      /// InBuffLen travels as its own argument, and the marshaler does not derive it from InBuff.
      /// </summary>
      [System.Runtime.InteropServices.DispId(27)]
      void LogWrite([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string SrcName, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string InBuff, [System.Runtime.InteropServices.In] int InBuffLen);
      [System.Runtime.InteropServices.DispId(28)]
      int GetAvailableScanners();
      [System.Runtime.InteropServices.DispId(29)]
      void GetScannerInfo([System.Runtime.InteropServices.In] int iScannerIdx, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrScannerName, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrScannerAddr);
      /// <summary>
      /// Flags such as this one come back as int out parameters rather than bool.
      /// </summary>
      [System.Runtime.InteropServices.DispId(30)]
      void GetVCSEnabled([System.Runtime.InteropServices.Out] out int iVCSEnabled);
      [System.Runtime.InteropServices.DispId(31)]
      void ProgramRestore();
      [System.Runtime.InteropServices.DispId(32)]
      void GetIsBackupAvailable([System.Runtime.InteropServices.Out] out int IsBackupAvailable);
      [System.Runtime.InteropServices.DispId(33)]
      void ProgramReset();
      [System.Runtime.InteropServices.DispId(34)]
      void ConfigureProgramReset([System.Runtime.InteropServices.In] int enabled);
      /// <summary>
      /// This is the last declared member, so a new member must go after it to keep existing vtable
      /// slots and DispIds unchanged.
      /// </summary>
      [System.Runtime.InteropServices.DispId(35)]
      void BackupConfigurationFileToKey();
   }
}
