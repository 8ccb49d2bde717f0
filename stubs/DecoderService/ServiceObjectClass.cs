// Stand-in for the master's decoding service, the COM server DecoderServiceLib.ServiceObject
// (which runs the slaves' cameras and decoders). It is a managed ServiceObjectClass in an
// assembly named as DecoderServiceLib's interop library and built from its own declarations, so
// the console creates it with "new ServiceObjectClass()" and gets its events through its own
// _IServiceObjectEvents_EventProvider and _IServiceObjectEvents_SinkHelper: the class is the
// connection-point container they look for. Everything it reports comes from a scenario file.
//
// Scenario file: the environment variable DECODER_SCENARIO, else example-scenario.txt beside
// this assembly. A missing or wrong file fails "new ServiceObjectClass()" with a COMException
// that tells the line. One statement a line, words separated by blanks, "#" starts a comment;
// names are one word; <text> runs to the end of the line. Pictures (PGM files, P5 or P2; give
// widths that are multiples of 4, as the console copies rows unpadded) and the config-file are
// found from the scenario's folder; the files and folders the service writes or that stand for
// the machine's disks (log, statistics-log, backup-path, key-folder) from the current folder.
// Slaves are numbered 0, 1, ... in their order.
//
//   version <text>                 a line of GetVersion's text (lines joined by CR LF; the
//                                  console wants at least two)
//   master 1|0                     GetIsEnabled (default 1); vcs 1|0: GetVCSEnabled (default 0)
//   slave <name> <address> <camera serial number>
//   scanner <name> <address>       controller <name> <address>  (GetSlaveInfo(-1))
//   conveyor <slave> <pgm> [trigger <minRow> <maxRow>] [scan <rising> <falling>] [edges <rising> <falling>]
//                                  the slave's conveyor picture and the lines drawn on it
//   symbol <slave> <pgm>           the slave's symbol picture (a code may have its own)
//   image-buffer <slave> <pgm>     what a single-frame acquisition (mode 2) of that slave yields
//   speed <mm/s> [scanrate <scans/s>]                       (default 2000, 500)
//   timing <package interval s> [start <s>] [stop <s>] [acquire <s>] [restart <s>]
//                                  (default 1; 1, 1, 1, 2): how long each state lasts
//   package <height> [volume <word>] [delay <word>] [out <n>] [orientation <n>] [x <left> <right>] [y <start> <stop>]
//     code <symbology> <readings> [at <x> <y>] [aim <id>] [height <n>] [symbol <pgm>] <text>
//                                  a code of the package above. symbology: a letter stands for
//                                  its character code (the AIM family, e.g. C), else a number.
//                                  readings: the bits of the readings mask, e.g. 0,2 (bit n < the
//                                  slave count is slave n, which then reports it as an engine
//                                  code), or "-". at: where it lies in the conveyor picture.
//                                  A volume of ??? is a package not singulated.
//   status <slave> <camera LED> <decoder LED> <illuminator LED> <decoding load %> <total load %> <decoding overload> <total overload>
//                                  LEDs 0 normal, 1 warning, 2 critical, 3 undefined; overloads
//                                  0 green, 1 yellow, 2 red (default all 0)
//   message <text>                 a line of the status messages
//   counter <name> <source> [ref <counter>]
//                                  sources: packages, read (packages with a code), noread,
//                                  multiread (more than one code), notsingulated, codes,
//                                  reads<n> (packages with readings bit n)
//   gauge <name> <source> <min> <max> <low alarm> <high alarm> <low warning> <high warning> <reset value>
//                                  sources: speed (m/s), height (mm), codes (codes per package)
//   statistics Enabled|Disabled|Suspended [short <s>] [long <s>]   (default Enabled 60 600)
//   statistics-log <file>          a line per short interval; ResetStatisticsLog empties it
//   log <file>                     LogWrite and the service's own lines (default
//                                  DecoderService.log); ResetLog empties it
//   backup-path <folder>           GetBackupPath (default Backup), which makes it; a backup is
//                                  available when it holds a .zip file
//   key-folder <folder>            the removable key; none or missing: BackupToKey error 4
//   config-file <file>             what BackupConfigurationFileToKey copies to the key
//   backup-error <device> <code>   BackupToKey of that device fails with that error code
//   unconfirmed-replacement 0|1    GetCameraUnconfirmedReplacement
//   at <seconds> <line>            a status, message or speed line, "replace-camera <slave>
//                                  <serial>" (the camera's serial number changes and
//                                  DoCameraRestore(slave) is raised) or "restart" (the service
//                                  restarts, as on ProgramReset), that many seconds after the
//                                  service object was created
//
// Behaviour. GetDecoderDLLStatus: 0 disconnected, 1 processing, 2 idle, 3 starting,
// 4 stopping. SetProcessingMode 1 goes Starting -> Processing, 0 goes Stopping -> Idle, 2
// acquires one frame (Starting -> Processing -> the image buffers are filled,
// OnImageBufferAcquired, Idle). While processing, the packages are played in turn, one per
// interval: system package/code events, and for each slave its engine package/code events
// (the codes whose readings have its bit), its conveyor picture with the code markers and its
// symbol pictures; statistics count what was played (while Enabled). The image buffers are
// empty (0 x 0) until the first acquisition. Each second: status information and
// statistics data, and while processing the elapsed seconds and speed. An event kind that has
// a DecoderEventConstants number n is raised only while bit n is set in the message mask: of
// that slave for the per-slave kinds (engine, conveyor, symbol), of any slave for the system
// kinds (package, code, status, statistics); speed goes with the conveyor bit. Events are
// raised in order on one thread of the service.
// Array layouts: conveyor positions int[] { width, height, trigger min row, trigger max row,
// scan rising, scan falling, edge rising, edge falling, x, y of each code, ..., -1 }; pictures
// byte[] rows; status int[] 3 + 7 * slaves { speed mm/s, triggering, package sequence, then
// the 7 status values of each slave } (the layout of the console's StatusInfo); counters uint[5, n]
// { total, total at the end of the last short interval, count in the last short interval,
// the same two for the long interval }; gauges float[7, n] { value, min, max, min and max in
// the last short interval, in the last long interval }; histogram int[256].
// SystemShutdown raises OnProgramExit(0); ProgramRestore and ProgramReset raise
// OnProgramExit(1), report disconnected for the restart time, then take the named mutex
// "DecoderReadyMutex" (held by this process from then on) and report idle.
namespace DecoderServiceLib
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Threading;

	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("DecoderServiceLib._IServiceObjectEvents\0\0")]
	[Guid("573CADF6-6113-4EA8-A785-58B21A5AACE8")]
	public class ServiceObjectClass : IServiceObject, ServiceObject, _IServiceObjectEvents_Event, IConnectionPointContainer
	{
		private const int Disconnected = 0, Processing = 1, Idle = 2, Starting = 3, Stopping = 4;
		private const int E_FAIL = unchecked((int)0x80004005), E_INVALIDARG = unchecked((int)0x80070057),
			E_NOTIMPL = unchecked((int)0x80004001), CONNECT_E_NOCONNECTION = unchecked((int)0x80040200),
			CONNECT_E_CANNOTCONNECT = unchecked((int)0x80040202);

		private static Mutex s_ReadyMutex;

		private readonly object m_Lock = new object();
		private readonly Scenario m_Sc;
		private readonly EventPoint m_Point;
		private readonly BlockingCollection<Action> m_Queue = new BlockingCollection<Action>();
		private _IServiceObjectEvents_EventProvider m_Events;

		private int m_Status = Idle, m_Mode, m_PkgIndex, m_PkgNum, m_StatUpdates, m_NextTimed;
		private bool m_Acquired, m_Restarting;
		private DateTime m_Created, m_StateEnd, m_ProcessStart, m_NextPackage, m_NextSecond;
		private DateTime m_ShortBegin, m_LongBegin;
		private string[] m_LastIntervals;	// begin, end of the last short and long interval
		private readonly Dictionary<int, ulong> m_Masks = new Dictionary<int, ulong>();
		private readonly List<string> m_History;
		private uint[,] m_Counts;		// as sent: total, total at last SI end, last SI, total at last LI end, last LI
		private float[,] m_Gauges;		// as sent
		private float[][] m_GaugeSpans;	// per gauge: min, max of the current short and long interval
		private bool[] m_GaugeSeen;

		public ServiceObjectClass()
		{
			string path = Environment.GetEnvironmentVariable("DECODER_SCENARIO");
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Path.GetDirectoryName(typeof(ServiceObjectClass).Assembly.Location), "example-scenario.txt");
			try
			{
				m_Sc = Scenario.Load(path);
			}
			catch (Exception e) when (e is IOException || e is FormatException || e is UnauthorizedAccessException)
			{
				throw new COMException("Decoding service: " + path + ": " + e.Message, E_FAIL);
			}
			m_Point = new EventPoint(this);
			m_History = new List<string>(m_Sc.Messages);
			m_Created = m_NextSecond = DateTime.UtcNow;
			ResetStatisticsData();
			Log("DecoderService", "started with the scenario " + path);
			new Thread(Dispatch) { IsBackground = true, Name = "DecoderService events" }.Start();
			new Thread(Run) { IsBackground = true, Name = "DecoderService" }.Start();
		}

		#region IServiceObject

		public virtual int GetAvailableSlaves()
		{
			return m_Sc.Slaves.Count;
		}

		public virtual void GetSlaveInfo(int iSlaveIdx, out string bstrSlaveName, out string bstrSlaveAddr)
		{
			if (iSlaveIdx == -1)
			{
				bstrSlaveName = m_Sc.ControllerName;
				bstrSlaveAddr = m_Sc.ControllerAddress;
				return;
			}
			Slave s = SlaveAt(iSlaveIdx);
			bstrSlaveName = s.Name;
			bstrSlaveAddr = s.Address;
		}

		public virtual string GetVersion()
		{
			return string.Join("\r\n", m_Sc.Version);
		}

		public virtual void SetMessageMask(int iSlaveId, ulong ul64MessageMask)
		{
			lock (m_Lock)
				m_Masks[iSlaveId] = ul64MessageMask;
		}

		public virtual ulong GetMessageMask(int iSlaveId)
		{
			lock (m_Lock)
				return Mask(iSlaveId);
		}

		public virtual void SetProcessingMode(int iProcessingMode)
		{
			lock (m_Lock)
			{
				DateTime now = DateTime.UtcNow;
				if ((iProcessingMode == 1 || iProcessingMode == 2) && m_Status == Idle)
				{
					m_Mode = iProcessingMode;
					m_Status = Starting;
					m_StateEnd = now.AddSeconds(m_Sc.StartTime);
					History(iProcessingMode == 1 ? "Processing started" : "Frame acquisition started");
				}
				else if (iProcessingMode == 0 && (m_Status == Starting || m_Status == Processing))
				{
					m_Mode = 0;
					m_Status = Stopping;
					m_StateEnd = now.AddSeconds(m_Sc.StopTime);
					History("Processing stopped");
				}
				else
					Log("DecoderService", string.Format("processing mode {0} ignored in status {1}", iProcessingMode, m_Status));
			}
		}

		public virtual void SystemShutdown()
		{
			lock (m_Lock)
			{
				m_Status = Disconnected;
				m_Mode = 0;
				History("System shutdown");
				Raise(e => e.OnProgramExit(0));
			}
		}

		public virtual void GetConveyorWindowSize(int iSlaveId, out int piWidth, out int piHeight)
		{
			Size(SlaveAt(iSlaveId).Conveyor, out piWidth, out piHeight);
		}

		public virtual void GetSymbolWindowSize(int iSlaveId, out int piWidth, out int piHeight)
		{
			Size(SlaveAt(iSlaveId).Symbol, out piWidth, out piHeight);
		}

		public virtual void GetImageBufferSize(int iSlaveId, out int piWidth, out int piHeight)
		{
			lock (m_Lock)
				Size(m_Acquired ? SlaveAt(iSlaveId).ImageBuffer : null, out piWidth, out piHeight);
		}

		/// <summary>
		/// iWidth x iHeight screen pixels from (iX0, iY0) of the buffer. Zoom z >= 0 takes every
		/// (z+1)-th pixel; z &lt; 0 repeats each pixel (1-z) times. Outside the picture is black.
		/// </summary>
		public virtual Array GetImageBufferWindow(int iSlaveId, int iX0, int iY0, int iWidth, int iHeight, int iZoom)
		{
			Picture p = Buffer(iSlaveId);
			byte[] r = new byte[Math.Max(0, iWidth) * Math.Max(0, iHeight)];
			for (int y = 0; y < iHeight; y++)
				for (int x = 0; x < iWidth; x++)
					r[y * iWidth + x] = iZoom >= 0 ? p.At(iX0 + x * (iZoom + 1), iY0 + y * (iZoom + 1))
						: p.At(iX0 + x / (1 - iZoom), iY0 + y / (1 - iZoom));
			return r;
		}

		public virtual Array GetImageWindowHistogram(int iSlaveId, int iX0, int iY0, int iWidth, int iHeight)
		{
			Picture p = Buffer(iSlaveId);
			int[] h = new int[256];
			for (int y = Math.Max(0, iY0); y < Math.Min(p.Height, iY0 + iHeight); y++)
				for (int x = Math.Max(0, iX0); x < Math.Min(p.Width, iX0 + iWidth); x++)
					h[p.At(x, y)]++;
			return h;
		}

		public virtual void ResetLog()
		{
			Empty(m_Sc.LogFile);
		}

		public virtual void ResetStatistics()
		{
			lock (m_Lock)
			{
				ResetStatisticsData();
				History("Statistics reset");
			}
		}

		public virtual void GetDecoderDLLStatus(out int piStatus)
		{
			lock (m_Lock)
				piStatus = m_Status;
		}

		public virtual void GetStatisticsSettings(out int pCountersNum, out int pGaugesNum)
		{
			pCountersNum = m_Sc.Counters.Count;
			pGaugesNum = m_Sc.Gauges.Count;
		}

		public virtual void GetCounterInfo(int CounterHandle, out string CounterName, out int pRefCounterHandle)
		{
			if (CounterHandle < 0 || CounterHandle >= m_Sc.Counters.Count)
				throw new COMException("No counter " + CounterHandle, E_INVALIDARG);
			CounterName = m_Sc.Counters[CounterHandle].Name;
			pRefCounterHandle = m_Sc.Counters[CounterHandle].Ref;
		}

		public virtual void GetGaugeInfo(int GaugeHandle, out string GaugeName, out float pfMin, out float pfMax, out float pfLowerAlarmTh, out float pfUpperAlarmTh, out float pfLowerWarningTh, out float pfUpperWarningTh, out float pfResetValue)
		{
			if (GaugeHandle < 0 || GaugeHandle >= m_Sc.Gauges.Count)
				throw new COMException("No gauge " + GaugeHandle, E_INVALIDARG);
			Gauge g = m_Sc.Gauges[GaugeHandle];
			GaugeName = g.Name;
			pfMin = g.Min;
			pfMax = g.Max;
			pfLowerAlarmTh = g.LowAlarm;
			pfUpperAlarmTh = g.HighAlarm;
			pfLowerWarningTh = g.LowWarning;
			pfUpperWarningTh = g.HighWarning;
			pfResetValue = g.Reset;
		}

		public virtual int GetStatisticsStatus(out string StatusString, out string ShortBeginTimeString, out string ShortEndTimeString, out string LongBeginTimeString, out string LongEndTimeString)
		{
			lock (m_Lock)
			{
				StatisticsTimes(out ShortBeginTimeString, out ShortEndTimeString, out LongBeginTimeString, out LongEndTimeString);
				StatusString = m_Sc.StatisticsStatus;
				return m_StatUpdates;
			}
		}

		public virtual void ResetStatisticsLog()
		{
			if (m_Sc.StatisticsLog != null)
				Empty(m_Sc.StatisticsLog);
		}

		public virtual void ResetStatusHistory()
		{
			lock (m_Lock)
				m_History.Clear();
		}

		public virtual void GetBackupPath(out string bstrBackupPath)
		{
			Directory.CreateDirectory(m_Sc.BackupPath);
			bstrBackupPath = m_Sc.BackupPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Copies the archive from the backup path to "Backup" in the key folder. Error codes (the
		/// console's texts): 1 the archive can't be opened, 4 no key folder, 5 the copy failed,
		/// 6 the folder on the key can't be made; a scenario backup-error for the device first.
		/// </summary>
		public virtual void BackupToKey(int Device, string bstrSlaveCameraBackupName, out int ipErrCode)
		{
			if (!m_Sc.BackupErrors.TryGetValue(Device, out ipErrCode))
				ipErrCode = CopyToKey(Path.Combine(m_Sc.BackupPath, bstrSlaveCameraBackupName));
			Log("DecoderService", string.Format("backup of device {0} ({1}) to the key: error code {2}", Device, bstrSlaveCameraBackupName, ipErrCode));
		}

		public virtual void GetCameraSerialNumber(int iSlaveIdx, out string bstrSerialNumber)
		{
			lock (m_Lock)
				bstrSerialNumber = SlaveAt(iSlaveIdx).Serial;
		}

		public virtual void GetCameraUnconfirmedReplacement(out int unconfirmed)
		{
			unconfirmed = m_Sc.UnconfirmedReplacement;
		}

		public virtual void GetIsEnabled(out int isEnabled)
		{
			isEnabled = m_Sc.Master;
		}

		public virtual void LogWrite(string SrcName, string InBuff, int InBuffLen)
		{
			Log(SrcName, InBuff);
		}

		public virtual int GetAvailableScanners()
		{
			return m_Sc.Scanners.Count;
		}

		public virtual void GetScannerInfo(int iScannerIdx, out string bstrScannerName, out string bstrScannerAddr)
		{
			if (iScannerIdx < 0 || iScannerIdx >= m_Sc.Scanners.Count)
				throw new COMException("No scanner " + iScannerIdx, E_INVALIDARG);
			bstrScannerName = m_Sc.Scanners[iScannerIdx][0];
			bstrScannerAddr = m_Sc.Scanners[iScannerIdx][1];
		}

		public virtual void GetVCSEnabled(out int iVCSEnabled)
		{
			iVCSEnabled = m_Sc.Vcs;
		}

		public virtual void ProgramRestore()
		{
			Restart("Program restore");
		}

		public virtual void GetIsBackupAvailable(out int IsBackupAvailable)
		{
			IsBackupAvailable = Directory.Exists(m_Sc.BackupPath) && Directory.GetFiles(m_Sc.BackupPath, "*.zip").Length > 0 ? 1 : 0;
		}

		public virtual void ProgramReset()
		{
			Restart("Program reset");
		}

		public virtual void ConfigureProgramReset(int enabled)
		{
			Log("DecoderService", "program reset " + (enabled != 0 ? "enabled" : "disabled"));
		}

		public virtual void BackupConfigurationFileToKey()
		{
			int err = m_Sc.ConfigFile == null ? 0 : CopyToKey(m_Sc.ConfigFile);
			Log("DecoderService", "configuration file backup to the key: error code " + err);
		}

		#endregion

		#region Events: DecoderServiceLib's provider and sink helper carry them

		private _IServiceObjectEvents_EventProvider Events
		{
			get
			{
				lock (m_Lock)
				{
					if (m_Events == null)
					{
						m_Events = new _IServiceObjectEvents_EventProvider(this);
						// The service keeps one subscription of its own, so that the provider's
						// remove_ methods never come to release the connection point with
						// Marshal.ReleaseComObject, which throws for this managed object.
						m_Events.add_OnProgramExit(delegate { });
					}
					return m_Events;
				}
			}
		}

		public virtual event _IServiceObjectEvents_OnProgramExitEventHandler OnProgramExit { add { Events.add_OnProgramExit(value); } remove { Events.remove_OnProgramExit(value); } }
		public virtual event _IServiceObjectEvents_OnEnginePackageInfoEventHandler OnEnginePackageInfo { add { Events.add_OnEnginePackageInfo(value); } remove { Events.remove_OnEnginePackageInfo(value); } }
		public virtual event _IServiceObjectEvents_OnEngineCodeInfoEventHandler OnEngineCodeInfo { add { Events.add_OnEngineCodeInfo(value); } remove { Events.remove_OnEngineCodeInfo(value); } }
		public virtual event _IServiceObjectEvents_OnPhPackageInfoEventHandler OnPhPackageInfo { add { Events.add_OnPhPackageInfo(value); } remove { Events.remove_OnPhPackageInfo(value); } }
		public virtual event _IServiceObjectEvents_OnPhCodeInfoEventHandler OnPhCodeInfo { add { Events.add_OnPhCodeInfo(value); } remove { Events.remove_OnPhCodeInfo(value); } }
		public virtual event _IServiceObjectEvents_OnConveyorImageAvailableEventHandler OnConveyorImageAvailable { add { Events.add_OnConveyorImageAvailable(value); } remove { Events.remove_OnConveyorImageAvailable(value); } }
		public virtual event _IServiceObjectEvents_OnSymbolImageAvailableEventHandler OnSymbolImageAvailable { add { Events.add_OnSymbolImageAvailable(value); } remove { Events.remove_OnSymbolImageAvailable(value); } }
		public virtual event _IServiceObjectEvents_OnStatusInformationEventHandler OnStatusInformation { add { Events.add_OnStatusInformation(value); } remove { Events.remove_OnStatusInformation(value); } }
		public virtual event _IServiceObjectEvents_OnImageBufferAcquiredEventHandler OnImageBufferAcquired { add { Events.add_OnImageBufferAcquired(value); } remove { Events.remove_OnImageBufferAcquired(value); } }
		public virtual event _IServiceObjectEvents_OnSpeedInformationEventHandler OnSpeedInformation { add { Events.add_OnSpeedInformation(value); } remove { Events.remove_OnSpeedInformation(value); } }
		public virtual event _IServiceObjectEvents_OnStatisticsDataUpdateEventHandler OnStatisticsDataUpdate { add { Events.add_OnStatisticsDataUpdate(value); } remove { Events.remove_OnStatisticsDataUpdate(value); } }
		public virtual event _IServiceObjectEvents_OnStatisticsStatusChangeEventHandler OnStatisticsStatusChange { add { Events.add_OnStatisticsStatusChange(value); } remove { Events.remove_OnStatisticsStatusChange(value); } }
		public virtual event _IServiceObjectEvents_OnElapsedTimeInformationEventHandler OnElapsedTimeInformation { add { Events.add_OnElapsedTimeInformation(value); } remove { Events.remove_OnElapsedTimeInformation(value); } }
		public virtual event _IServiceObjectEvents_DoCameraRestoreEventHandler DoCameraRestore { add { Events.add_DoCameraRestore(value); } remove { Events.remove_DoCameraRestore(value); } }

		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
		{
			throw new COMException("EnumConnectionPoints is not offered", E_NOTIMPL);
		}

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			if (riid != typeof(_IServiceObjectEvents).GUID)
				throw new COMException("No connection point for " + riid, CONNECT_E_NOCONNECTION);
			ppCP = m_Point;
		}

		/// <summary>The service's one connection point, for _IServiceObjectEvents sinks.</summary>
		private sealed class EventPoint : IConnectionPoint
		{
			private readonly ServiceObjectClass m_Owner;
			private readonly List<KeyValuePair<int, _IServiceObjectEvents>> m_Sinks = new List<KeyValuePair<int, _IServiceObjectEvents>>();
			private int m_LastCookie;

			public EventPoint(ServiceObjectClass owner)
			{
				m_Owner = owner;
			}

			public void GetConnectionInterface(out Guid pIID)
			{
				pIID = typeof(_IServiceObjectEvents).GUID;
			}

			public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
			{
				ppCPC = m_Owner;
			}

			public void Advise(object pUnkSink, out int pdwCookie)
			{
				_IServiceObjectEvents sink = pUnkSink as _IServiceObjectEvents;
				if (sink == null)
					throw new COMException("The sink is not an _IServiceObjectEvents", CONNECT_E_CANNOTCONNECT);
				lock (m_Sinks)
				{
					pdwCookie = ++m_LastCookie;
					m_Sinks.Add(new KeyValuePair<int, _IServiceObjectEvents>(pdwCookie, sink));
				}
			}

			public void Unadvise(int dwCookie)
			{
				lock (m_Sinks)
					if (m_Sinks.RemoveAll(s => s.Key == dwCookie) == 0)
						throw new COMException("No connection " + dwCookie, CONNECT_E_NOCONNECTION);
			}

			public void EnumConnections(out IEnumConnections ppEnum)
			{
				throw new COMException("EnumConnections is not offered", E_NOTIMPL);
			}

			public _IServiceObjectEvents[] Sinks()
			{
				lock (m_Sinks)
					return m_Sinks.Select(s => s.Value).ToArray();
			}
		}

		/// <summary>Queues a call to every advised sink; the sinks are those advised when it runs.</summary>
		private void Raise(Action<_IServiceObjectEvents> call)
		{
			m_Queue.Add(() =>
			{
				foreach (_IServiceObjectEvents sink in m_Point.Sinks())
					try
					{
						call(sink);
					}
					catch (Exception e)
					{
						Log("DecoderService", "an event handler failed: " + e);
					}
			});
		}

		private void Dispatch()
		{
			foreach (Action a in m_Queue.GetConsumingEnumerable())
				a();
		}

		#endregion

		#region What the service does over time

		private void Run()
		{
			while (true)
			{
				Thread.Sleep(50);
				lock (m_Lock)
					Tick(DateTime.UtcNow);
			}
		}

		private void Tick(DateTime now)
		{
			while (m_NextTimed < m_Sc.Timeline.Count && m_Created.AddSeconds(m_Sc.Timeline[m_NextTimed].At) <= now)
			{
				TimedLine t = m_Sc.Timeline[m_NextTimed++];
				try
				{
					int replaced = m_Sc.Apply(t.Line, t.LineNo, true);
					if (t.Line.TrimStart().StartsWith("message"))
						History(m_Sc.Messages[m_Sc.Messages.Count - 1]);
					else if (replaced >= 0)
					{
						History(string.Format("Camera of slave {0} replaced", replaced));
						long slave = replaced;
						Raise(e => e.DoCameraRestore(slave));
					}
					else if (replaced == -2)
						Restart("Decoding service restarted");
				}
				catch (FormatException e)
				{
					Log("DecoderService", e.Message);
				}
			}

			switch (m_Status)
			{
				case Starting:
					if (now < m_StateEnd)
						break;
					m_Status = Processing;
					m_StateEnd = now.AddSeconds(m_Sc.AcquireTime);
					m_ProcessStart = m_NextPackage = now;
					break;
				case Processing:
					if (m_Mode == 2 && now >= m_StateEnd)
					{
						m_Acquired = true;
						m_Status = Idle;
						History("Frame acquired");
						Raise(e => e.OnImageBufferAcquired());
					}
					else if (m_Mode == 1 && now >= m_NextPackage)
					{
						m_NextPackage = m_NextPackage.AddSeconds(Math.Max(0.05, m_Sc.Interval));
						PlayPackage();
					}
					break;
				case Stopping:
					if (now >= m_StateEnd)
						m_Status = Idle;
					break;
				case Disconnected:
					if (m_Restarting && now >= m_StateEnd)
					{
						m_Restarting = false;
						m_Status = Idle;
						if (s_ReadyMutex == null)
							s_ReadyMutex = new Mutex(true, "DecoderReadyMutex");
						History("Decoding service ready");
					}
					break;
			}

			if (now < m_NextSecond)
				return;
			m_NextSecond = m_NextSecond.AddSeconds(1);
			if (now > m_NextSecond)
				m_NextSecond = now.AddSeconds(1);
			if (m_Status == Disconnected)
				return;
			RollStatisticsIntervals(now);
			bool processing = m_Status == Processing && m_Mode == 1;
			if (processing)
			{
				long elapsed = (long)(now - m_ProcessStart).TotalSeconds;
				Raise(e => e.OnElapsedTimeInformation(elapsed));
				int scanRate = m_Sc.ScanRate, speed = m_Sc.Speed;
				for (int s = 0; s < m_Sc.Slaves.Count; s++)
					if (Has(s, DecoderEventConstants.ConveyorImageEvt))
					{
						int slave = s;
						Raise(e => e.OnSpeedInformation(slave, scanRate, speed));
					}
			}
			if (AnyHas(DecoderEventConstants.StatusInformationEvt))
			{
				int[] status = new int[3 + 7 * m_Sc.Slaves.Count];
				status[0] = processing ? m_Sc.Speed : 0;
				status[1] = processing ? 1 : 0;
				status[2] = m_PkgNum;
				for (int s = 0; s < m_Sc.Slaves.Count; s++)
					Array.Copy(m_Sc.Slaves[s].Status, 0, status, 3 + 7 * s, 7);
				string messages = string.Join("\r\n", m_History);
				Raise(e => e.OnStatusInformation(status, messages));
			}
			if (AnyHas(DecoderEventConstants.StatiticsDataEvt))
			{
				m_StatUpdates++;
				uint[,] counts = (uint[,])m_Counts.Clone();
				float[,] gauges = (float[,])m_Gauges.Clone();
				Raise(e => e.OnStatisticsDataUpdate(counts, gauges));
			}
		}

		private void PlayPackage()
		{
			if (m_Sc.Packages.Count == 0)
				return;
			Package p = m_Sc.Packages[m_PkgIndex++ % m_Sc.Packages.Count];
			int pkg = ++m_PkgNum, speed = m_Sc.Speed, total = 0;
			foreach (Code c in p.Codes)
				total |= c.Mask;

			if (AnyHas(DecoderEventConstants.PhPackageInfoEvt))
				Raise(e => e.OnPhPackageInfo(pkg, pkg, p.Codes.Count, p.Height, speed, p.Orientation, total,
					p.XLeft, p.XRight, p.YStart, p.YStop, p.OutStatus, p.Delay, p.Volume));
			if (AnyHas(DecoderEventConstants.PhCodeInfoEvt))
				foreach (Code c in p.Codes)
					Raise(e => e.OnPhCodeInfo(pkg, c.Mask, c.Text.Length, c.Text, c.Aim, "", c.X, c.Y, c.Height,
						c.X - 20, c.Y - 10, c.X + 20, c.Y - 10, c.X + 20, c.Y + 10, c.X - 20, c.Y + 10, c.Symbology, 0, 0));

			for (int s = 0; s < m_Sc.Slaves.Count; s++)
			{
				int slave = s;
				Slave sl = m_Sc.Slaves[s];
				List<Code> read = p.Codes.Where(c => ((c.Mask >> slave) & 1) != 0).ToList();
				if (Has(s, DecoderEventConstants.EnginePackageInfoEvt))
					Raise(e => e.OnEnginePackageInfo(slave, pkg, pkg, 0, read.Count, p.Height, speed, p.Orientation,
						p.XLeft, p.XRight, p.YStart, p.YStop));
				if (Has(s, DecoderEventConstants.EngineCodeInfoEvt))
					foreach (Code c in read)
						Raise(e => e.OnEngineCodeInfo(slave, pkg, c.Text.Length, c.Text, c.Aim, "", c.X, c.Y, c.Height,
							c.X - 20, c.Y - 10, c.X + 20, c.Y - 10, c.X + 20, c.Y + 10, c.X - 20, c.Y + 10, c.Symbology, 0, 0));
				if (Has(s, DecoderEventConstants.ConveyorImageEvt) && sl.Conveyor != null)
				{
					List<int> pos = new List<int> { sl.Conveyor.Width, sl.Conveyor.Height, sl.TriggerMin, sl.TriggerMax,
						sl.ScanRising, sl.ScanFalling, sl.EdgeRising, sl.EdgeFalling };
					foreach (Code c in read)
					{
						pos.Add(c.X);
						pos.Add(c.Y);
					}
					pos.Add(-1);
					int[] positions = pos.ToArray();
					byte[] pixels = (byte[])sl.Conveyor.Pixels.Clone();
					Raise(e => e.OnConveyorImageAvailable(slave, positions, pixels));
				}
				if (Has(s, DecoderEventConstants.SymbolImageEvt))
					foreach (Code c in read)
					{
						Picture pic = c.Symbol ?? sl.Symbol;
						if (pic != null)
						{
							byte[] pixels = (byte[])pic.Pixels.Clone();
							Raise(e => e.OnSymbolImageAvailable(slave, pic.Width, pic.Height, pixels));
						}
					}
			}
			CountPackage(p);
		}

		private void Restart(string why)
		{
			lock (m_Lock)
			{
				m_Status = Disconnected;
				m_Mode = 0;
				m_Restarting = true;
				m_StateEnd = DateTime.UtcNow.AddSeconds(m_Sc.RestartTime);
				History(why);
				Raise(e => e.OnProgramExit(1));
			}
		}

		#endregion

		#region Statistics

		private void ResetStatisticsData()
		{
			int n = m_Sc.Counters.Count, g = m_Sc.Gauges.Count;
			m_Counts = new uint[5, n];
			m_Gauges = new float[7, g];
			m_GaugeSpans = new float[g][];
			m_GaugeSeen = new bool[g];
			for (int i = 0; i < g; i++)
			{
				float r = m_Sc.Gauges[i].Reset;
				for (int k = 0; k < 7; k++)
					m_Gauges[k, i] = r;
				m_GaugeSpans[i] = new[] { r, r, r, r };
			}
			m_ShortBegin = m_LongBegin = DateTime.Now;
			m_LastIntervals = new[] { "", "", "", "" };
		}

		private void CountPackage(Package p)
		{
			if (m_Sc.StatisticsStatus != "Enabled")
				return;
			int total = 0;
			foreach (Code c in p.Codes)
				total |= c.Mask;
			for (int i = 0; i < m_Sc.Counters.Count; i++)
			{
				string src = m_Sc.Counters[i].Source;
				int bit;
				uint add =
					src == "packages" ? 1u :
					src == "read" ? (p.Codes.Count > 0 ? 1u : 0u) :
					src == "noread" ? (p.Codes.Count == 0 ? 1u : 0u) :
					src == "multiread" ? (p.Codes.Count > 1 ? 1u : 0u) :
					src == "notsingulated" ? (p.Volume == "???" ? 1u : 0u) :
					src == "codes" ? (uint)p.Codes.Count :
					src.StartsWith("reads") && int.TryParse(src.Substring(5), out bit) ? (uint)((total >> bit) & 1) : 0u;
				m_Counts[0, i] += add;
			}
			for (int i = 0; i < m_Sc.Gauges.Count; i++)
			{
				string src = m_Sc.Gauges[i].Source;
				float v = src == "speed" ? m_Sc.Speed / 1000f : src == "height" ? p.Height : src == "codes" ? p.Codes.Count : float.NaN;
				if (float.IsNaN(v))
					continue;
				float[] span = m_GaugeSpans[i];
				if (!m_GaugeSeen[i])
				{
					m_GaugeSeen[i] = true;
					m_Gauges[1, i] = m_Gauges[2, i] = v;
					span[0] = span[1] = span[2] = span[3] = v;
				}
				m_Gauges[0, i] = v;
				m_Gauges[1, i] = Math.Min(m_Gauges[1, i], v);
				m_Gauges[2, i] = Math.Max(m_Gauges[2, i], v);
				span[0] = Math.Min(span[0], v);
				span[1] = Math.Max(span[1], v);
				span[2] = Math.Min(span[2], v);
				span[3] = Math.Max(span[3], v);
			}
		}

		/// <summary>At the end of a short or long interval its counts and ranges become the "last" ones.</summary>
		private void RollStatisticsIntervals(DateTime utcNow)
		{
			if (m_Sc.StatisticsStatus != "Enabled")
				return;
			DateTime now = utcNow.ToLocalTime();
			bool changed = false;
			if (now >= m_ShortBegin.AddSeconds(m_Sc.ShortInterval))
			{
				for (int i = 0; i < m_Sc.Counters.Count; i++)
				{
					m_Counts[2, i] = m_Counts[0, i] - m_Counts[1, i];
					m_Counts[1, i] = m_Counts[0, i];
				}
				for (int i = 0; i < m_Sc.Gauges.Count; i++)
				{
					m_Gauges[3, i] = m_GaugeSpans[i][0];
					m_Gauges[4, i] = m_GaugeSpans[i][1];
					m_GaugeSpans[i][0] = m_GaugeSpans[i][1] = m_Gauges[0, i];
				}
				m_LastIntervals[0] = m_ShortBegin.ToString("HH:mm:ss");
				m_LastIntervals[1] = now.ToString("HH:mm:ss");
				m_ShortBegin = now;
				changed = true;
				if (m_Sc.StatisticsLog != null)
					lock (m_Sc)
						File.AppendAllText(m_Sc.StatisticsLog, string.Format("{0:yyyy-MM-dd HH:mm:ss}{1}{2}", now,
							string.Concat(Enumerable.Range(0, m_Sc.Counters.Count).Select(i => string.Format(" {0}={1}", m_Sc.Counters[i].Name, m_Counts[2, i]))),
							Environment.NewLine));
			}
			if (now >= m_LongBegin.AddSeconds(m_Sc.LongInterval))
			{
				for (int i = 0; i < m_Sc.Counters.Count; i++)
				{
					m_Counts[4, i] = m_Counts[0, i] - m_Counts[3, i];
					m_Counts[3, i] = m_Counts[0, i];
				}
				for (int i = 0; i < m_Sc.Gauges.Count; i++)
				{
					m_Gauges[5, i] = m_GaugeSpans[i][2];
					m_Gauges[6, i] = m_GaugeSpans[i][3];
					m_GaugeSpans[i][2] = m_GaugeSpans[i][3] = m_Gauges[0, i];
				}
				m_LastIntervals[2] = m_LongBegin.ToString("HH:mm:ss");
				m_LastIntervals[3] = now.ToString("HH:mm:ss");
				m_LongBegin = now;
				changed = true;
			}
			if (changed)
			{
				string sb, se, lb, le;
				StatisticsTimes(out sb, out se, out lb, out le);
				string status = m_Sc.StatisticsStatus;
				Raise(e => e.OnStatisticsStatusChange(status, sb, se, lb, le));
			}
		}

		/// <summary>Begin and end of the last short and long intervals, as HH:mm:ss ("" before the first ends).</summary>
		private void StatisticsTimes(out string shortBegin, out string shortEnd, out string longBegin, out string longEnd)
		{
			shortBegin = m_LastIntervals[0];
			shortEnd = m_LastIntervals[1];
			longBegin = m_LastIntervals[2];
			longEnd = m_LastIntervals[3];
		}

		#endregion

		#region Helpers

		private ulong Mask(int slave)
		{
			ulong m;
			return m_Masks.TryGetValue(slave, out m) ? m : 0UL;
		}

		private bool Has(int slave, DecoderEventConstants kind)
		{
			return ((Mask(slave) >> (int)kind) & 1UL) != 0;
		}

		private bool AnyHas(DecoderEventConstants kind)
		{
			return m_Masks.Values.Any(m => ((m >> (int)kind) & 1UL) != 0);
		}

		private Slave SlaveAt(int i)
		{
			if (i < 0 || i >= m_Sc.Slaves.Count)
				throw new COMException("No slave " + i, E_INVALIDARG);
			return m_Sc.Slaves[i];
		}

		private Picture Buffer(int slave)
		{
			Picture p;
			lock (m_Lock)
				p = m_Acquired ? SlaveAt(slave).ImageBuffer : null;
			if (p == null)
				throw new COMException("No image buffer for slave " + slave, E_FAIL);
			return p;
		}

		private static void Size(Picture p, out int width, out int height)
		{
			width = p == null ? 0 : p.Width;
			height = p == null ? 0 : p.Height;
		}

		private int CopyToKey(string source)
		{
			if (!File.Exists(source))
				return 1;
			if (m_Sc.KeyFolder == null || !Directory.Exists(m_Sc.KeyFolder))
				return 4;
			string folder = Path.Combine(m_Sc.KeyFolder, "Backup");
			try
			{
				Directory.CreateDirectory(folder);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return 6;
			}
			try
			{
				File.Copy(source, Path.Combine(folder, Path.GetFileName(source)), true);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return 5;
			}
			return 0;
		}

		private void Empty(string file)
		{
			try
			{
				lock (m_Sc)
					File.WriteAllText(file, "");
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
			}
		}

		private void History(string text)
		{
			m_History.Add(string.Format("{0:HH:mm:ss} {1}", DateTime.Now, text));
			Log("DecoderService", text);
		}

		private void Log(string source, string text)
		{
			try
			{
				lock (m_Sc)
					File.AppendAllText(m_Sc.LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, source, text, Environment.NewLine));
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
			}
		}

		#endregion
	}
}
