/*
 * Wraps the decoder service COM object for the console window and mirrors the service state into
 * the window's buttons and menus through the Status property. The expected order is Instance, then
 * Connect, then RegisterDelegates once the window exists, then the visibility methods as views
 * open and close, and Disconnect on closing. Service events arrive in the Async_ methods, which
 * post them with BeginInvoke so that the matching On... handler runs later on the window's thread.
 * Which optional events the service sends depends on EvtMask and the listening slave, both pushed
 * through UpdateEventsMask. Most wrappers answer a COM failure with a message box and a reset to
 * Disconnected.
 */
using System;
using System.Windows.Forms;
using System.IO;                // Directory, DirectoryInfo, File
using System.Diagnostics;       // Process
using System.Net;	            //  IPAddress
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices;
using UserControls;

namespace SELLANEX
{
	#region DecoderService Class

	/// <summary>
	/// One instance, reached through Instance, holds the state every wrapper shares: the COM object
	/// and its interface, the event mask, the listening slave, and the slave, scanner and VCS
	/// values last read from the service.
	/// </summary>
	public class CoreService : IVLGraphicsObserver,    IVLEnginePackageObserver, IVLPhPackageObserver,
                               IVLStatisticsObserver,  IVLStatusInfoObserver
	{
			#region Windows API definitions

	    /// <summary>
	    /// Raw return codes of WaitForSingleObject, compared one by one in Wait.
	    /// </summary>
	    const int WAIT_0 = 0x00000000;
	    const int WAIT_TIMEOUT = 0x00000102;
	    const int WAIT_ABANDONED = 0x00000080;

	    const int MUTEX_ALL_ACCESS = 0X1F0001;
	    const int SEMAPHORE_MODIFY_STATE = 0x0002;
	    /// <summary>
	    /// Passed as a DWORD, -1 arrives with all bits set, which the wait API treats as no
	    /// timeout.
	    /// </summary>
	    public const int INFINITE = -1;

	    /// <summary>
	    /// Connect opens both names only to test whether either object exists; the semaphore name
	    /// is also the program started when neither does.
	    /// </summary>
	    const string WATCHDOG_SEMAPHORE_NAME = "DecoderWd.exe";
	    const string DECODER_MUTEX_NAME = "DecoderService.exe";
			
	    /// <summary>
	    /// SetLastError keeps the Win32 error code so Marshal.GetLastWin32Error can read it after a
	    /// zero handle comes back.
	    /// </summary>
	    [DllImport( "Kernel32.DLL", EntryPoint="OpenSemaphore", SetLastError=true)]
	    public static extern IntPtr OpenSemaphore(int dwDesiredAccess, bool bInheritHandle, string lpName);

	    [DllImport("kernel32.dll",	EntryPoint="OpenMutex")]
	    static extern IntPtr OpenMutex(uint dwDesiredAccess, bool bInheritHandle, string lpName);

	    [DllImport("kernel32", EntryPoint="WaitForSingleObject", SetLastError=true)]
	    static extern int WaitForSingleObject(IntPtr hEvent, int dwMilliseconds);

	    [DllImport("kernel32", EntryPoint="CloseHandle", SetLastError=true)]
	    static extern IntPtr CloseHandle(IntPtr hEvent);

		/// <summary>
		/// Mirrors the three known wait results plus a catch-all; inside Wait the unqualified case
		/// labels bind to the int constants above, not to these members.
		/// </summary>
		public enum WaitStatus
		{
			WAIT_0,
			WAIT_TIMEOUT,
			WAIT_ABANDONED,
			WAIT_UNKNOWN
		}
		
		/// <summary>
		/// Maps the raw code of a wait on h to WaitStatus; any code other than the three constants,
		/// for example a failed wait, becomes WAIT_UNKNOWN.
		/// </summary>
		static public WaitStatus Wait(IntPtr h, int dwMilliseconds)
		{
			int waitResult = WaitForSingleObject(h, dwMilliseconds);
			
			switch (waitResult)
			{
				case WAIT_0:
					return WaitStatus.WAIT_0;
					
				case WAIT_TIMEOUT:
					return WaitStatus.WAIT_TIMEOUT;
					
				case WAIT_ABANDONED:
					return WaitStatus.WAIT_ABANDONED;

				default:
					return WaitStatus.WAIT_UNKNOWN;
			}
		}
		
		/// <summary>
		/// Closes a non-zero handle and zeroes the caller's variable, so calling it twice on the
		/// same variable closes only once.
		/// </summary>
		static public void CloseHandle(ref IntPtr h)
		{
			if ( h != IntPtr.Zero )
				CloseHandle(h);
				
			h = IntPtr.Zero;
		}

		#endregion

		public void SetViewProperties(int iWidth, int iHeight, int iZoomFactor)
		{
		}

		/// <summary>
		/// Read by GetDllStatus, which casts the service's raw integer straight to this type.
		/// </summary>
		public enum TDllStatus
		{
			Disconnected = 0,
			Processing,
			Idle,
			Starting,
			Stopping
		}

		/// <summary>
		/// The states the console shows; only the Status setter turns them into control states, and
		/// InitialValue has no case there, so setting it changes the field alone.
		/// </summary>
		public enum TServiceStatus
		{
			Disconnected = 0,
			Processing,
			Idle,
			Starting,
			Stopping,
			AcquiringWaitingForImage,
			InitialValue
		}

		/// <summary>
		/// Static, and its default is 0, which is Disconnected: setting Disconnected before any
		/// other state counts as no change and leaves the controls as the designer left them.
		/// </summary>
		static TServiceStatus sts;

		/// <summary>
		/// The setter does nothing when the value is unchanged or the window is not set; otherwise
		/// each case writes its whole group of status text, timer, buttons and menu items, so no
		/// control keeps a value from the previous state.
		/// </summary>
		public TServiceStatus Status
		{
			get { return sts; }
			set
			{
				if (sts != value)
				{
					sts = value;

					if (m_GUI != null)
						switch (sts)
						{
							case TServiceStatus.Disconnected:
								m_GUI.StatusMessage = "Disconnected";
								m_GUI.timerElapsed.Enabled = false;
								m_GUI.btnStart.Pushed = false;
								m_GUI.btnStop.Pushed = false;
								m_GUI.btnStart.Enabled = false;
								m_GUI.btnStop.Enabled = false;
								m_GUI.menuWindowsSlImageView.Enabled = false;
								m_GUI.menuAcquireFrame.Enabled = false;
								m_GUI.menuStartProcessing.Checked = false;
								m_GUI.menuStartProcessing.Enabled = false;
								m_GUI.menuStopProcessing.Checked = false;
								m_GUI.menuStopProcessing.Enabled = false;
								m_GUI.menuSystemBackup.Enabled = false;
								m_GUI.menuSystemRestore.Enabled = false;
								m_GUI.menuRunGeniusOnNode.Enabled = false;
								m_GUI.btnSettings.Enabled = m_GUI.menuCustomize.Enabled = false;
								m_GUI.menuCameraRestore.Enabled = false;
								break;

							case TServiceStatus.Processing:
								m_GUI.StatusMessage = "Processing";
								m_GUI.timerElapsed.Enabled = true;
								m_GUI.btnStart.Pushed = true;
								m_GUI.btnStop.Pushed = false;
								m_GUI.btnStart.Enabled = true;
								m_GUI.btnStop.Enabled = true;
								m_GUI.menuWindowsSlImageView.Enabled = false;
								m_GUI.menuAcquireFrame.Enabled = false;
								m_GUI.menuStartProcessing.Checked = true;
								m_GUI.menuStartProcessing.Enabled = false;
								m_GUI.menuStopProcessing.Checked = false;
								m_GUI.menuStopProcessing.Enabled = true;
								m_GUI.menuSystemBackup.Enabled = false;
								m_GUI.menuSystemRestore.Enabled = false;
								m_GUI.menuRunGeniusOnNode.Enabled = true;
								m_GUI.btnSettings.Enabled = m_GUI.menuCustomize.Enabled = false;
								m_GUI.menuCameraRestore.Enabled = false;
								break;

							case TServiceStatus.Idle:
								m_GUI.StatusMessage = "Stopped";
								m_GUI.timerElapsed.Enabled = false;
								m_GUI.btnStart.Pushed = false;
								m_GUI.btnStop.Pushed = true;
								m_GUI.btnStart.Enabled = true;
								m_GUI.btnStop.Enabled = true;
								m_GUI.menuWindowsSlImageView.Enabled = true;
								m_GUI.menuAcquireFrame.Enabled = true;
								m_GUI.menuStartProcessing.Checked = false;
								m_GUI.menuStartProcessing.Enabled = true;
								m_GUI.menuStopProcessing.Checked = true;
								m_GUI.menuStopProcessing.Enabled = false;
								m_GUI.menuSystemBackup.Enabled = true;
								// Restore is enabled only when the service reports a backup. This
								// makes a COM call, and if that call fails the status is reset to
								// Disconnected from inside this setter, whose controls then stay.
								m_GUI.menuSystemRestore.Enabled = GetIsBackupAvailable();
								// The field is read again rather than value, because
								// GetIsBackupAvailable can run the setter recursively and that
								// nested reset to Disconnected must not be overwritten by the Idle
								// settings below.
								if (sts != TServiceStatus.Idle)
									break;
								m_GUI.menuRunGeniusOnNode.Enabled = true;
								m_GUI.btnSettings.Enabled = m_GUI.menuCustomize.Enabled = true;
								m_GUI.menuCameraRestore.Enabled = true;
								break;

							case TServiceStatus.Starting:
								m_GUI.StatusMessage = "Starting";
								m_GUI.timerElapsed.Enabled = true;
								m_GUI.btnStart.Pushed = false;
								m_GUI.btnStop.Pushed = false;
								m_GUI.btnStart.Enabled = false;
								m_GUI.btnStop.Enabled = false;
								m_GUI.menuWindowsSlImageView.Enabled = false;
								m_GUI.menuAcquireFrame.Enabled = false;
								m_GUI.menuStartProcessing.Checked = false;
								m_GUI.menuStartProcessing.Enabled = false;
								m_GUI.menuStopProcessing.Checked = false;
								m_GUI.menuStopProcessing.Enabled = false;
								m_GUI.menuSystemBackup.Enabled = false;
								m_GUI.menuSystemRestore.Enabled = false;
								m_GUI.menuRunGeniusOnNode.Enabled = true;
								m_GUI.btnSettings.Enabled = m_GUI.menuCustomize.Enabled = false;
								m_GUI.menuCameraRestore.Enabled = false;
								break;

							case TServiceStatus.Stopping:
								m_GUI.StatusMessage = "Stopping";
								m_GUI.timerElapsed.Enabled = false;
								m_GUI.btnStart.Pushed = false;
								m_GUI.btnStop.Pushed = false;
								m_GUI.btnStart.Enabled = false;
								m_GUI.btnStop.Enabled = false;
								m_GUI.menuWindowsSlImageView.Enabled = false;
								m_GUI.menuAcquireFrame.Enabled = false;
								m_GUI.menuStartProcessing.Checked = false;
								m_GUI.menuStartProcessing.Enabled = false;
								m_GUI.menuStopProcessing.Checked = false;
								m_GUI.menuStopProcessing.Enabled = false;
								m_GUI.menuSystemBackup.Enabled = false;
								m_GUI.menuSystemRestore.Enabled = false;
								m_GUI.menuRunGeniusOnNode.Enabled = true;
								m_GUI.btnSettings.Enabled = m_GUI.menuCustomize.Enabled = false;
								m_GUI.menuCameraRestore.Enabled = false;
								break;

							case TServiceStatus.AcquiringWaitingForImage:
								m_GUI.StatusMessage = "Acquiring image";
								m_GUI.timerElapsed.Enabled = true;
								m_GUI.btnStart.Enabled = true;
								m_GUI.btnStop.Enabled = true;
								m_GUI.menuWindowsSlImageView.Enabled = false;
								m_GUI.menuAcquireFrame.Enabled = false;
								m_GUI.menuStartProcessing.Checked = true;
								m_GUI.menuStartProcessing.Enabled = false;
								m_GUI.menuStopProcessing.Checked = false;
								m_GUI.menuStopProcessing.Enabled = true;
								m_GUI.menuSystemBackup.Enabled = false;
								m_GUI.menuSystemRestore.Enabled = false;
								m_GUI.menuRunGeniusOnNode.Enabled = false;
								m_GUI.btnSettings.Enabled = m_GUI.menuCustomize.Enabled = false;
								m_GUI.menuCameraRestore.Enabled = false;
								break;
						}
				}
			}
		}

		/// <summary>
		/// Created by the first Instance call and kept for the process's lifetime.
		/// </summary>
		static CoreService inst = null;

		SELLANEXMain m_GUI;
		public string VersionInfo;

		/// <summary>
		/// Kept as the concrete class because only it exposes the events subscribed in
		/// RegisterDelegates; every method call goes through IDecoderService.
		/// </summary>
		DecoderServiceLib.ServiceObjectClass m_DecoderService;
		public DecoderServiceLib.IServiceObject IDecoderService;

		/// <summary>
		/// Cached by GetAvailableSlaves and GetAvailableScanners; GetSlavesInformation loops over
		/// them and the package handlers size their output on them.
		/// </summary>
		public int iManagedSlaves = 0;
		public int iManagedScanners = 0;
		/// <summary>
		/// Cached by GetVCSEnabled; when true it adds one digit to the readings mask printed by
		/// OnPhCodeInfo.
		/// </summary>
		public bool bIsVCSEnabled = false;
		/// <summary>
		/// Set by Disconnect and never cleared here, so from then on UpdateEventsMask sends 0
		/// whatever EvtMask holds.
		/// </summary>
		bool m_bIsDisconnecting = false;

		/// <summary>
		/// EvtMask starts at 0, so the service is asked for no optional event class until a
		/// visibility method sets bits.
		/// </summary>
		private CoreService(SELLANEXMain theApp)
		{
			m_GUI     = theApp;
			EvtMask   = 0;
		}

		#region Singleton code
		// Implementation of this class as a singleton:
		public static CoreService Instance( SELLANEXMain theApp )
		{
			// Later calls return the same object and ignore theApp.
			if ( inst == null )
			{   // First time: instantiate the single object of this class
				inst = new CoreService(theApp);
			}
			return inst;
		}
		#endregion

		/// <summary>
		/// Bit groups set by the visibility methods: 0x03 active slave decodes, 0x0C package
		/// results, 0x10 conveyor, 0x20 symbol, 0x40 status information, 0x80 statistics.
		/// </summary>
		private ulong EvtMask;

		/// <summary>
		/// Returns true only after the COM object is created, the enabled flag reads non-zero and
		/// the version is read; on the way it reports progress through spl.Message and may start
		/// the watchdog program.
		/// </summary>
		public bool Connect(GenericSplash spl)
		{
			int iDecoderRunning;
			int isEnabled;

			// obsolete check
			// check watchdog on old nodes
			IntPtr hWDSemaphore;
			IntPtr hDSMutex;

			// A zero result from both opens means neither named object exists, which is the only
			// case that starts the watchdog.
			hWDSemaphore = OpenSemaphore(SEMAPHORE_MODIFY_STATE, false, WATCHDOG_SEMAPHORE_NAME);
			hDSMutex     = OpenMutex(MUTEX_ALL_ACCESS, false, DECODER_MUTEX_NAME);
			
			if ( hWDSemaphore == IntPtr.Zero &&
				 hDSMutex     == IntPtr.Zero )
			{
				spl.Message = "Watchdog process not running";

				string sWorkingDir = Path.GetDirectoryName(Application.ExecutablePath);
				spl.Message = "Launching Watchdog process...";
				// The program is started by bare name, and the two-second pause runs before the
				// COM object is created below.
				Process.Start(WATCHDOG_SEMAPHORE_NAME);
				System.Threading.Thread.Sleep(2000);
				spl.Message = "Watchdog process launched";
			}
			
			// These calls pass the handles by value, so they bind to the kernel32 import rather
			// than the ref wrapper; a zero handle from a failed open is passed through unchanged.
			CloseHandle(hWDSemaphore);
			CloseHandle(hDSMutex);


			try
			{
				spl.Message = "Connecting interoperability objects with decoder service...";
				// Creating the class connects to the service; the cast gives the interface that
				// every wrapper later calls.
				m_DecoderService = new DecoderServiceLib.ServiceObjectClass();
				IDecoderService = (DecoderServiceLib.IServiceObject)m_DecoderService;
				spl.Message = "Interoperability objects connected";
			}
			catch(COMException ss)
			{
				// Add an additional risilience against a possible race condition that has been detected anyway.
				String sMessage;

				// Only this one error code earns a single retry after one second; any other code,
				// or a second failure, shows the message and returns false with VersionInfo
				// holding the failure text, and Status is left unchanged.
				if (ss.ErrorCode == -2147417851)
				{
					System.Threading.Thread.Sleep(1000);
					try
					{
						m_DecoderService = new DecoderServiceLib.ServiceObjectClass();
						IDecoderService = (DecoderServiceLib.IServiceObject)m_DecoderService;
					}
					catch(COMException sss)
					{
						sMessage = sss.Message;
						sMessage += "\n\rOperations will be disabled";
						MessageBox.Show(sMessage);
						VersionInfo = "Unable to connect with the decoder service";
						return false;
					}
				}
				else
				{
					MessageBox.Show(ss.Message);
					VersionInfo = "Unable to connect with the decoder service";
					return false;
				}
			}

			try
			{
				// A zero flag means this station may not drive the console, so Connect stops with
				// false before reading the version and without changing Status.
				IDecoderService.GetIsEnabled(out isEnabled);
				if (isEnabled == 0)
				{
					string msg = "\n\rGUI meant to be exectued on MASTER stations ONLY";
					System.Windows.Forms.MessageBox.Show(null, msg, ".:: Error ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return false;
				}
			}
			catch(COMException ss)
			{
				// Only this code earns the three-second pause and single retry; any other COM
				// error returns false through Disconnected with no message box.
				if (ss.ErrorCode == -2147023170)
				{
					// Remote procedure call failed
					// Sleep an additional time and retry once
					System.Threading.Thread.Sleep(3000);
					try
					{
						IDecoderService.GetIsEnabled(out iDecoderRunning);
						if (iDecoderRunning == 0)
						{
							string msg = "\n\rGUI meant to be exectued on MASTER stations ONLY";
							System.Windows.Forms.MessageBox.Show(null, msg, ".:: Error ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							return false;
						}
					}
					catch(COMException sss)
					{
						string sMessage = sss.Message;
						sMessage += "\n\rError communicating with the master";
						MessageBox.Show(sMessage);
						Status = TServiceStatus.Disconnected;
						return false;
					}
				}
				else
				{
					Status = TServiceStatus.Disconnected;
					return false;
				}
			}

			try
			{
				// VersionInfo is a public field, so callers read the version or the failure text
				// from it after Connect returns.
				VersionInfo = IDecoderService.GetVersion();
			}
			catch(COMException ss)
			{
				VersionInfo = "???";
				string sMessage = ss.Message;
				sMessage += "\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
				return false;
			}
			
			// Entering Idle enables the controls and asks the service whether a backup exists; if
			// that query fails, the status falls back to Disconnected, yet Connect still returns
			// true.
			Status = TServiceStatus.Idle;
			return true;
		}

		/// <summary>
		/// Called once the console is built: each On... handler gets its delegate, and each Async_
		/// method is subscribed to the matching event of the service.
		/// </summary>
		public void RegisterDelegates()
		{
			// All delegates are built before any event is subscribed, so an event raised right
			// after subscribing already finds the delegate its Async_ method forwards to.
			m_OnProgramExitDelegate				= new OnProgramExitDelegate(OnProgramExit);
			m_OnEnginePackageInfoDelegate		= new OnEnginePackageInfoDelegate(OnEnginePackageInfo);
			m_OnEngineCodeInfoDelegate			= new OnEngineCodeInfoDelegate(OnEngineCodeInfo);
			m_OnPhPackageInfoDelegate			= new OnPhPackageInfoDelegate(OnPhPackageInfo);
			m_OnPhCodeInfoDelegate				= new OnPhCodeInfoDelegate(OnPhCodeInfo);
			m_OnConveyorImageAvailableDelegate	= new OnConveyorImageAvailableDelegate(OnConveyorImageAvailable);
			m_OnSymbolImageAvailableDelegate	= new OnSymbolImageAvailableDelegate(OnSymbolImageAvailable);
			m_OnStatusInformationDelegate		= new OnStatusInformationDelegate(OnStatusInformation);
			m_OnImageBufferAcquiredDelegate		= new OnImageBufferAcquiredDelegate(OnImageBufferAcquired);
			m_OnSpeedInformationDelegate		= new OnSpeedInformationDelegate(OnSpeedInformation);
			m_OnStatisticsDataUpdateDelegate	= new OnStatisticsDataUpdateDelegate(OnStatisticsDataUpdate);
			m_OnStatisticsStatusChangeDelegate	= new OnStatisticsStatusChangeDelegate(OnStatisticsStatusChange);
			m_OnElapsedTimeInformationDelegate	= new OnElapsedTimeInformationDelegate(OnElapsedTimeInformation);
			m_DoCameraRestoreDelegate			= new DoCameraRestoreDelegate(DoCameraRestore);

			// Needs a successful Connect first: only COMException is caught, so a null
			// m_DecoderService would throw to the caller from the first subscription.
			try
			{
				m_DecoderService.OnProgramExit				+= new DecoderServiceLib._IServiceObjectEvents_OnProgramExitEventHandler(Async_OnProgramExit);
				m_DecoderService.OnEnginePackageInfo		+= new DecoderServiceLib._IServiceObjectEvents_OnEnginePackageInfoEventHandler(Async_OnEnginePackageInfo);
				m_DecoderService.OnEngineCodeInfo			+= new DecoderServiceLib._IServiceObjectEvents_OnEngineCodeInfoEventHandler(Async_OnEngineCodeInfo);
				m_DecoderService.OnPhPackageInfo			+= new DecoderServiceLib._IServiceObjectEvents_OnPhPackageInfoEventHandler(Async_OnPhPackageInfo);
				m_DecoderService.OnPhCodeInfo				+= new DecoderServiceLib._IServiceObjectEvents_OnPhCodeInfoEventHandler(Async_OnPhCodeInfo);
				m_DecoderService.OnConveyorImageAvailable	+= new DecoderServiceLib._IServiceObjectEvents_OnConveyorImageAvailableEventHandler(Async_OnConveyorImageAvailable);
				m_DecoderService.OnSymbolImageAvailable		+= new DecoderServiceLib._IServiceObjectEvents_OnSymbolImageAvailableEventHandler(Async_OnSymbolImageAvailable);
				m_DecoderService.OnStatusInformation		+= new DecoderServiceLib._IServiceObjectEvents_OnStatusInformationEventHandler(Async_OnStatusInformation);
				m_DecoderService.OnImageBufferAcquired		+= new DecoderServiceLib._IServiceObjectEvents_OnImageBufferAcquiredEventHandler(Async_OnImageBufferAcquired);
				m_DecoderService.OnSpeedInformation			+= new DecoderServiceLib._IServiceObjectEvents_OnSpeedInformationEventHandler(Async_OnSpeedInformation);
				m_DecoderService.OnStatisticsDataUpdate		+= new DecoderServiceLib._IServiceObjectEvents_OnStatisticsDataUpdateEventHandler(Async_OnStatisticsDataUpdate);
				m_DecoderService.OnStatisticsStatusChange	+= new DecoderServiceLib._IServiceObjectEvents_OnStatisticsStatusChangeEventHandler(Async_OnStatisticsStatusChange);
				m_DecoderService.OnElapsedTimeInformation	+= new DecoderServiceLib._IServiceObjectEvents_OnElapsedTimeInformationEventHandler(Async_OnElapsedTimeInformation);
				m_DecoderService.DoCameraRestore			+= new DecoderServiceLib._IServiceObjectEvents_DoCameraRestoreEventHandler(Async_DoCameraRestore);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to receive the decoder service events";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// Called on closing: the mask pushed while disconnecting is 0, so the service stops every
		/// event; then the handlers are removed and the service object is dropped.
		/// </summary>
		public void Disconnect()
		{
			// The flag and the mask push come first because UpdateEventsMask skips the service
			// call once Status is Disconnected, which is set further down.
			m_bIsDisconnecting = true;
			UpdateEventsMask();

			try
			{
				// Removing with a fresh delegate works because .NET delegates compare equal when
				// they share target and method; a COM failure here is swallowed so teardown still
				// reaches the lines below.
				m_DecoderService.OnProgramExit				-= new DecoderServiceLib._IServiceObjectEvents_OnProgramExitEventHandler(Async_OnProgramExit);
				m_DecoderService.OnEnginePackageInfo		-= new DecoderServiceLib._IServiceObjectEvents_OnEnginePackageInfoEventHandler(Async_OnEnginePackageInfo);
				m_DecoderService.OnEngineCodeInfo			-= new DecoderServiceLib._IServiceObjectEvents_OnEngineCodeInfoEventHandler(Async_OnEngineCodeInfo);
				m_DecoderService.OnPhPackageInfo			-= new DecoderServiceLib._IServiceObjectEvents_OnPhPackageInfoEventHandler(Async_OnPhPackageInfo);
				m_DecoderService.OnPhCodeInfo				-= new DecoderServiceLib._IServiceObjectEvents_OnPhCodeInfoEventHandler(Async_OnPhCodeInfo);
				m_DecoderService.OnConveyorImageAvailable	-= new DecoderServiceLib._IServiceObjectEvents_OnConveyorImageAvailableEventHandler(Async_OnConveyorImageAvailable);
				m_DecoderService.OnSymbolImageAvailable		-= new DecoderServiceLib._IServiceObjectEvents_OnSymbolImageAvailableEventHandler(Async_OnSymbolImageAvailable);
				m_DecoderService.OnStatusInformation		-= new DecoderServiceLib._IServiceObjectEvents_OnStatusInformationEventHandler(Async_OnStatusInformation);
				m_DecoderService.OnImageBufferAcquired		-= new DecoderServiceLib._IServiceObjectEvents_OnImageBufferAcquiredEventHandler(Async_OnImageBufferAcquired);
				m_DecoderService.OnSpeedInformation			-= new DecoderServiceLib._IServiceObjectEvents_OnSpeedInformationEventHandler(Async_OnSpeedInformation);
				m_DecoderService.OnStatisticsDataUpdate		-= new DecoderServiceLib._IServiceObjectEvents_OnStatisticsDataUpdateEventHandler(Async_OnStatisticsDataUpdate);
				m_DecoderService.OnStatisticsStatusChange	-= new DecoderServiceLib._IServiceObjectEvents_OnStatisticsStatusChangeEventHandler(Async_OnStatisticsStatusChange);
				m_DecoderService.OnElapsedTimeInformation	-= new DecoderServiceLib._IServiceObjectEvents_OnElapsedTimeInformationEventHandler(Async_OnElapsedTimeInformation);
				m_DecoderService.DoCameraRestore			-= new DecoderServiceLib._IServiceObjectEvents_DoCameraRestoreEventHandler(Async_DoCameraRestore);
			}
			catch(COMException)
			{}

			// After the references are dropped, any later wrapper call fails with
			// NullReferenceException, which the wrappers do not catch.
			Status = TServiceStatus.Disconnected;
			m_DecoderService = null;
			IDecoderService = null;
		}

		/// <summary>
		/// Mode 2 asks for a single frame and 1 for continuous processing; Start changes Status
		/// only for a single frame.
		/// </summary>
		public void Start(bool SingleFrame)
		{
			try
			{
				// The acquiring state is set before the service call, so OnImageBufferAcquired
				// finds it when the frame event arrives and a COM failure overwrites it with
				// Disconnected.
				if (SingleFrame) Status = TServiceStatus.AcquiringWaitingForImage;
				IDecoderService.SetProcessingMode(SingleFrame ? 2 : 1);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// Sends mode 0; Status is changed here only when the call fails.
		/// </summary>
		public void Stop()
		{
			try
			{
				IDecoderService.SetProcessingMode(0);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		// called by GUI to shutdown decoder service.
		public bool Shutdown()
		{
			// Returns true when the shutdown call returned without a COM error; a failure shows
			// the bare service message and disconnects.
			try
			{
				IDecoderService.SystemShutdown();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
				return false;
			}
			return true;
		}

		/// <summary>
		/// RefCountHandle is forwarded as an out argument, so its incoming value is ignored and
		/// replaced by the service's.
		/// </summary>
		public bool GetStatisticsCounterInfo (
										int iCounterHandle,
										out string CounterName,
										ref int RefCountHandle
									 ) {
			bool		bSuccess = false;
			
			// Assigned before the try so the out parameter is definitely assigned on the catch
			// path, which returns false.
			CounterName	= String.Empty;

			try
			{
				IDecoderService.GetCounterInfo(
										iCounterHandle,
										out CounterName,
										out RefCountHandle
									  );
				// The method returns false only after a COM failure, which also disconnects.
				bSuccess = true;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access statistic counters info";
				MessageBox.Show(sMessage);
				Status       = TServiceStatus.Disconnected;
				return false;
			}

			return bSuccess;
		}

		/// <summary>
		/// Every ref float is forwarded as out, so the caller's values are replaced by the gauge's
		/// limits and thresholds; GaugeName is assigned early for the same reason as in the counter
		/// version.
		/// </summary>
		public bool GetStatisticsGaugeInfo (
									int		iGaugeHandle,
									out string	GaugeName,
									ref float	fMin,
									ref float	fMax,
									ref float	fLowerAlmTh,
									ref float	fUpperAlmTh,
									ref float	fLowerWarnTh,
									ref float	fUpperWarnTh,
									ref float	fResetVal
								  ) {
			bool		bSuccess = false;
			
			GaugeName	= String.Empty;

			try
			{
				IDecoderService.GetGaugeInfo(
									iGaugeHandle,
									out GaugeName,
									out fMin,
									out fMax,
									out fLowerAlmTh,
									out fUpperAlmTh,
									out fLowerWarnTh,
									out fUpperWarnTh,
									out fResetVal
								  );
				bSuccess = true;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access statistic gauge info";
				MessageBox.Show(sMessage);
				Status       = TServiceStatus.Disconnected;
				return false;
			}

			return bSuccess;
		}

		/// <summary>
		/// All outputs are cleared before the call, so a failure returns false with empty strings
		/// and a zero counter.
		/// </summary>
		public bool GetStatisticsStatus (
									out int	iLastUpdateCounter,
									out string	StatusString,
									out string	ShortBeginTimeString,
									out string	ShortEndTimeString,
									out string	LongBeginTimeString,
									out string	outLongEndTimeString
								 ) {
			bool		bSuccess = false;
			
			StatusString =
			ShortBeginTimeString =
			ShortEndTimeString =
			LongBeginTimeString =
			outLongEndTimeString = String.Empty;
			iLastUpdateCounter = 0;

			try
			{
				// The service's return value becomes iLastUpdateCounter, while the five strings
				// come back through out arguments.
				iLastUpdateCounter =
				IDecoderService.GetStatisticsStatus(
										out StatusString,
										out ShortBeginTimeString,
										out ShortEndTimeString,
										out LongBeginTimeString,
										out outLongEndTimeString
									  );
				bSuccess = true;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access statistic status";
				MessageBox.Show(sMessage);
				Status       = TServiceStatus.Disconnected;
				return false;
			}

			return bSuccess;
		}

		/// <summary>
		/// Reads the counter and gauge counts, then queries every handle in turn: with 3 counters
		/// and 2 gauges that is counter handles 0 to 2 and gauge handles 0 to 1. The first COM
		/// failure stops the walk, disconnects and returns false, with the counts still holding
		/// what was read.
		/// </summary>
		public bool GetStatistics(out int iAvlCounters,
								  out int iAvlGauges )
		{
			string	CounterName	;
			int		RefCountHandle;
			float	fMin;
			float	fMax;
			float	fLowerAlmTh;
			float	fUpperAlmTh;
			float	fLowerWarnTh;
			float	fUpperWarnTh;
			float	fResetVal;
			int		iCounterHandle;
			int		iGaugeHandle;

			
			iAvlCounters = iAvlGauges = 0;

			try
			{
				IDecoderService.GetStatisticsSettings(
											out iAvlCounters,
											out iAvlGauges
									  );

				// Handles run from 0 to one below the count, so a count of 0 skips the loop.
				for (iCounterHandle = 0; iCounterHandle < iAvlCounters; iCounterHandle ++)
				{
					IDecoderService.GetCounterInfo(
										iCounterHandle,
										out CounterName,
										out RefCountHandle
									  );
				}

				for (iGaugeHandle = 0; iGaugeHandle < iAvlGauges; iGaugeHandle ++)
				{
					IDecoderService.GetGaugeInfo(
									iGaugeHandle,
									out CounterName,
									out fMin,
									out fMax,
									out fLowerAlmTh,
									out fUpperAlmTh,
									out fLowerWarnTh,
									out fUpperWarnTh,
									out fResetVal
								  );
				}
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access statistic information";
				MessageBox.Show(sMessage);
				Status       = TServiceStatus.Disconnected;
				return false;
			}

			return true;
		}

		/// <summary>
		/// On failure the method returns 0, but iManagedSlaves keeps its previous value because the
		/// assignment never runs.
		/// </summary>
		public int GetAvailableSlaves()
		{
			try
			{
				iManagedSlaves = IDecoderService.GetAvailableSlaves();
				return iManagedSlaves;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access active slaves information";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
				return 0;
			}
		}

		/// <summary>
		/// As with slaves, a failure returns 0 while iManagedScanners keeps its previous value.
		/// </summary>
		public int GetAvailableScanners()
		{
			try
			{
				iManagedScanners = IDecoderService.GetAvailableScanners();
				return iManagedScanners;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access active scanners information";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
				return 0;
			}
		}

		/// <summary>
		/// This method and the reset, restore and backup wrappers below share one pattern: a single
		/// service call, and on COM failure a message box and Disconnected; none of them reports
		/// success to its caller.
		/// </summary>
		public void ResetLog()
		{
			try
			{
				IDecoderService.ResetLog();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to reset the log file";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		public void ResetStatusHistory()
		{
			try
			{
				IDecoderService.ResetStatusHistory();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to reset the status history";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		public void ResetStatistics()
		{
			try
			{
				IDecoderService.ResetStatistics();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to reset statistics";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		public void ResetStatisticsLog()
		{
			try
			{
				IDecoderService.ResetStatisticsLog();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to reset statistics";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		public void SystemRestore()
		{
			try
			{
				IDecoderService.ProgramRestore();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to force program restore";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		public void ProgramReset()
		{
			try
			{
				IDecoderService.ProgramReset();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to force program reset";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		public void BackupConfigurationFileToKey()
		{
			try
			{
				IDecoderService.BackupConfigurationFileToKey();
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to force the configuration file backup";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// The service takes the flag as an integer, 1 for true and 0 for false.
		/// </summary>
		public void ConfigureProgramReset(bool enabled)
		{
			try
			{
				IDecoderService.ConfigureProgramReset(enabled ? 1 : 0);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to force program reset";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// The raw integer is cast without a range check, so a value outside 0 to 4 yields an enum
		/// value with no name; a COM failure returns Disconnected silently and leaves Status
		/// unchanged.
		/// </summary>
		public TDllStatus GetDllStatus()
		{
			int DecoderStatus;

			try
			{
				IDecoderService.GetDecoderDLLStatus(out DecoderStatus);
				return (TDllStatus) DecoderStatus;
			}
			catch(COMException)
			{
				return TDllStatus.Disconnected;
			}
		}

		/// <summary>
		/// Starts from 100 by 100; a COM failure returns false with those sizes and, unlike most
		/// wrappers here, leaves Status unchanged.
		/// </summary>
		public bool GetImageBufferSize(int iSlaveId, out int iW, out int iH)
		{
			int	iTmpWidth  = 100;
			int	iTmpHeight = 100;

			try
			{
				IDecoderService.GetImageBufferSize(iSlaveId, out iTmpWidth, out iTmpHeight);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				iW = iH = 100;
				return false;
			}

			iW = iTmpWidth;
			iH = iTmpHeight;
			// A zero in either dimension counts as no buffer, so a reported 0 by 480 returns false
			// with iW set to 0.
			return (iW != 0) &&
				   (iH != 0);
		}

		// Retrieve and elaborate evaluated image data from the engine.
		public bool GetImageBufferWindow(int x0, int y0, int iW, int iH,
										 int iZoom, out System.Array v)
		{
			try
			{
				v = IDecoderService.GetImageBufferWindow(
										iCurrActiveSlave,
										x0, y0, iW, iH, iZoom
									  );
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
				iW = iH = 0;
				v = new Array[0];
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Like GetImageBufferWindow, this targets the current listening slave and returns false
		/// with an empty array on a COM failure.
		/// </summary>
		public bool GetImageWindowHistogram(int x0, int y0, int iW, int iH, out System.Array v)
		{
			try
			{
				v = IDecoderService.GetImageWindowHistogram(
														iCurrActiveSlave,
														x0, y0, iW, iH);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
				iW = iH = 0;
				v = new Array[0];
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Returns 0 on success and -1 on a COM failure, with both sizes then set to 0.
		/// </summary>
		public int GetConveyorWndDimensions (out int iW, out int iH)
		{
			int iTmpWidth;
			int iTmpHeight;
			try
			{
				iTmpWidth = iTmpHeight = 0;
				IDecoderService.GetConveyorWindowSize(iCurrActiveSlave,
													out iTmpWidth,
													out iTmpHeight
												   );
				iW = iTmpWidth;
				iH = iTmpHeight;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access conveyor image dimensions";
				MessageBox.Show(sMessage);
				iW = iH = 0;
				Status = TServiceStatus.Disconnected;
				return -1;
			}

			return 0;
		}

		public int GetSymbolWndDimensions (out int iW, out int iH)
		{
			int iTmpWidth;
			int iTmpHeight;
			try
			{
				iTmpWidth = iTmpHeight = 0;
				IDecoderService.GetSymbolWindowSize(iCurrActiveSlave,
											  out iTmpWidth,
											  out iTmpHeight
											 );
				iW = iTmpWidth;
				iH = iTmpHeight;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access symbol image dimensions";
				MessageBox.Show(sMessage);
				iW = iH = 0;
				Status = TServiceStatus.Disconnected;
				return -1;
			}

			return 0;
		}

		/// <summary>
		/// The arrays must hold at least iManagedSlaves and iManagedScanners entries, so
		/// GetAvailableSlaves and GetAvailableScanners must run first; each failing index shows its
		/// own message box, gets empty strings and the loop goes on.
		/// </summary>
		public void GetSlavesInformation(string[] SlaveName,
										 string[] SlaveAddr,
										 string[] ScannerName,
										 string[] ScannerAddr,
										 out string ControllerName,
										 out string ControllerAddr)
		{
			int i;

			for(i = 0; i < iManagedSlaves; i++)
			{
				try
				{
					// Slave indexes run from 0 to iManagedSlaves minus one.
					IDecoderService.GetSlaveInfo(i, out SlaveName[i], out SlaveAddr[i]);
				}
				catch(COMException ss)
				{
					string sMessage = ss.Message;
					sMessage += "\n\rUnable to access slaves information\n\rError communicating with the master";
					MessageBox.Show(sMessage);
					SlaveName[i] = "";
					SlaveAddr[i] = "";
					Status = TServiceStatus.Disconnected;
				}
			}

			for(i = 0; i < iManagedScanners; i++)
			{
				try
				{
					IDecoderService.GetScannerInfo(i, out ScannerName[i], out ScannerAddr[i]);
				}
				catch(COMException ss)
				{
					string sMessage = ss.Message;
					sMessage += "\n\rUnable to access scanner information\n\rError communicating with the master";
					MessageBox.Show(sMessage);
					ScannerName[i] = "";
					ScannerAddr[i] = "";
					Status = TServiceStatus.Disconnected;
				}
			}

			try
			{
				// Id -1 asks the same call for the controller instead of a slave.
				IDecoderService.GetSlaveInfo(-1, out ControllerName, out ControllerAddr);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to access controller information\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				ControllerName = "";
				ControllerAddr = "";
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// The failure message reads m_GUI.SlaveName[iSlaveId], so the id must also be a valid
		/// index into that array.
		/// </summary>
		public void GetCameraSerialNumber(int iSlaveId, out string bstrSerialNumber)
		{
			try
			{
				IDecoderService.GetCameraSerialNumber(iSlaveId, out bstrSerialNumber);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += string.Format("\n\rUnable to access {0} camera serial number\n\rError communicating with the master",
											m_GUI.SlaveName[iSlaveId]);
				MessageBox.Show(sMessage);
				bstrSerialNumber = "";
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// Preset to 0 so the caller reads 0 when the call fails.
		/// </summary>
		public void GetCameraUnconfirmedReplacement(out int confirmed)
		{
			confirmed = 0;

			try
			{
				IDecoderService.GetCameraUnconfirmedReplacement(out confirmed);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += string.Format("\n\rUnable to access camera unconfirmed replacement flag.\n\rError communicating with the master");
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		public void GetIsEnabled(out int isEnabled)
		{
			isEnabled = 0;

			try
			{
				IDecoderService.GetIsEnabled(out isEnabled);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += string.Format("\n\rUnable to access GUI gateway state flag.\n\rError communicating with the master");
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// Any non-zero service value counts as enabled; a failure leaves the cached flag false,
		/// which also drops the extra digit in OnPhCodeInfo.
		/// </summary>
		public bool GetVCSEnabled()
		{
			bIsVCSEnabled = false;
			int vcsEnabledNumericValue;
			try
			{
				IDecoderService.GetVCSEnabled(out vcsEnabledNumericValue);
				bIsVCSEnabled = (0 != vcsEnabledNumericValue);
				return bIsVCSEnabled;
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += string.Format("\n\rUnable to access GUI gateway VCS flag.\n\rError communicating with the master");
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
				return bIsVCSEnabled;
			}
		}

		/// <summary>
		/// The source name, text and length are handed unchanged to the service log.
		/// </summary>
		public void LogWrite(string SrcName, string InBuff, int InBuffLen)
		{
			try
			{
				IDecoderService.LogWrite(SrcName, InBuff, InBuffLen);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += string.Format("\n\rUnable to access GUI gateway write log function.\n\rError communicating with the master");
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
		}

		/// <summary>
		/// Returns false with an empty path when the call fails.
		/// </summary>
		public bool GetBackupPath(out string BackupPath)
		{
			try
			{
				IDecoderService.GetBackupPath(out BackupPath);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += "\n\rUnable to get the backup path\n\rError communicating with the master";
				MessageBox.Show(sMessage);
				BackupPath = "";
				Status = TServiceStatus.Disconnected;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Turns the service's error code into text for the caller; an empty string means success,
		/// and ErrCode also returns the raw code.
		/// </summary>
		public string BackupToKey(int Device, string SlaveCameraBackupName, out int ErrCode)
		{
			ErrCode = 0;
			try
			{
				IDecoderService.BackupToKey(Device, SlaveCameraBackupName, out ErrCode);
				
				// Codes 0 to 8 have their own text and anything else gets a generic message; for
				// example, code 4 returns the no-removable-drive text.
				switch(ErrCode)
				{
					case 0: 	return "";

					case 1: 	return "Unable to open master backup file";
						
					case 2: 	return "Slave communication error";

					// Device is used as an index into the window's slave names, so it must be
					// valid there.
					case 3: 	return string.Format("Unable to write backup file on {0}", m_GUI.SlaveName[Device]);

					case 4: 	return string.Format("No removable drive detected");

					case 5:		return string.Format("Error copying files to the removable drive");

					case 6: 	return string.Format("Unable to create the destination directory on the removable drive");

					case 7:		return string.Format("No backup compact flash detected");
		
		
					case 8:		return String.Format("Unable to save backup identity");
								
					default:	return "Unhandled error code from backup procedure";
				}
			}
			catch(COMException ss)
			{
				// A COM failure shows no message box, disconnects and returns fixed text, leaving
				// ErrCode at its preset 0.
				string sMessage = ss.Message;
				Status = TServiceStatus.Disconnected;
				return "Communication with the master error";
			}
		}

		/// <summary>
		/// Also called from the Idle case of the Status setter, so a failure here can disconnect
		/// while that setter is still running.
		/// </summary>
		public bool GetIsBackupAvailable()
		{
			// Preset because the catch path does not assign it, and the return after the try needs
			// a definitely assigned value; a failure therefore reports no backup.
			int BackupAvailable = 0;

			try
			{
				IDecoderService.GetIsBackupAvailable(out BackupAvailable);
			}
			catch(COMException ss)
			{
				string sMessage = ss.Message;
				sMessage += string.Format("\n\rUnable to get backup availability.\n\rError communicating with the master");
				MessageBox.Show(sMessage);
				Status = TServiceStatus.Disconnected;
			}
			return (BackupAvailable != 0);
		}

		/// <summary>
		/// Starts at 0, so until CurrListeningSlaveId is set, masks and image queries target slave
		/// 0.
		/// </summary>
		int iCurrActiveSlave;

        /// <summary>
        /// Switching the listening slave first sends an empty mask for the old slave, then stores
        /// the new id.
        /// </summary>
        public int CurrListeningSlaveId
        {
            get
            {
                return iCurrActiveSlave;
            }
            set
            {
				// iCurrActiveSlave still holds the old id here, so the empty mask goes to the
				// slave being left.
				ulong savedMask = EvtMask;

				EvtMask = 0UL;
				UpdateEventsMask();

				// The mask is restored only locally; the service gets it for the new slave at the
				// next UpdateEventsMask call.
				EvtMask = savedMask;

                iCurrActiveSlave = value;
            }
        }

		/// <summary>
		/// Sends EvtMask for the listening slave, or 0 once Disconnect has begun; COM errors are
		/// ignored, so the caller never learns of a failed push.
		/// </summary>
		public void UpdateEventsMask()
		{
			try
			{
				// Skipped while Disconnected, which also keeps a null interface from being called
				// after a failed or finished connection.
				if (Status != TServiceStatus.Disconnected)
					IDecoderService.SetMessageMask(iCurrActiveSlave, m_bIsDisconnecting ? 0UL : EvtMask);
			}
			catch(COMException)
			{}
		}

		// Results view events
		public void PkgResultsVisibleChanged(bool bNewVisibility)
		{
			// Each visibility method sets or clears its own bits and pushes the mask only when it
			// changed; with a mask of 0x10, showing the results gives 0x1C and hiding them again
			// gives 0x10.
			ulong savedMask = EvtMask;

			// The clearing constant is the complement of 0x0C, so only bits 2 and 3 are removed.
			if (bNewVisibility)
				EvtMask =  EvtMask | 0x0C;
			else
				EvtMask =  EvtMask & 0xFFFFFFFFFFFFFFF3;

			if (savedMask != EvtMask)
				UpdateEventsMask();
		}

		/// <summary>
		/// Bit 0x80, cleared with its complement; an unchanged mask sends nothing to the service.
		/// </summary>
		public void StatisticsVisibleChanged(bool bNewVisibility)
		{
			ulong savedMask = EvtMask;

			if (bNewVisibility)
				EvtMask =  EvtMask | 0x80;
			else
				EvtMask =  EvtMask & 0xFFFFFFFFFFFFFF7F;

			if (savedMask != EvtMask)
				UpdateEventsMask();
		}

		/// <summary>
		/// Bit 0x40, set or cleared the same way.
		/// </summary>
		public void StatusInfoVisibleChanged(bool bNewVisibility)
		{
			ulong savedMask = EvtMask;

			if (bNewVisibility)
				EvtMask =  EvtMask | 0x40;
			else
				EvtMask =  EvtMask & 0xFFFFFFFFFFFFFFBF;

			if (savedMask != EvtMask)
				UpdateEventsMask();
		}

		/// <summary>
		/// The two lowest bits, 0x03, are set and cleared together.
		/// </summary>
		public void ActiveSlaveDecodesVisibleChanged(bool bNewVisibility)
		{
			ulong savedMask = EvtMask;

			if (bNewVisibility)
				EvtMask =  EvtMask | 0x03;
			else
				EvtMask =  EvtMask  & 0xFFFFFFFFFFFFFFFC;

			if (savedMask != EvtMask)
				UpdateEventsMask();
		}

		/// <summary>
		/// Bit 0x10.
		/// </summary>
		public void ActiveSlaveConveyorVisibleChanged(bool bNewVisibility)
		{
			ulong savedMask = EvtMask;

			if (bNewVisibility)
				EvtMask =  EvtMask | 0x10;
			else
				EvtMask =  EvtMask &  0xFFFFFFFFFFFFFFEF;

			if (savedMask != EvtMask)
				UpdateEventsMask();
		}

		/// <summary>
		/// Bit 0x20.
		/// </summary>
		public void ActiveSlaveSymbolVisibleChanged(bool bNewVisibility)
		{
			ulong savedMask = EvtMask;

			if (bNewVisibility)
				EvtMask =  EvtMask | 0x20;
			else
				EvtMask =  EvtMask &  0xFFFFFFFFFFFFFFDF;

			if (savedMask != EvtMask)
				UpdateEventsMask();
		}

		#region VL Graphics CallBacks

		/// <summary>
		/// Each event below has a private delegate type, an Async_ method subscribed to the service
		/// event, and a field holding the delegate built in RegisterDelegates.
		/// </summary>
		delegate void OnEnginePackageInfoDelegate(int Source, int PkgNum,
							  int HostId, int HostIdAdvance, int NumCodes, int Height, int Speed, int Orientation, int XLeft, int XRight,
							  long YStart, long YStop);

		private void Async_OnEnginePackageInfo(int Source, int PkgNum,
											   int HostId, int HostIdAdvance, int NumCodes, int Height, int Speed, int Orientation, int XLeft, int XRight,
											   long YStart, long YStop)
		{
			// BeginInvoke queues the call on the window's thread and returns at once; the array's
			// order must match the delegate's parameters, because a mismatch fails only when the
			// window thread runs it.
			m_GUI.BeginInvoke(m_OnEnginePackageInfoDelegate,
					  new object[] {
									   Source,  PkgNum,
							           HostId,  HostIdAdvance, NumCodes, Height, Speed, Orientation, XLeft, XRight,
									   YStart,		YStop
								   });
		}

		OnEnginePackageInfoDelegate m_OnEnginePackageInfoDelegate;

		delegate void	OnProgramExitDelegate(int DoReboot);

		private void Async_OnProgramExit(int DoReboot)
		{
			m_GUI.BeginInvoke(	m_OnProgramExitDelegate,
								new object[] { DoReboot }
							 );
		}

		OnProgramExitDelegate m_OnProgramExitDelegate;

		delegate void OnEngineCodeInfoDelegate(int Source, int PkgNum, int TextLength, string Text, string AimCodeId, string ExtraData,
					   int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3, int Symbology, int Modifier, int CodeType
					   );

		private void Async_OnEngineCodeInfo(int Source, int PkgNum, int TextLength, string Text, string AimCodeId, string ExtraData,
											int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3,
											int Symbology, int Modifier, int CodeType
										   )
		{
			m_GUI.BeginInvoke( m_OnEngineCodeInfoDelegate,
								new object[] {
												Source,   PkgNum,   TextLength,   Text,	AimCodeId, ExtraData,
												CenterX,  CenterY,  Height,
												x0, y0,  x1, y1,	x2, y2,  x3, y3,
												Symbology, Modifier,  CodeType
											 });
		}

		OnEngineCodeInfoDelegate m_OnEngineCodeInfoDelegate;


		const int VLNODE_MSG_MAX_DATA     = 1024;
		const int VLNODE_FIRST_SCANNER_ID = 24;

		delegate void	OnPhPackageInfoDelegate(int PkgNum, int HostId, int NumCodes, int Height, int Speed, int Orientation,
												int TotalReadingsMask,
												int XLeft, int XRight, long YStart, long YStop,
												int OutStatus, string DelayString, string VolumeString);

		private void Async_OnPhPackageInfo(int PkgNum, int HostId, int NumCodes, int Height, int Speed, int Orientation,
												int TotalReadingsMask,
												int XLeft, int XRight, long YStart, long YStop,
												int OutStatus, string DelayString, string VolumeString)
		{
			m_GUI.BeginInvoke(m_OnPhPackageInfoDelegate,
								new object[] { PkgNum, HostId, NumCodes, Height, Speed, Orientation,
												TotalReadingsMask, XLeft, XRight, YStart, YStop,
												OutStatus, DelayString, VolumeString }
							);
		}

		OnPhPackageInfoDelegate m_OnPhPackageInfoDelegate;

		delegate void	OnPhCodeInfoDelegate(int PkgNum, int ReadingsMask, int TextLength, string Text, string AimCodeId, string ExtraData,
											 int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3,
											 int Symbology, int Modifier, int CodeType);

		private void Async_OnPhCodeInfo(int PkgNum, int ReadingsMask, int TextLength, string Text, string AimCodeId, string ExtraData,
										int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3,
										int Symbology, int Modifier, int CodeType)
		{
			m_GUI.BeginInvoke( m_OnPhCodeInfoDelegate,
								new object[] { PkgNum,   ReadingsMask,   TextLength,   Text,   AimCodeId,  ExtraData,
												CenterX,  CenterY,  Height,
												x0, y0,  x1, y1,	x2, y2,  x3, y3,
												Symbology, Modifier,  CodeType }
							);
		}

		OnPhCodeInfoDelegate m_OnPhCodeInfoDelegate;

		delegate void	OnSymbolImageAvailableDelegate(int iSlaveId, int iWidth, int iHeight, Array ImgData);

		private void Async_OnSymbolImageAvailable(int iSlaveId, int iWidth, int iHeight, Array ImgData)
		{
			m_GUI.BeginInvoke( m_OnSymbolImageAvailableDelegate, new object[] { iSlaveId, iWidth, iHeight, ImgData } );
		}

		OnSymbolImageAvailableDelegate m_OnSymbolImageAvailableDelegate;

		delegate void	OnConveyorImageAvailableDelegate(int iSlaveId, Array ConvPositions, Array pixelData);

		private void Async_OnConveyorImageAvailable(int iSlaveId, Array ConvPositions, Array pixelData)
		{
			m_GUI.BeginInvoke(	m_OnConveyorImageAvailableDelegate,
								new object[] { iSlaveId, ConvPositions, pixelData }
							 );
		}

		OnConveyorImageAvailableDelegate m_OnConveyorImageAvailableDelegate;

		delegate void	OnStatusInformationDelegate(Array StatusArray, string MessageList);

		private void Async_OnStatusInformation(Array StatusArray, string MessageList)
		{
			m_GUI.BeginInvoke( m_OnStatusInformationDelegate,
								new object[] { StatusArray, MessageList }
							 );
		}

		OnStatusInformationDelegate m_OnStatusInformationDelegate;

		delegate void OnImageBufferAcquiredDelegate();

		private void Async_OnImageBufferAcquired()
		{
			// No arguments to pass, so the array-free BeginInvoke overload is used.
			m_GUI.BeginInvoke( m_OnImageBufferAcquiredDelegate );
		}

		OnImageBufferAcquiredDelegate m_OnImageBufferAcquiredDelegate;

		delegate void	OnSpeedInformationDelegate(int SlaveNum, int ScanRate, int Speed);

		private void Async_OnSpeedInformation(int SlaveNum, int ScanRate, int Speed)
		{
			m_GUI.BeginInvoke( m_OnSpeedInformationDelegate, new object[] { SlaveNum, ScanRate, Speed } );
		}

		OnSpeedInformationDelegate m_OnSpeedInformationDelegate;

		delegate void	OnStatisticsStatusChangeDelegate (
										string Status,
										string ShortBeginTime,
										string ShortEndTime,
										string LongBeginTime,
										string LongEndTime
								   	   );

		private void Async_OnStatisticsStatusChange (
										string Status,
										string ShortBeginTime,
										string ShortEndTime,
										string LongBeginTime,
										string LongEndTime
								   	   )
		{
			m_GUI.BeginInvoke(	m_OnStatisticsStatusChangeDelegate,
								new object[] { Status, ShortBeginTime, ShortEndTime, LongBeginTime, LongEndTime }
						     );
		}

		OnStatisticsStatusChangeDelegate m_OnStatisticsStatusChangeDelegate;

		delegate void	OnStatisticsDataUpdateDelegate(Array CountersDataArray, Array GaugesDataArray);

		private void Async_OnStatisticsDataUpdate(Array CountersDataArray, Array GaugesDataArray)
		{
			m_GUI.BeginInvoke(	m_OnStatisticsDataUpdateDelegate,
								new object[] { CountersDataArray , GaugesDataArray }
				   			 );
		}

		OnStatisticsDataUpdateDelegate m_OnStatisticsDataUpdateDelegate;

		delegate void OnElapsedTimeInformationDelegate(long time);

		private void Async_OnElapsedTimeInformation(long time)
		{
			m_GUI.BeginInvoke( m_OnElapsedTimeInformationDelegate, new object[] { time } );
		}

		OnElapsedTimeInformationDelegate m_OnElapsedTimeInformationDelegate;

		/// <summary>
		/// The slave number arrives as a 64-bit value and is passed on unchanged.
		/// </summary>
		private delegate void   DoCameraRestoreDelegate(Int64 SlaveNum);
		private void Async_DoCameraRestore(Int64 SlaveNum)
		{
			m_GUI.BeginInvoke(m_DoCameraRestoreDelegate, new object[] { SlaveNum } );
		}
		private DoCameraRestoreDelegate m_DoCameraRestoreDelegate;

		/// <summary>
		/// ConvPositions must be an int array of at least two entries, or the cast or the indexing
		/// throws on the window thread; its first two entries become the first two SetImage
		/// arguments.
		/// </summary>
		public void OnConveyorImageAvailable(int iSlaveId, Array  ConvPositions, Array pixelData)
		{
			m_GUI.m_SlConveyorView.setConvPositions((int[])ConvPositions);
			m_GUI.m_SlConveyorView.SetImage(((int[])ConvPositions)[0], ((int[])ConvPositions)[1], pixelData);
		}

		public void OnSymbolImageAvailable(int iSlaveId, int iWidth, int iHeight, Array ImgData)
		{
			m_GUI.m_SlSymbolView.SetImage(iWidth, iHeight, ImgData);
		}

		public void OnSpeedInformation(int SlaveNum, int ScanRate, int Speed)
		{
			// ScanRate is padded to two digits and Speed is divided by 1000 to two decimals:
			// ScanRate 7 and Speed 2500 show as "Scan/s=07 m/s=2.50".
			m_GUI.m_SlConveyorView.StatusBarText = string.Format("Scan/s={0:D2} m/s={1:N2}", ScanRate, Speed/1000.0);
		}

		public void OnElapsedTimeInformation(long time)
		{
			// The value is stored unchanged.
			m_GUI.iSecondsSinceProcessStart = time;
		}

		public void DoCameraRestore(Int64 nSlaveNum)
		{
			m_GUI.DoCameraRestore(nSlaveNum);
		}
		public void OnProgramExit(int DoReboot)
		{
			if (0 == DoReboot)
			{
                File.Delete("C:\\ayfthgt.txt");
			}

			// Settings are saved before any status change or exit, on every path.
			m_GUI.SELLANEXMain_SaveSettings();
			// A non-zero reboot flag only disconnects; without it, an acquisition in progress
			// disconnects and closes its abort dialog, and any other state ends the application.
			if (DoReboot != 0)
				Status = TServiceStatus.Disconnected;
			else
				if (Status == TServiceStatus.AcquiringWaitingForImage)
					{
						Status = TServiceStatus.Disconnected;
						m_GUI.acquiringFrameAbort.OnExit();
					}
				else
					Application.Exit();
		}

		public void OnEnginePackageInfo(int Source, int PkgNum, int HostId, int HostIdAdvance, int NumCodes, int Height, int Speed, int Orientation, int XLeft, int XRight, long YStart, long YStop)
		{
			// PkgNum and NumCodes are padded to three digits, so package 7 with 2 codes shows as
			// "Frame 007: Read:002 ------"; a package with no codes is traced in red.
			m_GUI.m_SlFrameResults.Trace(string.Format("Frame {0:D3}: Read:{1:D3} ------", PkgNum, NumCodes),
											NumCodes > 0 ? System.Drawing.Color.White : System.Drawing.Color.Red
											);
		}

		public void OnEngineCodeInfo(int Source, int PkgNum, int TextLength, string Text,
				   string AimCodeId, string ExtraData, int CenterX, long CenterY, int Height,
				   int x0, long y0, int x1, long y1, int x2, long y2, int x3, long y3,
				   int Symbology, int Modifier, int CodeType
				  )
		{
			m_GUI.m_SlFrameResults.Trace(string.Format("  {0}", Text), SymbologyColor.Color(Symbology));
		}

		public void OnPhPackageInfo(int PkgNum, int HostId, int NumCodes, int Height, int Speed, int Orientation,
							  int TotalReadingsMask, int XLeft, int XRight, long YStart, long YStop,
							  int OutStatus, string DelayString, string VolumeString)
		{
			string sAdvance;
			// The advance text appears only when more than one slave is managed.
			if (iManagedSlaves >1) sAdvance = string.Format(" Rx adv.:{0}", DelayString);
			else sAdvance = "";

			m_GUI.m_ChildPkgResults.Trace(string.Format("Package {0:D3}: H:{1:D}{2} ------", PkgNum, Height, sAdvance),
											NumCodes > 0 ? System.Drawing.Color.White : System.Drawing.Color.Red
											);
			// An empty volume string adds no line; the text "???" adds a red line, and any other
			// text is traced as is.
			if (VolumeString.Length > 0)
				if(VolumeString == "???")
					m_GUI.m_ChildPkgResults.Trace(string.Format("NOT SINGULATED ------", VolumeString), System.Drawing.Color.Red);
				else
					m_GUI.m_ChildPkgResults.Trace(string.Format("{0}", VolumeString), System.Drawing.Color.White);
		}
		public void OnPhCodeInfo(int PkgNum, int ReadingsMask, int TextLength, string Text, string AimCodeId, string ExtraData,
						   int CenterX, long CenterY, int Height, int x0, long y0, int x1, long y1, int x2, long y2,
						   int x3, long y3, int Symbology, int Modifier, int CodeType
						  )
		{
			// Capacity and maximum are both 100 characters, enough for the 31 digits this method
			// appends at most.
			System.Text.StringBuilder SB = new System.Text.StringBuilder(100,100);
			// With scanners present the mask always shows 31 digits; otherwise one digit per slave
			// plus one when VCS is enabled, so 3 slaves with VCS give 4 digits.
			int				Digits = iManagedScanners != 0 ? 31 : iManagedSlaves + ( bIsVCSEnabled ? 1 : 0 ) ;
			// Bits print from the highest down, so a mask of 5 over 4 digits gives "0101".
			for (int n = Digits - 1; n >= 0; n--)
				SB.Append((ReadingsMask >> n) & 0x1);

			m_GUI.m_ChildPkgResults.Trace(string.Format("  {0}: {1}", SB, Text), SymbologyColor.Color(Symbology));
		}

		public void OnStatusInformation(Array StatusArray, string MessageList)
		{
			m_GUI.m_ChildStatus.OnStatusInformation(StatusArray, MessageList);
		}

		/// <summary>
		/// Closes the acquisition abort dialog when a single-frame acquisition was pending, then
		/// returns to Idle and shows the image buffer.
		/// </summary>
		public void OnImageBufferAcquired()
		{
			if (Status == TServiceStatus.AcquiringWaitingForImage)
				if (m_GUI.acquiringFrameAbort != null)
				{
					m_GUI.acquiringFrameAbort.Close();
					m_GUI.acquiringFrameAbort = null;
				}

			// Going to Idle runs the setter's backup query, which can itself end in Disconnected.
			Status = TServiceStatus.Idle;
			m_GUI.ImageBufferView();
		}

		/// <summary>
		/// The parameter named Status hides the Status property inside this method, so Status here
		/// is the service's status text.
		/// </summary>
		public void OnStatisticsStatusChange(
							string Status,
							string ShortBeginTime,
							string ShortEndTime,
							string LongBeginTime,
							string LongEndTime
						       )
		{
			m_GUI.m_ChildStatistics.StatusChange(Status, ShortBeginTime, ShortEndTime, LongBeginTime, LongEndTime);
		}

		/// <summary>
		/// Both arrays are handed unchanged to the statistics child window.
		/// </summary>
		public void OnStatisticsDataUpdate(Array CountersDataArray, Array GaugesDataArray)
		{
			m_GUI.m_ChildStatistics.Update(CountersDataArray, GaugesDataArray);
		}
		#endregion
	}
	#endregion
}
