/*
 * Main window of a decoder monitoring GUI. Main refuses a second start by window title. The
 * constructor loads the XML settings, writing a default file when needed. Load connects a
 * CoreService, reads version and node data from it, and builds the child windows and node menus.
 * Menu clicks are turned into toolbar button clicks, so m_toolBar_ButtonClick is where visibility,
 * start, stop and shutdown are applied, and each call ends in UpdateObservers, which tells the
 * service which views are shown. A one-second timer polls the DLL status and drives relaunch,
 * acquire-abort closing and idle hiding of slave views. Window bounds and child window state go
 * back to the settings on close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Text;
using System.Net;
using System.Net.Sockets;
using UserControls;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace SELLANEX
{
	/// <summary>
	/// IConfigurable is met by LoadConfig and StoreConfig, which read and write the six main-window
	/// keys. The form is an MDI container whose child windows are created in Load, not in the
	/// constructor.
	/// </summary>
	public class SELLANEXMain : System.Windows.Forms.Form, IConfigurable
	{
		/// <summary>
		/// Number of seconds in a "standard" hour (useful for formatting elapsed time string)
		/// </summary>
		private const int SECS_IN_AN_HOUR = 3600;
		/// <summary>
		/// Number of seconds in a "standard" minute (useful for formatting elapsed time string)
		/// </summary>
		private const int SECS_IN_A_MINUTE = 60;
		/// <summary>
		/// Number of minutes in a "standard" hour (useful for formatting elapsed time string)
		/// </summary>
		private const int MINUTES_IN_AN_HOUR = 60;

		/// <summary>
		/// Default conveyor view size
		/// </summary>
		private const int CONV_VIEW_DUMMY_WIDTH = 192, CONV_VIEW_DUMMY_HEIGHT = 256;

		/// <summary>
		/// Help file name
		/// </summary>
		private const string HelpFileType = "*.pdf", helpFileLocation = @"..\Accessories\Manuals\SELLANEX";

		/// <summary>
		/// Window name - used to find the window handle and avoid multiple GUI
		/// </summary>
		private const string SELLANEXWndName = "Velrara DLdecoderNG Graphical User Interface";

		/// <summary>
		/// Holds a remembered key for RunGenius. RunGenius reads only its first line and writes it
		/// when the user asks to remember. menuExit_Click deletes it.
		/// </summary>
		public const string GENIUS_AUTHENTICATION_FILE = "C:\\ayfthgt.txt";

		/// <summary>
		/// Ports handed to RunGenius and to the backup window. Camera entries use
		/// CameraGeniusSoket, the controller entry uses ControllerGeniusSoket and the local
		/// decoding system uses DecoderGeniusSoket.
		/// </summary>
		public const int CameraGeniusSoket = 51237;
		public const int ControllerGeniusSoket = 51235;
		public const int DecoderGeniusSoket = 51235;

		#region Methods accessing internal dynamically linked library 
		/// <summary>
		/// The FindWindow function retrieves a handle to the top-level window
		/// whose class name and window name match the specified strings. This
		/// function does not search child windows. This function does not
		/// perform a case-sensitive search.  
		/// </summary>
		/// <param name="lpClassName">A pointer to a null-terminated string that
		/// specifies the class name or is an atom that identifies the class
		/// name. If this parameter is NULL, it finds any window whose name
		/// matches the lpWindowName parameter.</param>
		/// <param name="lpWindowName">Points to a null-terminated string that
		/// specifies the window name (the window's title). If this parameter is
		/// NULL, all window names match.</param>
		/// <returns>If the function succeeds, the return value is the handle to
		/// the window that has the specified class name and window name.
		/// If the function fails, the return value is NULL.
		/// To get extended error information, call GetLastError.  </returns>
		[DllImport("USER32.DLL", EntryPoint = "FindWindow")]
		public static extern IntPtr FindWindow_DLLImport(string lpClassName,
			string lpWindowName);
		#endregion

		#region Subclasses declaration 

		/// <summary>
		/// IconsColor and ProprietaryIcons share one index space into m_Icons: 0 to 2 for the LEDs
		/// and 3 to 6 for the rest. That is why the constructor sizes the array at 7. A new value
		/// above 6 needs a larger array, or the constructor throws IndexOutOfRangeException.
		/// </summary>
		private enum IconsColor
		{
			green = 0,
			yellow = 1,
			red = 2
		};

		private enum ProprietaryIcons
		{
			dllogo = 3,
			barcode = 4,
			eye = 5,
			imageview = 6
		};

		/// <summary>
		/// MenuItem3_Popup recomputes Enabled for this item each time the Tools menu opens.
		/// </summary>
		public MenuItem menuSystemRestore;

		#endregion

		#region Entry point 

		/// <summary>
		///  The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main( string[] args )
		{
			// check whether another instance is running, deny start in this case
			IntPtr wndHandle = FindWindow_DLLImport(null, SELLANEXWndName);
			// If a top-level window already has this exact title, the new start is refused. This
			// is why the constructor sets Text to SELLANEXWndName, and changing the title would break
			// the check.
			if (wndHandle != IntPtr.Zero) return;

            
            // Every exception from construction or from the message loop ends here, and the
            // process exits with no message. This includes the exception the constructor throws
            // when the user declines to replace a malformed config file.
            try
			{
				// With no argument the default config file name is used. A first argument equal to
				// /FASTRESTORESPAWN also uses the default file, but it sets the flag that
				// KillIfFastRestoreSpawn checks. Any other first argument is taken as the config
				// file path.
				if (args.Length > 0)
				{
					if (args[0].CompareTo("/FASTRESTORESPAWN") == 0)
					{
						Application.Run( new SELLANEXMain("DecoderGUIConfig.xml",true));
					}
					else
					{
						Application.Run( new SELLANEXMain(args[0],false));
					}
				}
				else
				{
					Application.Run( new SELLANEXMain("DecoderGUIConfig.xml", false));
				}
			}

			catch (Exception)
			{

			}
		}
		#endregion

		#region Key Data Members


		/// <summary>
		/// Icons
		/// </summary>
		/// 

		
		private Icon[] m_Icons;
		/// <summary>
		/// Toolbar image list filled from resources in InitializeComponent. The buttons' ImageIndex
		/// values 0 to 11 point into it, separately from m_Icons.
		/// </summary>
		private ImageList m_IconsList;

		private StatusBar m_statusBar;
		private StatusBarPanel PanelProcessing;
		private StatusBarPanel PanelTime;
		/// <summary>
		/// Started only in Load after a successful Connect, and stopped first thing in
		/// SELLANEXMain_Closing.
		/// </summary>
		private System.Windows.Forms.Timer timerDllStatus;
	

		/// <summary>
		/// Main Window dimensions and background color
		/// </summary>
		private int m_iTop, m_iHeight, m_iLeft, m_iWidth;
		/// <summary>
		/// Background color of the MDI client area, kept in ARGBColor string form under the
		/// MainBackgroundColor key.
		/// </summary>
		private Color m_bgCol;

		/// <summary>
		/// Registered observers
		/// </summary>
		private GenericSplash m_ChildAbout;
		public Terminal m_ChildPkgResults;
		public Statistics m_ChildStatistics;
		public StatusInfo m_ChildStatus;
		/// <summary>
		/// Index of the slave whose conveyor, symbol and frame views are shown. It is also that
		/// slave's position in both slave menus. Load resets it to 0 when it is out of range.
		/// </summary>
		public int m_iActiveSlaveId;
		public bool m_bIsVCSEnabled;
		public View m_SlConveyorView, m_SlSymbolView;
		public Terminal m_SlFrameResults;
		/// <summary>
		/// Created in Load. Its SlaveWinTOut drives the idle hiding of slave views, and its
		/// BkgImgFName supplies the form background image.
		/// </summary>
		public SettingsDlg m_SettingDlg;
		private Settings m_Settings;
		private string m_SettingsFileName;
		/// <summary>
		/// Ticks once a second and reformats PanelTime from iSecondsSinceProcessStart. Its tick
		/// only reads that counter and never advances it.
		/// </summary>
		public System.Windows.Forms.Timer timerElapsed;
		private CoreService svc;
		/// <summary>
		/// True when started with /FASTRESTORESPAWN. Only KillIfFastRestoreSpawn reads it.
		/// </summary>
		private bool m_fastRestoreSpawn;

		/// <summary>
		/// Public and only read in this class, by timerElapsed_Tick, to build the elapsed time
		/// text.
		/// </summary>
		public long iSecondsSinceProcessStart;
		/// <summary>
		/// Set at the end of Load so the next DLL status tick runs one camera restore. The tick
		/// clears it.
		/// </summary>
		private bool CameraRestoreToBeDone;
		/// <summary>
		/// Cursor position at the previous status tick. An unchanged position counts as idle for
		/// SlaveWinTOutTimer.
		/// </summary>
		private Point m_OldCursorPosition;
		private string helpFileNameFullPath;
		/// <summary>
		/// The MDI client control, found among Controls by LoadConfig when it applies the
		/// background color.
		/// </summary>
		private MdiClient ctlMDI;
		private TCameraRestore CameraRestore;
		/// <summary>
		/// Last help viewer started by OpenHelpOnTopic. SELLANEXMain_Closing ends it if the field
		/// is still set.
		/// </summary>
		private Process HelpViewerProcess;
		/// <summary>
		/// These stay -1 until Load asks the service. The name and address arrays are sized from
		/// them there.
		/// </summary>
		public int m_iNumberOfSlaves = -1;
		public int m_iNumberOfScanners = -1;

		#endregion

		#region Constructors and Destructors 
		/// <summary>
		/// Settings are loaded here, before Load runs, because the first step of SELLANEXMain_Load
		/// is LoadConfig on m_Settings.
		/// </summary>
		public SELLANEXMain(string strConfigFileName, bool fastRestoreSpawn)
		{
			m_fastRestoreSpawn = fastRestoreSpawn;
			InitializeComponent();
			this.Text = SELLANEXWndName;

			// The Help Index item is enabled only when a PDF is found. Its Enabled state later
			// gates both F1 and the Help Index menu.
			menuItem10.Enabled = IsHelpFileAvailable();

			// Icons come from embedded resources named relative to this type's namespace. Slot
			// positions follow the two icon enums.
			m_Icons = new Icon[7];
			m_Icons[(int)(IconsColor.green)] = new Icon(this.GetType(), @"Resources.greenLED.ico");
			m_Icons[(int)(IconsColor.yellow)] = new Icon(this.GetType(), @"Resources.yellowLED.ico");
			m_Icons[(int)(IconsColor.red)] = new Icon(this.GetType(), @"Resources.redLED.ico");
			m_Icons[(int)(ProprietaryIcons.dllogo)] = new Icon(this.GetType(), @"Resources.DLLogo.ico");
			m_Icons[(int)(ProprietaryIcons.barcode)] = new Icon(this.GetType(), @"Resources.DLBarcode.ico");
			m_Icons[(int)(ProprietaryIcons.imageview)] = new Icon(this.GetType(), @"Resources.DLImageView.ico");
			m_Icons[(int)(ProprietaryIcons.eye)] = new Icon(this.GetType(), @"Resources.DLEye.ico");

			m_SettingsFileName = strConfigFileName;

			// Load settings
			try
			{
				// An IOException is treated as a missing file and an XmlException as a malformed
				// one. The missing-file path and the Yes answer both write a default file that the
				// GetInstance call after the catches reads back.
				m_Settings = Settings.GetInstance(m_SettingsFileName);
			}
			catch (System.IO.IOException e)
			{
				m_msg = e.Message;
				m_msg += string.Format("\n\rA Default Configuration file [{0}] has been created", m_SettingsFileName);
				// The warning runs on its own thread, so construction goes on without waiting for
				// the user. m_msg is static and is written before the thread starts, and
				// ShowFileNotFound reads it there.
				System.Threading.ThreadStart t2_start =new System.Threading.ThreadStart(SELLANEXMain.ShowFileNotFound);
				System.Threading.Thread msgThread=new System.Threading.Thread(t2_start);
				msgThread.Start();


				CreateDefaultConfigFile();

			}
			catch (System.Xml.XmlException e)//XmlException
			{
				// Answering No throws a plain Exception. Main's catch turns that into a silent
				// exit before the form is shown.
				string msg = string.Format("The {0} config file contains syntax errors:\n\r\n\r{1}\n\r\n\rReplace with Default values?\n\r\n\r(if You choose No, the application will Exit)", m_SettingsFileName.ToString(), e.Message);
				DialogResult result1 = MessageBox.Show(msg, "Replace Current Configuration File with Defaults?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (result1 == DialogResult.Yes)
				{
					// StatusMessage writes PanelInfo's text. PanelInfo exists here because
					// InitializeComponent has already run.
					StatusMessage = string.Format("Default Configuration file [{0}] has been created", m_SettingsFileName);
					CreateDefaultConfigFile();
				}
				else
				{
					throw new System.Exception();
				}
			}
			// Every path that reaches this line gets here, so a freshly written default file
			// becomes the loaded settings. On the IOException path this is the second load
			// attempt.
			m_Settings = Settings.GetInstance(m_SettingsFileName);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Displaying File Not Found warning
		/// <summary>
		/// Static so that the static thread entry ShowFileNotFound can read the text the
		/// constructor builds.
		/// </summary>
		private static string m_msg;
		/// <summary>
		/// Runs on the thread started by the constructor, with no owner window, so the box does not
		/// block the main form.
		/// </summary>
		public static void ShowFileNotFound()
		{
			MessageBox.Show(m_msg, "File Not Found Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		#endregion

		/// <summary>
		/// Creates a new settings file with default settings.
		/// </summary>
		private void CreateDefaultConfigFile()
		{
			// Overwrites any file at the settings path with a configuration holding only an empty
			// sellanex section. LoadConfig then adds each main-window key it misses, with its
			// default, and returns false.
			StreamWriter sw = new StreamWriter(m_SettingsFileName);
			sw.Write(@"<?xml version='1.0' encoding='utf-8'?><configuration><sellanex></sellanex></configuration>");
			sw.Close();
		}

		/// <summary>
		/// The search path is relative to the process working directory, so a start from another
		/// directory finds no manual. The first *.pdf returned is kept in helpFileNameFullPath. Any
		/// exception, such as an inaccessible path, counts as no help file.
		/// </summary>
		private bool IsHelpFileAvailable()
		{
			DirectoryInfo di;
			bool retVal = false;

			try
			{
				di = new DirectoryInfo(helpFileLocation);

				if (di.Exists)
				{
					FileInfo[] fi = di.GetFiles(HelpFileType);
					if (fi.Length > 0)
					{
						this.helpFileNameFullPath = fi[0].FullName;
						retVal = true;
					}
				}

			}
			catch (Exception)
			{

			}

			return retVal;
		}

		private System.Windows.Forms.MainMenu m_Menu;
		private System.Windows.Forms.MenuItem menuItem1;
		public System.Windows.Forms.MenuItem menuStartProcessing;
		public System.Windows.Forms.MenuItem menuStopProcessing;
		private System.Windows.Forms.MenuItem menuItem7;
		public System.Windows.Forms.MenuItem menuAcquireFrame;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuSystemShutDown;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuItem3;
		public System.Windows.Forms.MenuItem menuSystemBackup;
		public System.Windows.Forms.MenuItem menuCameraRestore;
		private System.Windows.Forms.MenuItem menuItem4;
		public System.Windows.Forms.MenuItem menuWindowsDecodeResult;
		public System.Windows.Forms.MenuItem menuWindowsStatusInformation;
		public System.Windows.Forms.MenuItem menuWindowsStatistics;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuWindowsCurrActiveSlave;
		private System.Windows.Forms.MenuItem menuItem23;
		public System.Windows.Forms.MenuItem menuWindowsSlConveyorView;
		public System.Windows.Forms.MenuItem menuWindowsSlSymbolView;
		public System.Windows.Forms.MenuItem menuWindowsSlFrameResults;
		public System.Windows.Forms.MenuItem menuWindowsSlImageView;
		private System.Windows.Forms.MenuItem separator;
		private System.Windows.Forms.MenuItem menuItemClearDecodeResultsWin;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.Timer SlaveWinTOutTimer;
		public System.Windows.Forms.MenuItem menuRunGeniusOnNode;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuResetStatistics;
		private System.Windows.Forms.MenuItem menuResetLogFiles;
		private System.Windows.Forms.MenuItem menuResetStatisticsLog;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem6;
		public System.Windows.Forms.MenuItem menuCustomize;
		private System.Windows.Forms.ToolBar m_toolBar;
		public System.Windows.Forms.ToolBarButton btnStart;
		public System.Windows.Forms.ToolBarButton btnStop;
		private System.Windows.Forms.ToolBarButton btnSeparator1;
		private System.Windows.Forms.ToolBarButton btnShutdown;
		private System.Windows.Forms.ToolBarButton btnSeparator2;
		public System.Windows.Forms.ToolBarButton btnDecodeResults;
		public System.Windows.Forms.ToolBarButton btnStatistics;
		public System.Windows.Forms.ToolBarButton btnStatus;
		public System.Windows.Forms.ToolBarButton btnSlaveSymbol;
		public System.Windows.Forms.ToolBarButton btnSlaveConveyor;
		private System.Windows.Forms.ToolBarButton btnSeparator3;
		private System.Windows.Forms.ToolBarButton btnSlaveId;
		private System.Windows.Forms.ToolBarButton btnSlaveResults;
		private System.Windows.Forms.ToolBarButton btnSeparator4;
		private System.Windows.Forms.ToolBarButton btnSeparator31;
		private System.Windows.Forms.ToolBarButton btnSeparator5;
		private System.Windows.Forms.ToolBarButton btnSeparator51;
		public System.Windows.Forms.ToolBarButton btnSettings;
		private System.Windows.Forms.ToolBarButton btnSeparator6;
		private System.Windows.Forms.ToolBarButton btnClearPkgResults;
		private ContextMenu m_contextMenuSlaveIds;
		private StatusBarPanel PanelInfo;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Designer-built layout. The click handlers switch on MenuItem.Index, which is the
		/// position within the parent menu, so reordering or inserting items here changes which
		/// action each item triggers. Toolbar ImageIndex values refer to m_IconsList.
		/// timerDllStatus and SlaveWinTOutTimer are created stopped.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SELLANEXMain));
			this.m_statusBar = new System.Windows.Forms.StatusBar();
			this.PanelProcessing = new System.Windows.Forms.StatusBarPanel();
			this.PanelInfo = new System.Windows.Forms.StatusBarPanel();
			this.PanelTime = new System.Windows.Forms.StatusBarPanel();
			this.m_Menu = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuStartProcessing = new System.Windows.Forms.MenuItem();
			this.menuStopProcessing = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuAcquireFrame = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuSystemShutDown = new System.Windows.Forms.MenuItem();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuRunGeniusOnNode = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuResetLogFiles = new System.Windows.Forms.MenuItem();
			this.menuResetStatistics = new System.Windows.Forms.MenuItem();
			this.menuResetStatisticsLog = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuSystemBackup = new System.Windows.Forms.MenuItem();
			this.menuSystemRestore = new System.Windows.Forms.MenuItem();
			this.menuCameraRestore = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuCustomize = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuWindowsDecodeResult = new System.Windows.Forms.MenuItem();
			this.menuWindowsStatusInformation = new System.Windows.Forms.MenuItem();
			this.menuWindowsStatistics = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuWindowsCurrActiveSlave = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuWindowsSlConveyorView = new System.Windows.Forms.MenuItem();
			this.menuWindowsSlSymbolView = new System.Windows.Forms.MenuItem();
			this.menuWindowsSlFrameResults = new System.Windows.Forms.MenuItem();
			this.menuWindowsSlImageView = new System.Windows.Forms.MenuItem();
			this.separator = new System.Windows.Forms.MenuItem();
			this.menuItemClearDecodeResultsWin = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.m_toolBar = new System.Windows.Forms.ToolBar();
			this.btnStart = new System.Windows.Forms.ToolBarButton();
			this.btnStop = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.btnShutdown = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.btnDecodeResults = new System.Windows.Forms.ToolBarButton();
			this.btnStatistics = new System.Windows.Forms.ToolBarButton();
			this.btnStatus = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator3 = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator31 = new System.Windows.Forms.ToolBarButton();
			this.btnSlaveId = new System.Windows.Forms.ToolBarButton();
			this.m_contextMenuSlaveIds = new System.Windows.Forms.ContextMenu();
			this.btnSeparator4 = new System.Windows.Forms.ToolBarButton();
			this.btnSlaveResults = new System.Windows.Forms.ToolBarButton();
			this.btnSlaveSymbol = new System.Windows.Forms.ToolBarButton();
			this.btnSlaveConveyor = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator5 = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator51 = new System.Windows.Forms.ToolBarButton();
			this.btnSettings = new System.Windows.Forms.ToolBarButton();
			this.btnSeparator6 = new System.Windows.Forms.ToolBarButton();
			this.btnClearPkgResults = new System.Windows.Forms.ToolBarButton();
			this.m_IconsList = new System.Windows.Forms.ImageList(this.components);
			this.timerElapsed = new System.Windows.Forms.Timer(this.components);
			this.timerDllStatus = new System.Windows.Forms.Timer(this.components);
			this.SlaveWinTOutTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.PanelProcessing)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelTime)).BeginInit();
			this.SuspendLayout();
			// 
			// m_statusBar
			// 
			this.m_statusBar.Location = new System.Drawing.Point(0, 250);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.PanelProcessing,
            this.PanelInfo,
            this.PanelTime});
			this.m_statusBar.ShowPanels = true;
			this.m_statusBar.Size = new System.Drawing.Size(400, 20);
			this.m_statusBar.TabIndex = 1;
			// 
			// PanelProcessing
			// 
			this.PanelProcessing.MinWidth = 140;
			this.PanelProcessing.Name = "PanelProcessing";
			this.PanelProcessing.ToolTipText = "Processing load and status";
			this.PanelProcessing.Width = 140;
			// 
			// PanelInfo
			// 
			this.PanelInfo.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.PanelInfo.MinWidth = 100;
			this.PanelInfo.Name = "PanelInfo";
			// 
			// PanelTime
			// 
			this.PanelTime.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.PanelTime.MinWidth = 150;
			this.PanelTime.Name = "PanelTime";
			this.PanelTime.Text = "Elapsed time: 0";
			this.PanelTime.ToolTipText = "Elapsed time since processing was started";
			this.PanelTime.Width = 150;
			// 
			// m_Menu
			// 
			this.m_Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuStartProcessing,
            this.menuStopProcessing,
            this.menuItem7,
            this.menuAcquireFrame,
            this.menuItem9,
            this.menuSystemShutDown,
            this.menuExit});
			this.menuItem1.Text = "&Processing";
			// 
			// menuStartProcessing
			// 
			this.menuStartProcessing.Index = 0;
			this.menuStartProcessing.Text = "&Start Processing";
			this.menuStartProcessing.Click += new System.EventHandler(this.ProcessingMenu_Click);
			// 
			// menuStopProcessing
			// 
			this.menuStopProcessing.Index = 1;
			this.menuStopProcessing.Text = "Sto&p Processing";
			this.menuStopProcessing.Click += new System.EventHandler(this.ProcessingMenu_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// menuAcquireFrame
			// 
			this.menuAcquireFrame.Index = 3;
			this.menuAcquireFrame.Text = "Acquire &Frame...";
			this.menuAcquireFrame.Click += new System.EventHandler(this.ProcessingMenu_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 4;
			this.menuItem9.Text = "-";
			// 
			// menuSystemShutDown
			// 
			this.menuSystemShutDown.Index = 5;
			this.menuSystemShutDown.Text = "System S&hutdown...";
			this.menuSystemShutDown.Click += new System.EventHandler(this.ProcessingMenu_Click);
			// 
			// menuExit
			// 
			this.menuExit.Index = 6;
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuRunGeniusOnNode,
            this.menuItem2,
            this.menuResetLogFiles,
            this.menuResetStatistics,
            this.menuResetStatisticsLog,
            this.menuItem16,
            this.menuSystemBackup,
            this.menuSystemRestore,
            this.menuCameraRestore,
            this.menuItem6,
            this.menuCustomize});
			this.menuItem3.Text = "&Tools";
			this.menuItem3.Popup += new System.EventHandler(this.MenuItem3_Popup);
			// 
			// menuRunGeniusOnNode
			// 
			this.menuRunGeniusOnNode.Index = 0;
			this.menuRunGeniusOnNode.Text = "Run &Genius on node";
			this.menuRunGeniusOnNode.Click += new System.EventHandler(this.ToolsMenu_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// menuResetLogFiles
			// 
			this.menuResetLogFiles.Index = 2;
			this.menuResetLogFiles.Text = "Reset &Log Files";
			this.menuResetLogFiles.Click += new System.EventHandler(this.menuResetLogFiles_Click);
			// 
			// menuResetStatistics
			// 
			this.menuResetStatistics.Index = 3;
			this.menuResetStatistics.Text = "Reset &Statistics";
			this.menuResetStatistics.Click += new System.EventHandler(this.menuResetStatistics_Click);
			// 
			// menuResetStatisticsLog
			// 
			this.menuResetStatisticsLog.Index = 4;
			this.menuResetStatisticsLog.Text = "Reset S&tatistics log";
			this.menuResetStatisticsLog.Click += new System.EventHandler(this.menuResetStatisticsLog_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 5;
			this.menuItem16.Text = "-";
			// 
			// menuSystemBackup
			// 
			this.menuSystemBackup.Index = 6;
			this.menuSystemBackup.Text = "S&ystem Backup...";
			this.menuSystemBackup.Click += new System.EventHandler(this.menuSystemBackup_Click);
			// 
			// menuSystemRestore
			// 
			this.menuSystemRestore.Index = 7;
			this.menuSystemRestore.Text = "System &Restore...";
			this.menuSystemRestore.Click += new System.EventHandler(this.menuSystemRestore_Click);
			// 
			// menuCameraRestore
			// 
			this.menuCameraRestore.Index = 8;
			this.menuCameraRestore.Text = "Camera &fast restore...";
			this.menuCameraRestore.Click += new System.EventHandler(this.menuCameraRestore_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 9;
			this.menuItem6.Text = "-";
			// 
			// menuCustomize
			// 
			this.menuCustomize.Enabled = false;
			this.menuCustomize.Index = 10;
			this.menuCustomize.Text = "&Customize...";
			this.menuCustomize.Click += new System.EventHandler(this.Customize_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuWindowsDecodeResult,
            this.menuWindowsStatusInformation,
            this.menuWindowsStatistics,
            this.menuItem21,
            this.menuWindowsCurrActiveSlave,
            this.menuItem23,
            this.menuWindowsSlConveyorView,
            this.menuWindowsSlSymbolView,
            this.menuWindowsSlFrameResults,
            this.menuWindowsSlImageView,
            this.separator,
            this.menuItemClearDecodeResultsWin});
			this.menuItem4.Text = "&Windows";
			// 
			// menuWindowsDecodeResult
			// 
			this.menuWindowsDecodeResult.Index = 0;
			this.menuWindowsDecodeResult.Text = "&Decode Results";
			this.menuWindowsDecodeResult.Click += new System.EventHandler(this.WindowsMenu_Click);
			// 
			// menuWindowsStatusInformation
			// 
			this.menuWindowsStatusInformation.Index = 1;
			this.menuWindowsStatusInformation.Text = "S&tatus Information";
			this.menuWindowsStatusInformation.Click += new System.EventHandler(this.WindowsMenu_Click);
			// 
			// menuWindowsStatistics
			// 
			this.menuWindowsStatistics.Index = 2;
			this.menuWindowsStatistics.Text = "&Statistics";
			this.menuWindowsStatistics.Click += new System.EventHandler(this.WindowsMenu_Click);
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 3;
			this.menuItem21.Text = "-";
			// 
			// menuWindowsCurrActiveSlave
			// 
			this.menuWindowsCurrActiveSlave.Index = 4;
			this.menuWindowsCurrActiveSlave.Text = "Currently &Active Decoder";
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 5;
			this.menuItem23.Text = "-";
			// 
			// menuWindowsSlConveyorView
			// 
			this.menuWindowsSlConveyorView.Index = 6;
			this.menuWindowsSlConveyorView.Text = "Decoder Con&veyor View";
			this.menuWindowsSlConveyorView.Click += new System.EventHandler(this.WindowsMenu_Click);
			// 
			// menuWindowsSlSymbolView
			// 
			this.menuWindowsSlSymbolView.Index = 7;
			this.menuWindowsSlSymbolView.Text = "Decoder S&ymbol View";
			this.menuWindowsSlSymbolView.Click += new System.EventHandler(this.WindowsMenu_Click);
			// 
			// menuWindowsSlFrameResults
			// 
			this.menuWindowsSlFrameResults.Index = 8;
			this.menuWindowsSlFrameResults.Text = "Decoder &Frame Results";
			this.menuWindowsSlFrameResults.Click += new System.EventHandler(this.WindowsMenu_Click);
			// 
			// menuWindowsSlImageView
			// 
			this.menuWindowsSlImageView.Index = 9;
			this.menuWindowsSlImageView.Text = "Decoder &Image buffer";
			this.menuWindowsSlImageView.Click += new System.EventHandler(this.WindowsMenu_Click);
			// 
			// separator
			// 
			this.separator.Index = 10;
			this.separator.Text = "-";
			// 
			// menuItemClearDecodeResultsWin
			// 
			this.menuItemClearDecodeResultsWin.Index = 11;
			this.menuItemClearDecodeResultsWin.Text = "&Clear Decode Results Window";
			this.menuItemClearDecodeResultsWin.Click += new System.EventHandler(this.menuItemClearDecodeResultsWin_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuHelpAbout,
            this.menuItem10});
			this.menuItem5.Text = "&Help";
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 0;
			this.menuHelpAbout.Text = "&About...";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "&Help Index";
			this.menuItem10.Click += new System.EventHandler(this.menuItemHelpIndex_Click);
			// 
			// m_toolBar
			// 
			this.m_toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnStart,
            this.btnStop,
            this.btnSeparator1,
            this.btnShutdown,
            this.btnSeparator2,
            this.btnDecodeResults,
            this.btnStatistics,
            this.btnStatus,
            this.btnSeparator3,
            this.btnSeparator31,
            this.btnSlaveId,
            this.btnSeparator4,
            this.btnSlaveResults,
            this.btnSlaveSymbol,
            this.btnSlaveConveyor,
            this.btnSeparator5,
            this.btnSeparator51,
            this.btnSettings,
            this.btnSeparator6,
            this.btnClearPkgResults});
			this.m_toolBar.ButtonSize = new System.Drawing.Size(16, 16);
			this.m_toolBar.DropDownArrows = true;
			this.m_toolBar.ImageList = this.m_IconsList;
			this.m_toolBar.Location = new System.Drawing.Point(0, 0);
			this.m_toolBar.Name = "m_toolBar";
			this.m_toolBar.ShowToolTips = true;
			this.m_toolBar.Size = new System.Drawing.Size(400, 578);
			this.m_toolBar.TabIndex = 3;
			this.m_toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBar_ButtonClick);
			// 
			// btnStart
			// 
			this.btnStart.ImageIndex = 0;
			this.btnStart.Name = "btnStart";
			this.btnStart.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnStart.Text = "Start";
			this.btnStart.ToolTipText = "Start Processing";
			// 
			// btnStop
			// 
			this.btnStop.ImageIndex = 1;
			this.btnStop.Name = "btnStop";
			this.btnStop.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnStop.Text = "Stop";
			this.btnStop.ToolTipText = "Stop Processing";
			// 
			// btnSeparator1
			// 
			this.btnSeparator1.Name = "btnSeparator1";
			this.btnSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnShutdown
			// 
			this.btnShutdown.ImageIndex = 2;
			this.btnShutdown.Name = "btnShutdown";
			this.btnShutdown.Text = "Shutdown";
			this.btnShutdown.ToolTipText = "Shuts down the system";
			// 
			// btnSeparator2
			// 
			this.btnSeparator2.Name = "btnSeparator2";
			this.btnSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnDecodeResults
			// 
			this.btnDecodeResults.ImageIndex = 3;
			this.btnDecodeResults.Name = "btnDecodeResults";
			this.btnDecodeResults.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnDecodeResults.Text = "Decoder Result";
			this.btnDecodeResults.ToolTipText = "Shows/Hides the Decode Result Window";
			// 
			// btnStatistics
			// 
			this.btnStatistics.ImageIndex = 4;
			this.btnStatistics.Name = "btnStatistics";
			this.btnStatistics.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnStatistics.Text = "Statistics";
			this.btnStatistics.ToolTipText = "Shows/Hides the Statistics Window";
			// 
			// btnStatus
			// 
			this.btnStatus.ImageIndex = 5;
			this.btnStatus.Name = "btnStatus";
			this.btnStatus.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnStatus.Text = "Status";
			this.btnStatus.ToolTipText = "Shows/Hides the Status Information Window";
			// 
			// btnSeparator3
			// 
			this.btnSeparator3.Name = "btnSeparator3";
			this.btnSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnSeparator31
			// 
			this.btnSeparator31.Name = "btnSeparator31";
			this.btnSeparator31.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnSlaveId
			// 
			this.btnSlaveId.DropDownMenu = this.m_contextMenuSlaveIds;
			this.btnSlaveId.ImageIndex = 6;
			this.btnSlaveId.Name = "btnSlaveId";
			this.btnSlaveId.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.btnSlaveId.Text = "Slave";
			this.btnSlaveId.ToolTipText = "Selects Active Slave Node";
			// 
			// btnSeparator4
			// 
			this.btnSeparator4.Name = "btnSeparator4";
			this.btnSeparator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnSlaveResults
			// 
			this.btnSlaveResults.ImageIndex = 7;
			this.btnSlaveResults.Name = "btnSlaveResults";
			this.btnSlaveResults.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnSlaveResults.Text = "Slave Frame Results View";
			this.btnSlaveResults.ToolTipText = "Shows/Hides the Slave Frame Results View";
			// 
			// btnSlaveSymbol
			// 
			this.btnSlaveSymbol.ImageIndex = 8;
			this.btnSlaveSymbol.Name = "btnSlaveSymbol";
			this.btnSlaveSymbol.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnSlaveSymbol.Text = "Slave Symbol View";
			this.btnSlaveSymbol.ToolTipText = "Shows/Hides the Slave Symbol View";
			// 
			// btnSlaveConveyor
			// 
			this.btnSlaveConveyor.ImageIndex = 9;
			this.btnSlaveConveyor.Name = "btnSlaveConveyor";
			this.btnSlaveConveyor.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.btnSlaveConveyor.Text = "Slave Conveyor View";
			this.btnSlaveConveyor.ToolTipText = "Shows/Hides Slave Conveyor View";
			// 
			// btnSeparator5
			// 
			this.btnSeparator5.Name = "btnSeparator5";
			this.btnSeparator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnSeparator51
			// 
			this.btnSeparator51.Name = "btnSeparator51";
			this.btnSeparator51.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnSettings
			// 
			this.btnSettings.Enabled = false;
			this.btnSettings.ImageIndex = 10;
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.Text = "Settings";
			this.btnSettings.ToolTipText = "Allows to modify Application Settings";
			// 
			// btnSeparator6
			// 
			this.btnSeparator6.Name = "btnSeparator6";
			this.btnSeparator6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// btnClearPkgResults
			// 
			this.btnClearPkgResults.ImageIndex = 11;
			this.btnClearPkgResults.Name = "btnClearPkgResults";
			this.btnClearPkgResults.Text = "Clear";
			this.btnClearPkgResults.ToolTipText = "Clears Frame Results Window Content";
			// 
			// m_IconsList
			// 
			this.m_IconsList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_IconsList.ImageStream")));
			this.m_IconsList.TransparentColor = System.Drawing.Color.Transparent;
			this.m_IconsList.Images.SetKeyName(0, "");
			this.m_IconsList.Images.SetKeyName(1, "");
			this.m_IconsList.Images.SetKeyName(2, "");
			this.m_IconsList.Images.SetKeyName(3, "");
			this.m_IconsList.Images.SetKeyName(4, "");
			this.m_IconsList.Images.SetKeyName(5, "");
			this.m_IconsList.Images.SetKeyName(6, "");
			this.m_IconsList.Images.SetKeyName(7, "");
			this.m_IconsList.Images.SetKeyName(8, "");
			this.m_IconsList.Images.SetKeyName(9, "");
			this.m_IconsList.Images.SetKeyName(10, "");
			this.m_IconsList.Images.SetKeyName(11, "");
			// 
			// timerElapsed
			// 
			this.timerElapsed.Interval = 1000;
			this.timerElapsed.Tick += new System.EventHandler(this.timerElapsed_Tick);
			this.timerDllStatus.Interval = 1000;
			this.timerDllStatus.Tick += new System.EventHandler(this.timerDllStatus_Tick);
			// 
			// SlaveWinTOutTimer
			// 
			this.SlaveWinTOutTimer.Tick += new System.EventHandler(this.SlaveWinTOutTimer_Tick);
			// 
			// SELLANEXMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(400, 270);
			this.Controls.Add(this.m_toolBar);
			this.Controls.Add(this.m_statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.KeyPreview = true;
			this.Menu = this.m_Menu;
			this.Name = "SELLANEXMain";
			this.Text = "Velrara\'s VL Graphical User Interface";
			this.SizeChanged += new System.EventHandler(this.SELLANEXMain_SizeChanged);
			this.Resize += new System.EventHandler(this.SELLANEXMain_SizeChanged);
			this.Move += new System.EventHandler(this.SELLANEXMain_SizeChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SELLANEXMain_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SELLANEXMain_KeyPress);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SELLANEXMain_KeyDown);
			this.Load += new System.EventHandler(this.SELLANEXMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.PanelProcessing)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelInfo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelTime)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region Settings modification 


		/// <summary>
		/// Example: 3725 seconds gives 3725/3600 = 1 hour, (3725/60) % 60 = 62 % 60 = 2 minutes and
		/// 3725 % 60 = 5 seconds, shown as 01:02:05. Hours do not wrap, so 90000 seconds shows
		/// 25:00:00.
		/// </summary>
		private void timerElapsed_Tick(object sender, System.EventArgs e)
		{
			PanelTime.Text = string.Format("Elapsed Time: {0:D2}:{1:D2}:{2:D2}",
				(iSecondsSinceProcessStart / SECS_IN_AN_HOUR),
				(iSecondsSinceProcessStart / SECS_IN_A_MINUTE) % MINUTES_IN_AN_HOUR,
				(iSecondsSinceProcessStart) % SECS_IN_A_MINUTE);
		}

		/// <summary>
		/// Called by timerDllStatus_Tick when the service is disconnected and another process holds
		/// DecoderReadyMutex. The relaunch uses the same executable but passes no arguments, so the
		/// new instance uses the default config file name.
		/// </summary>
		private void StartNewInstanceOfThisProcess()
		{
			Process ps = Process.GetCurrentProcess();
			// The current process is raised to high priority before the new instance is spawned.
			// Its windows are closed first, so the new instance's single-instance check does not
			// find this one; Application.Exit is called on both paths below too, so this process
			// ends whether or not the spawn succeeds.
			ps.PriorityClass = ProcessPriorityClass.High;
			try
			{
				Application.Exit();
				System.Diagnostics.Process.Start(Application.ExecutablePath); 
			}
			catch(Win32Exception e1)
			{
				// Native code 2 is file not found and 5 is access denied. Only these two codes get
				// a message box; any other Win32 failure exits without one.
				if(e1.NativeErrorCode == 2)
				{
					MessageBox.Show(e1.Message +". Unable to restart the decoder GUI");
				}
				else if(e1.NativeErrorCode == 5)
				{
					MessageBox.Show(e1.Message +". Unable to restart the decoder GUI");
				}

				Application.Exit();
			}
			Application.Exit();
		}

		/// <summary>
		/// Ends a GUI that was spawned with /FASTRESTORESPAWN. A normally started GUI ignores the
		/// call.
		/// </summary>
		public void KillIfFastRestoreSpawn()
		{
			if(m_fastRestoreSpawn)
			{
				this.Close();
			}
		}

		/// <summary>
		/// Timer event, processed every second, in order to check the DLL status.
		/// In some cases events and processing can be masked (e.g. no rejects or no events events);
		/// Service class already checks this at 1 Hz frequency, and reports the status only when it changes,
		/// but here we need to make sure that the DLL is not doing nothing when our application is asking it
		/// to do something.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timerDllStatus_Tick(object sender, System.EventArgs e)
		{
			
			// While the service is disconnected, each tick only probes the mutex. If no other
			// process holds it, the tick returns at once and skips status polling, idle hiding and
			// the pending camera restore below.
			if(svc.Status == CoreService.TServiceStatus.Disconnected)
			{
				bool createdNew ;
				// Taking the named mutex only probes whether another process already holds it. It is
				// released and closed at once, so this process never keeps ownership. If createdNew
				// comes back false, some other process owns the mutex, and the GUI relaunches
				// itself and exits.
				System.Threading.Mutex myMutex = new System.Threading.Mutex( true, "DecoderReadyMutex", out createdNew);
			

				if(myMutex != null)
				{
					if(createdNew) myMutex.ReleaseMutex();
					myMutex.Close();
				}

				if(!createdNew)
				{
					timerDllStatus.Enabled = false;
					StartNewInstanceOfThisProcess();
				}
				else
				{
					return;
				}
			}

			// The casts from TDllStatus to TServiceStatus below convert by underlying numeric
			// value, so the two enums must keep matching numbers for the states they share.
			CoreService.TDllStatus newStatus = svc.GetDllStatus();
			// check if frame acquisition has been aborted
			if(svc.Status == CoreService.TServiceStatus.AcquiringWaitingForImage)
			{
				// While a single-frame acquisition waits, Processing and Starting keep the wait.
				// Any other DLL status ends it: the abort window is closed, which lets
				// AcquireFrame return from ShowDialog, and the DLL status is adopted.
				switch(newStatus)
				{
					case CoreService.TDllStatus.Processing:
					case CoreService.TDllStatus.Starting:
						break;
					default:
						if (acquiringFrameAbort != null)
						{
							acquiringFrameAbort.Close();
							acquiringFrameAbort = null;
						}
						svc.Status = (CoreService.TServiceStatus)newStatus;
						break;
				}
			}
			else if(svc.Status == CoreService.TServiceStatus.Disconnected && newStatus != CoreService.TDllStatus.Disconnected)
			{
				svc.Status = (CoreService.TServiceStatus)newStatus;
				this.BeginInvoke(m_stasreloaddelegate, new object[] { svc });
				svc.UpdateEventsMask();
			}
			else
				svc.Status = (CoreService.TServiceStatus)newStatus;


			// Idle hiding. Any cursor move stops SlaveWinTOutTimer. An unmoved cursor arms it with
			// SlaveWinTOut as its interval in milliseconds, and a value of zero or less never arms
			// it. The cursor is sampled once per tick, so 5000 hides the slave views after roughly
			// 5 to 6 seconds of stillness.
			if (Cursor.Position != m_OldCursorPosition) 
				SlaveWinTOutTimer.Enabled = false;
			else if (SlaveWinTOutTimer.Enabled == false && m_SettingDlg.SlaveWinTOut > 0)
			{
				SlaveWinTOutTimer.Interval = m_SettingDlg.SlaveWinTOut;
				SlaveWinTOutTimer.Enabled = true;
			}
			m_OldCursorPosition = Cursor.Position;

			// Runs the restore requested at the end of Load from a timer tick rather than inside
			// Load. The flag is cleared before the call, so the restore runs once.
			if (CameraRestoreToBeDone == true)
			{
				CameraRestoreToBeDone = false;
				CameraRestore.DoCameraRestore();
			}

		}



		/// <summary>
		/// Delegates used to reload statistics log file loughs since DLL inialization process is different there 
		/// </summary>
		private delegate void ReLoadStatisticsDelegate(CoreService s);
		/// <summary>
		/// Holds m_ChildStatistics.Initialize, added in Load, and is invoked through BeginInvoke
		/// when the service goes from disconnected to connected.
		/// </summary>
		private ReLoadStatisticsDelegate m_stasreloaddelegate;

		#endregion

		/// <summary>
		/// Text of the centre status panel. MenuItem3_Popup compares it with Stopped, so the
		/// wording other code writes here also decides whether System Restore is enabled.
		/// </summary>
		public string StatusMessage
		{
			get {return PanelInfo.Text;}
			set {PanelInfo.Text = value;}
		}

		/// <summary>
		/// Loads the form settings from an xml configuration file.
		/// </summary>
		public bool LoadConfig(Settings s)
		{
			// Each key follows the same pattern. Item throws ArgumentOutOfRangeException when the
			// key is absent; the default is then added and read back, and the result becomes
			// false. True means every key was already present. Defaults are the desktop color, top
			// 0, height 800, left 0, width 600 and slave 0.
			bool ok = true;

			// MDI background color
			Setting item;

			try
			{
				item = s.Item("MainBackgroundColor");
			}
			catch (ArgumentOutOfRangeException)
			{
				m_bgCol = SystemColors.Desktop;
				s.Add("MainBackgroundColor", ARGBColor.ToString(m_bgCol));
				item = s.Item("MainBackgroundColor");
				ok = false;
			}
			// Only the MdiClient child passes the cast, and the other controls throw
			// InvalidCastException and are skipped. m_bgCol takes the stored color only when that
			// child is found.
			foreach (Control c in this.Controls)
			{
				try
				{
					ctlMDI = (MdiClient)c;
					ctlMDI.BackColor = m_bgCol = ARGBColor.FromString(item.Value);
				}
				catch (InvalidCastException )
				{
				}
			}
			
			// Top config
			try
			{
				item = s.Item("MainTopCoord");
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainTopCoord", 0);
				item = s.Item("MainTopCoord");
				ok = false;
			}
			// Setting Top, Height, Left and Width raises Move and resize events. Their handler
			// copies the current bounds into all four m_i fields, but each field is assigned again
			// on its own line, so the final values are the stored ones.
			m_iTop = this.Top = item.iValue;

			// Height config
			try
			{
				item = s.Item("MainHeight");
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainHeight", 800);
				item = s.Item("MainHeight");
				ok = false;
			}
			m_iHeight = this.Height = item.iValue;   		
  

			// Left config
			try
			{
				item = s.Item("MainLeftCoord");
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainLeftCoord", 0);
				item = s.Item("MainLeftCoord");
				ok = false;
			}
			m_iLeft = this.Left = item.iValue;
    
			// Width config
			try
			{
				item = s.Item("MainWidth");
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainWidth", 600);
				item = s.Item("MainWidth");
				ok = false;
			}
			m_iWidth = this.Width = item.iValue;   

			// ActiveSlaveId config
			try
			{
				item = s.Item("ActiveSlaveId");
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("ActiveSlaveId", 0);
				item = s.Item("ActiveSlaveId");
				ok = false;
			}
			// Not range-checked here. Load resets it to 0 when it lies outside the slave count.
			m_iActiveSlaveId = item.iValue; 
			
			return ok;
		}


	
		/// <summary>
		/// Saves the form settings to an xml configuration file.
		/// </summary>
		public bool StoreConfig(Settings s)
		{
			// Mirrors LoadConfig: Update throws ArgumentOutOfRangeException for an absent key, the
			// key is then added, and any such addition makes the result false. It writes the m_i
			// fields rather than the live bounds, so a minimized window stores its last normal
			// bounds.
			bool ok = true;

			// MDI background color
			try
			{
				s.Update("MainBackgroundColor", ARGBColor.ToString(m_bgCol));
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainBackgroundColor", ARGBColor.ToString(m_bgCol));
				ok = false;
			}

			// Top config
			try
			{
				s.Update("MainTopCoord", m_iTop);
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainTopCoord", m_iTop);
				ok = false;
			}

			// Height config
			try
			{
				s.Update("MainHeight", m_iHeight);
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainHeight", m_iHeight);
				ok = false;
			}

			// Left config
			try
			{
				s.Update("MainLeftCoord", m_iLeft);
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainLeftCoord", m_iLeft);
				ok = false;
			}

			// Width config
			try
			{
				s.Update("MainWidth", m_iWidth);
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("MainWidth", m_iWidth);
				ok = false;
			}

			// ActiveSlaveId config
			try
			{
				s.Update("ActiveSlaveId", m_iActiveSlaveId);
			}
			catch (ArgumentOutOfRangeException)
			{
				s.Add("ActiveSlaveId", m_iActiveSlaveId);
				ok = false;
			}
			return ok;
		}

		#region Painting 

		/// <summary>
		/// Override form's OnPaintBackground
		/// Drawing of the background is left to the MdiClient
		/// Painting background on the form would hide any Loaded image on the MDI
		/// </summary>
		/// <param name="pevent"></param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		#endregion

		#region Bootstrap 

		/// <summary>
		/// Order matters here. LoadConfig sets the bounds before the form is shown, and the service
		/// must be connected before any slave data is read. The child windows must exist before
		/// UpdateObservers, which reads their Visible state.
		/// </summary>
		private void SELLANEXMain_Load(object sender, System.EventArgs e)
		{
			LoadConfig(m_Settings);
			this.Visible = true;

			// Stored sizes below 300 pixels are raised to 300. The m_i fields follow through the
			// resize handler.
			if (this.Width < 300)
				this.Width = 300;
			if (this.Height < 300)
				this.Height = 300;
			
			this.Cursor = Cursors.AppStarting;
			// create service instance
			svc = CoreService.Instance(this);

			// Retrieve version information
			Assembly GUIAssembly = Assembly.GetExecutingAssembly();
			System.Reflection.AssemblyName assemblyName = GUIAssembly.GetName();
			Version GUIVersion = assemblyName.Version;

			// create and initiazlize child windows, because they are going to be independent
			// from the actual connection state

			m_ChildAbout = new GenericSplash();
         
			// A failed Connect asks the application to exit and skips all child setup.
			if (!svc.Connect(m_ChildAbout))
			{
				Application.Exit();
				return;
			}

			timerDllStatus.Start();

			this.Cursor = Cursors.Arrow;
			// connected, go on
			string DLprotVersion = "";
			string GUIInfo = "";

			// extract current version information 
			int i;
			// The first line of VersionInfo; without a CRLF the catch below gives the fallback
			// text.
			string linuxInfo = "";
			try
			{
				// Example: A CRLF B CRLF C has breaks at 1 and 4. That gives A, then B (from 3,
				// length 4-1-2 = 1), then C (from 6, length 7-4-2 = 1). With one break, A CRLF B
				// gives A and B. With no break, IndexOf returns -1 and Substring throws into the
				// fallback.
				linuxInfo = svc.VersionInfo.Substring(0, svc.VersionInfo.IndexOf("\r\n"));
				int firstBreak = svc.VersionInfo.IndexOf("\r\n");
				int secondBreak = svc.VersionInfo.LastIndexOf("\r\n");

				if(firstBreak != secondBreak)
				{
					DLprotVersion = svc.VersionInfo.Substring(firstBreak+2, (secondBreak-firstBreak)-2);
					GUIInfo = svc.VersionInfo.Substring(secondBreak+2, (svc.VersionInfo.Length - secondBreak - 2));
		

					m_ChildAbout.Message = string.Format("\r\n{0}\r\n\r\n{1}\r\n\r\n{2}", linuxInfo, DLprotVersion, GUIInfo);
				}
				else
				{
					DLprotVersion = svc.VersionInfo.Substring(secondBreak+2, (svc.VersionInfo.Length - secondBreak - 2));

					m_ChildAbout.Message = string.Format("\r\n{0}\r\n\r\n{1}", linuxInfo, DLprotVersion);
				}



			}
			catch (System.ArgumentOutOfRangeException)
			{

				GUIInfo = linuxInfo = "unable to extract";
				m_ChildAbout.Message = string.Format("\r\n{0}", linuxInfo);									   
			}
	 

			// retrieve information about vdcs3250 compatibility
			m_bIsVCSEnabled = svc.GetVCSEnabled();

			// retrieve information about available slaves
			m_iNumberOfSlaves = svc.GetAvailableSlaves();
			// GetSlavesInformation fills these arrays. Their lengths are what the backup menu
			// later uses as the slave count.
			SlaveName = new string[m_iNumberOfSlaves];
			SlaveAddr = new string[m_iNumberOfSlaves];
			m_iNumberOfScanners = svc.GetAvailableScanners();
			ScannerName = new string[m_iNumberOfScanners];
			ScannerAddr = new string[m_iNumberOfScanners];

			// An out-of-range stored slave id falls back to 0. With zero slaves the slave windows
			// name no slave.
			if (m_iActiveSlaveId < 0 || m_iActiveSlaveId > m_iNumberOfSlaves - 1)
				m_iActiveSlaveId = 0;
			svc.GetSlavesInformation(SlaveName, SlaveAddr, ScannerName, ScannerAddr,
				out ControllerName, out ControllerAddr);
			string activeSlaveName = m_iNumberOfSlaves > 0 ? SlaveName[m_iActiveSlaveId] : "";

			// ------ Build Run Genius on node menu entries ------

			// number of menu entries available

			int iNumberOfMenuEntries = 2 + m_iNumberOfSlaves + (m_iNumberOfScanners > 0 ? 2 : 0) + (m_iNumberOfSlaves > 1 && ControllerName.Length > 0 ? 2 : 0);
			// The size is 2 plus the slave count, plus 2 for a separator and a scanner-cluster
			// entry when scanners exist, plus 2 for a separator and a controller entry when there
			// are at least two slaves and a controller name. Example: 3 slaves, 1 scanner and a
			// controller give 2+3+2+2 = 9 entries, filled exactly by the i0 counter below.
			// Separator slots leave their GeniusAddr and GeniusPort entries null.
			RunGeniusOnMenuItem = new MenuItem[iNumberOfMenuEntries];
			GeniusAddr = new string[iNumberOfMenuEntries];
			GeniusPort = new string[iNumberOfMenuEntries];
			int i0 = 0;

			// first element
			RunGeniusOnMenuItem[i0] = new MenuItem();
			RunGeniusOnMenuItem[i0].Index = 0;
			RunGeniusOnMenuItem[i0].Text = @"Decoding System...";
			RunGeniusOnMenuItem[i0].Click += new EventHandler(this.RunGeniusOnMenuItem_Click);
			GeniusAddr[i0] = "LocalHost";
			GeniusPort[i0++] = DecoderGeniusSoket.ToString();

			// second element
			RunGeniusOnMenuItem[i0] = new MenuItem();
			RunGeniusOnMenuItem[i0].Index = 1;
			RunGeniusOnMenuItem[i0++].Text = @"-";

			// all other slaves
			for (i=0; i < m_iNumberOfSlaves; i++)
			{
				RunGeniusOnMenuItem[i0] = new MenuItem();
				RunGeniusOnMenuItem[i0].Index = 0;
				RunGeniusOnMenuItem[i0].Text = SlaveName[i] + @" camera...";
				RunGeniusOnMenuItem[i0].Click += new EventHandler(this.RunGeniusOnMenuItem_Click);
				GeniusAddr[i0] = SlaveAddr[i];
				GeniusPort[i0++] = CameraGeniusSoket.ToString();
			}

			// add one more entry in case we are not alone, with no listed scanner
			if (m_iNumberOfScanners > 0)
			{
				RunGeniusOnMenuItem[i0] = new MenuItem();
				RunGeniusOnMenuItem[i0].Index = 1;
				RunGeniusOnMenuItem[i0++].Text = @"-";

				RunGeniusOnMenuItem[i0] = new MenuItem();
				RunGeniusOnMenuItem[i0].Index = 0;
				RunGeniusOnMenuItem[i0].Text = @"Scanner cluster...";
				RunGeniusOnMenuItem[i0].Click += new EventHandler(this.RunGeniusOnMenuItem_Click);
				GeniusAddr[i0] = "LocalHost";
				GeniusPort[i0++] = "51239";
			}

			// add master controller if there are more then a single board
			if (m_iNumberOfSlaves > 1 && ControllerName.Length > 0)
			{
				RunGeniusOnMenuItem[i0] = new MenuItem();
				RunGeniusOnMenuItem[i0].Index = 1;
				RunGeniusOnMenuItem[i0++].Text = @"-";

				RunGeniusOnMenuItem[i0] = new MenuItem();
				RunGeniusOnMenuItem[i0].Index = 0;
				RunGeniusOnMenuItem[i0].Text = ControllerName + @"...";
				RunGeniusOnMenuItem[i0].Click += new EventHandler(this.RunGeniusOnMenuItem_Click);
				GeniusAddr[i0] = ControllerAddr;
				GeniusPort[i0++] = ControllerGeniusSoket.ToString();
			}

			// Entries are added in array order, so the array index that RunGeniusOnMenuItem_Click
			// finds for a clicked item matches its address and port slots.
			for (i=0; i < RunGeniusOnMenuItem.Length; i++)
				menuRunGeniusOnNode.MenuItems.Add(RunGeniusOnMenuItem[i]);


			// child packages results window
			m_ChildPkgResults = new Terminal(this, m_Settings, "Decode Results");
			m_ChildPkgResults.Icon = m_Icons[(int)ProprietaryIcons.barcode];
			m_ChildPkgResults.MenuEntry = menuWindowsDecodeResult;
			m_ChildPkgResults.ToolbarBtn = btnDecodeResults;
			m_ChildPkgResults.Text = "Decode Results";
			m_ChildPkgResults.LoadConfig(m_Settings);

			// child statistic window configuration
			m_ChildStatistics = new Statistics(this, m_Settings);
			m_ChildStatistics.Icon = m_Icons[(int)ProprietaryIcons.dllogo];
			m_ChildStatistics.MenuEntry = menuWindowsStatistics;
			m_ChildStatistics.ToolbarBtn = btnStatistics;

			m_ChildStatus = new StatusInfo(this, m_Settings, m_iNumberOfSlaves, SlaveName, svc);
			m_ChildStatus.Icon = m_Icons[(int)ProprietaryIcons.dllogo];
			m_ChildStatus.MenuEntry = menuWindowsStatusInformation;
			m_ChildStatus.ToolbarBtn = btnStatus;

			this.Icon = m_Icons[(int)ProprietaryIcons.dllogo];

			// slave objects ids list
			for (i=0; i < m_iNumberOfSlaves; i++)
			{
				MenuItem item = new MenuItem(SlaveName[i]);

				// Each slave item goes in at position i, which equals its slave index, because
				// SlaveContextMenuItemClick takes the clicked item's Index as the new active
				// slave.
				m_contextMenuSlaveIds.MenuItems.Add(i, item);
				m_contextMenuSlaveIds.MenuItems[i].Click += new EventHandler(this.SlaveContextMenuItemClick);

				// A clone is used because one MenuItem instance cannot sit in two menus.
				menuWindowsCurrActiveSlave.MenuItems.Add(i, item.CloneMenu());
				menuWindowsCurrActiveSlave.MenuItems[i].Click += new EventHandler(this.SlaveContextMenuItemClick);
			}

			// slave child objects, with each one its own child and menu entry
			m_SlConveyorView = new View(this, m_Settings, "SlConveyor", CONV_VIEW_DUMMY_WIDTH, CONV_VIEW_DUMMY_HEIGHT);
			m_SlConveyorView.MenuEntry = menuWindowsSlConveyorView;
			m_SlConveyorView.ToolbarBtn = btnSlaveConveyor;
			m_SlConveyorView.Text = string.Format("{0} Conveyor View", activeSlaveName);
			m_SlConveyorView.Icon = m_Icons[(int)ProprietaryIcons.imageview];
			m_SlConveyorView.LoadConfig(m_Settings);

			m_SlSymbolView = new View(this, m_Settings, "SlSymbol", 350, 400);
			m_SlSymbolView.MenuEntry = menuWindowsSlSymbolView;
			m_SlSymbolView.ToolbarBtn = btnSlaveSymbol;
			m_SlSymbolView.Text = string.Format("{0} Symbol View", activeSlaveName);
			m_SlSymbolView.Icon = m_Icons[(int)ProprietaryIcons.barcode];
			m_SlSymbolView.LoadConfig(m_Settings);
         
			m_SlFrameResults = new Terminal(this, m_Settings, "SlFrames");
			m_SlFrameResults.MenuEntry = menuWindowsSlFrameResults;
			m_SlFrameResults.ToolbarBtn = btnSlaveResults;
			m_SlFrameResults.Text = string.Format("{0} Frame Results", activeSlaveName);
			m_SlFrameResults.Icon = m_Icons[(int)ProprietaryIcons.eye];
			m_SlFrameResults.LoadConfig(m_Settings);

			m_SettingDlg = new SettingsDlg(m_Settings);
			m_SettingDlg.Visible = false;
			LoadMainBackground();

			// buttons and menu item state.
			menuStopProcessing.Enabled = false;

			// Check marks and toggle states follow the stored slave only when it is in range. With
			// no slaves, the three slave toggles are released.
			if (m_iActiveSlaveId >= 0 && m_iActiveSlaveId < m_iNumberOfSlaves)
			{
				m_contextMenuSlaveIds.MenuItems[m_iActiveSlaveId].Checked = true;
				menuWindowsCurrActiveSlave.MenuItems[m_iActiveSlaveId].Checked = true;

				menuWindowsSlConveyorView.Checked = btnSlaveConveyor.Pushed = m_SlConveyorView.Visible;
				menuWindowsSlFrameResults.Checked = btnSlaveResults.Pushed = m_SlFrameResults.Visible;
				menuWindowsSlSymbolView.Checked = btnSlaveSymbol.Pushed = m_SlSymbolView.Visible;
				m_contextMenuSlaveIds.MenuItems[m_iActiveSlaveId].Checked = true;
			}
			else
				btnSlaveConveyor.Pushed = btnSlaveSymbol.Pushed = btnSlaveResults.Pushed = false;
			m_ChildStatistics.LoadConfig(m_Settings);
			menuWindowsStatistics.Checked = btnStatistics.Pushed = m_ChildStatistics.Visible;
			m_ChildPkgResults.LoadConfig(m_Settings);
			menuWindowsDecodeResult.Checked = btnDecodeResults.Pushed = m_ChildPkgResults.Visible;
			// The status window's width is cached around LoadConfig and put back. Its stored width
			// is therefore not applied, while the rest of its stored state is.
			int cachedWindowWidth = m_ChildStatus.Width;
			m_ChildStatus.LoadConfig(m_Settings);
			menuWindowsStatusInformation.Checked = btnStatus.Pushed = m_ChildStatus.Visible;
			m_ChildStatus.Width = cachedWindowWidth;

			m_ChildAbout.Hide();
			m_ChildStatistics.Initialize(svc);
			// Registered after the first Initialize, so a later reconnect reruns it through
			// BeginInvoke in timerDllStatus_Tick.
			m_stasreloaddelegate += new ReLoadStatisticsDelegate(m_ChildStatistics.Initialize);
			svc.RegisterDelegates();
			// Sends the active slave and every view's visibility to the service once all windows
			// exist.
			UpdateObservers();
			m_OldCursorPosition = Cursor.Position;

			//  create send half file dialog window 
			// use only one instance of this for all cameras and all restores
			CameraRestore = new TCameraRestore(this, svc, m_Settings, SlaveName, SlaveAddr, CameraGeniusSoket);


			// The TCameraRestore just created is shared by the Tools menu, DoCameraRestore and the
			// backup window. Setting the flag defers its first restore to the next timerDllStatus
			// tick.
			this.CameraRestoreToBeDone = true;
		}

		/// <summary>
		/// Any failure to load the image, such as a missing or unreadable file, clears the
		/// background instead of throwing.
		/// </summary>
		private void LoadMainBackground()
		{
			try
			{
				BackgroundImage = Image.FromFile(m_SettingDlg.BkgImgFName);
			}
			catch
			{
				BackgroundImage = null;
			}
		}

		/// <summary>
		/// Selecting the slave that is already active skips the retitling and clearing, but still
		/// resends the slave id and visibility. A new selection re-syncs the toggles with the
		/// views' Visible state, moves the check mark in both slave menus, retitles the three views
		/// and clears them so nothing from the previous slave stays shown.
		/// </summary>
		private void SlaveContextMenuItemClick(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem) sender;

			if (item.Index != m_iActiveSlaveId)
			{
				m_iActiveSlaveId = item.Index;
				menuWindowsSlConveyorView.Checked = btnSlaveConveyor.Pushed = m_SlConveyorView.Visible;
				menuWindowsSlFrameResults.Checked = btnSlaveResults.Pushed = m_SlFrameResults.Visible;
				menuWindowsSlSymbolView.Checked = btnSlaveSymbol.Pushed = m_SlSymbolView.Visible;

				for (int i=0; i < m_iNumberOfSlaves; i++)
				{
					m_contextMenuSlaveIds.MenuItems[i].Checked = i == m_iActiveSlaveId;
					menuWindowsCurrActiveSlave.MenuItems[i].Checked = i == m_iActiveSlaveId;
				}

				m_SlConveyorView.Text = string.Format("{0} Conveyor View", SlaveName[m_iActiveSlaveId]);
				m_SlSymbolView.Text = string.Format("{0} Symbol View", SlaveName[m_iActiveSlaveId]);
				m_SlFrameResults.Text = string.Format("{0} Frame Results", SlaveName[m_iActiveSlaveId]);
			
				m_SlFrameResults.Clear();
				m_SlConveyorView.Clear();
				m_SlSymbolView.Clear();
			}

			// clear all windows and update all events
			svc.CurrListeningSlaveId = m_iActiveSlaveId;
			UpdateObservers();		
		}

		/// <summary>
		/// Item positions map to toolbar buttons: 0 decode results, 1 status, 2 statistics, and 6
		/// to 8 the slave views. The button is toggled first and then passed on, because
		/// m_toolBar_ButtonClick sets visibility from Pushed. Position 9 opens the image buffer
		/// dialog; the default separator argument then matches no branch, so only UpdateObservers
		/// runs.
		/// </summary>
		private void WindowsMenu_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem) sender;
			ToolBarButtonClickEventArgs a = new ToolBarButtonClickEventArgs(this.btnSeparator1);

			switch (item.Index)
			{
				case 0:
					btnDecodeResults.Pushed = !btnDecodeResults.Pushed;
					a.Button = btnDecodeResults;
					break;
				case 1:
					btnStatus.Pushed = !btnStatus.Pushed;
					a.Button = btnStatus;
					break;
				case 2:
					btnStatistics.Pushed = !btnStatistics.Pushed;
					a.Button = btnStatistics;
					break;
				case 6:
					btnSlaveConveyor.Pushed = !btnSlaveConveyor.Pushed;
					a.Button = btnSlaveConveyor;
					break;
				case 7:
					btnSlaveSymbol.Pushed = !btnSlaveSymbol.Pushed;
					a.Button = btnSlaveSymbol;
					break;
				case 8:
					btnSlaveResults.Pushed = !btnSlaveResults.Pushed;
					a.Button = btnSlaveResults;
					break;
				case 9:
					ImageBufferView();
					break;
			}

			m_toolBar_ButtonClick(sender, a);
		}

		#endregion

		#region Processing Key functions 

		/// <summary>
		/// Sets the toggle pair so that only Start appears pushed, then asks the service to start.
		/// AcquireFrame passes true for a single frame.
		/// </summary>
		public void StartProcessing( bool SingleFrame)
		{
			btnStart.Pushed = true;
			btnStop.Pushed = false;
			svc.Start(SingleFrame);
		}

		public void StopProcessing()
		{
			btnStop.Pushed = true;
			btnStart.Pushed = false;
			svc.Stop();
		}

		public GenericWindow acquiringFrameAbort = null;
		/// <summary>
		/// Restarts processing in single-frame mode and blocks on a modal abort window. The window
		/// can be closed by the user, by timerDllStatus_Tick when the DLL leaves Processing and
		/// Starting, or by ImageBufferView. The last two also set the field to null, hence the null
		/// check after ShowDialog. ExitingGUI true ends the application.
		/// </summary>
		public void AcquireFrame()
		{
			StopProcessing();
			StartProcessing(true);

			string msg = "In case the Frame Acquire procedure hangs the system (e.g; if conveyor is halted during the operation) you can still abort the operation by clicking the button below.";

			// The window object is reused while the field still holds it, and recreated after a
			// tick or the image view has cleared it.
			if (acquiringFrameAbort == null)
				acquiringFrameAbort = new GenericWindow(this, "AcquiringFrame Abort", msg);

			acquiringFrameAbort.ShowDialog();
			if (acquiringFrameAbort != null && acquiringFrameAbort.ExitingGUI)
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// Hides any pending abort window while the modal image view is open and closes it
		/// afterwards, so the next AcquireFrame creates a new one. Returns 0 when the view closes
		/// with OK, otherwise -1.
		/// </summary>
		public int ImageBufferView()
		{
			if(acquiringFrameAbort != null)
				acquiringFrameAbort.Hide();

			DialogResult result;
			ImgView view = new ImgView(m_Settings);
				
			result = view.ShowDialog(m_iActiveSlaveId, svc);

			if(acquiringFrameAbort != null)
				acquiringFrameAbort.Close();

			acquiringFrameAbort = null;

			return ((result == DialogResult.OK) ? 0 : -1);
		}

		/// <summary>
		/// Two confirmations are needed, each defaulting to No, before svc.Shutdown runs. The
		/// result is 1 only in that case and 0 otherwise; m_toolBar_ButtonClick releases the
		/// Shutdown button on 0.
		/// </summary>
		public int Shutdown(int iShutDownMode)
		{
			DialogResult result;
			int iRet = 0; // assume shutdown main causes process to close

			// ask and confirm
			result = MessageBox.Show("\n\rAre you sure you want to SHUT DOWN the system?\n\r", ".:: WARNING ::.", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (result == DialogResult.Yes)
			{
				result = MessageBox.Show("\n\rAre you ABSOLUTELY SURE you whant to shut down the system?\n\r", ".:: WARNING ::.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.Yes)
				{
					// Runs shutdown procedure
					svc.Shutdown();
					iRet = 1;
				}
			}
			
			return iRet;
		}

		#endregion

		#region Genius Interaction methods 
		/// <summary>
		/// Runs Velrara graphical interface on specified node
		/// </summary>
		/// <param name="HostName">IP address or host name in which to connect Genius to</param>
		/// <param name="HostPort">Port in which service is available at target node</param>
		private void RunGenius(string HostName, string HostPort)
		{
			RegistryKey key;
			string GeniusPath;
			StreamReader SR = null;
            String key1 = null;
            try
			{
				// Only the first line of the authentication file is used as the key. If the file
				// is missing or empty, key1 stays null and the user is prompted. Any other read error
				// aborts quietly.
				SR = new StreamReader(GENIUS_AUTHENTICATION_FILE);
				key1 = SR.ReadLine();
			} 
			catch(System.IO.FileNotFoundException){}
			catch (System.Exception) 
			{
				return;
			}
			finally
			{
				if (SR != null)
					SR.Close();
			}

			if (key1 == null)
			{
				GeniusAuthentication authen = new GeniusAuthentication();
				authen.ShowDialog();
                if (!authen.runGenius)
                    return;
                // When the user asks to remember, the key is written to the authentication file,
                // replacing its old content. Later calls then skip the dialog until menuExit_Click
                // deletes the file.
                key1 = String.Copy(authen.key);
                if (authen.rememberAuthentication)
                {
                    FileStream FileOut = new FileStream(GENIUS_AUTHENTICATION_FILE, FileMode.Create, FileAccess.ReadWrite);
                    StreamWriter SWOut = new StreamWriter(FileOut);
                    SWOut.WriteLine(key1);
                    SWOut.Close();
                    FileOut.Close();
                }
			}
			
			if (HostName == "0.0.0.0")
			{
				MessageBox.Show("Bad IP address");
				return;
			}

			// The resolved entry is not kept. The lookup only rejects names that cannot be
			// resolved, and shows the resolver's message.
			try
			{
				//Attempt to resolve the given hostname into an IP address
				IPHostEntry host = Dns.GetHostEntry(HostName); 
			}
			catch (Exception e)
			{
				//Output error message
				MessageBox.Show(e.Message);
				return;
			}

			// look for Genius installation
			try
			{
				// OpenSubKey returns null when the key is absent, so the GetValue call throws and
				// ends in the same message as any other failure.
				key = Registry.ClassesRoot.OpenSubKey(@"CLSID\{C07788CA-5A27-4062-8305-06C085074348}\LocalServer32");
				GeniusPath = (string) key.GetValue("");
				key.Close();
			}
			catch (Exception)
			{
				MessageBox.Show("Please make sure the following conditions are met:\n\r\n\r" + 
					"- Genius is properly installed on this computer\n\r\n\r" + 
					"- Genius program has been run before and the Communication configuration\n\r  found under 'Tools->Options->Communication...' has been changed to TCPIP",
					"There was a problem in trying to run Genius", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// set up appropriate settings in registry, for the specified host and port
			try
			{
				// Opened writable. A missing Options key also gives null and leads to the same
				// message.
				key = Registry.CurrentUser.OpenSubKey(@"Software\VB and VBA Program Settings\Genius\Options", true);
				key.SetValue("IPAddress", HostName);
				key.SetValue("IPPort", HostPort);
				key.SetValue("TransportType", "1");
				key.Close();
			}
			catch (Exception)
			{
				MessageBox.Show("Please make sure the following conditions are met:\n\r\n\r" + 
					"- Genius is properly installed on this computer\n\r\n\r" + 
					"- Genius program has been run before and the Communication configuration\n\r  found under 'Tools->Options->Communication...' has been changed to TCPIP",
					"There was a problem in trying to run Genius", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

		
			Process process = new Process();
			
			process.StartInfo.FileName = GeniusPath;
			process.StartInfo.Arguments = key1;
			process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;

			try
			{

				//Start the process.
				process.Start();
			}
			catch (Exception e)
			{
				//Output error message
				MessageBox.Show(e.Message);
			}
		}

		#endregion

		#region Menu and buttons events handler 
	
		/// <summary>
		/// Node tables filled in Load. The four slave and scanner arrays come from
		/// GetSlavesInformation, and GeniusAddr and GeniusPort are kept in step with
		/// RunGeniusOnMenuItem.
		/// </summary>
		public string[] SlaveName,SlaveAddr, ScannerName, ScannerAddr;
		public string ControllerName, ControllerAddr;
		public MenuItem[] RunGeniusOnMenuItem;
		public string[] GeniusAddr, GeniusPort;

		/// <summary>
		/// Positions 0, 1 and 5 toggle Start, Stop and Shutdown and pass them on. Position 3 runs
		/// AcquireFrame, which blocks until its abort window closes; the separator argument then
		/// only triggers UpdateObservers. Exit has its own handler.
		/// </summary>
		private void ProcessingMenu_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem) sender;
			ToolBarButtonClickEventArgs a = new ToolBarButtonClickEventArgs(this.btnSeparator1);

			switch (item.Index)
			{
				case 0:
					btnStart.Pushed = !btnStart.Pushed;
					a.Button = btnStart;
					break;
				case 1:
					btnStop.Pushed = !btnStop.Pushed;
					a.Button = btnStop;
					break;
				case 3:
					AcquireFrame();
					break;
				case 5:
					btnShutdown.Pushed = !btnShutdown.Pushed;
					a.Button = btnShutdown;
					break;
			}

			m_toolBar_ButtonClick(sender, a);
		}

		/// <summary>
		/// The Run-on-node parent item sits at position 0, which leaves the separator argument in
		/// place, so that click only resends UpdateObservers.
		/// </summary>
		private void ToolsMenu_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem) sender;
			ToolBarButtonClickEventArgs a = new ToolBarButtonClickEventArgs(this.btnSeparator1);

			switch (item.Index)
			{
				case 0:
					break;
				case 1:
					break;
				case 2:
					break;
				case 3:
					break;
				case 9:
					a.Button = btnSettings;
					break;
			}

			m_toolBar_ButtonClick(sender, a);
		}

		/// <summary>
		/// On an OK result the background image is reloaded from the file name held by the dialog.
		/// </summary>
		private void Customize_Click(object sender, System.EventArgs e)
		{
			if (this.m_SettingDlg.ShowDialog(this) == DialogResult.OK) 
			{
				LoadMainBackground();
			}
		}


		/// <summary>
		/// Central dispatcher for toolbar and menu actions. A toggle button has already flipped
		/// Pushed when this runs, so each window branch copies Pushed into Visible and then copies
		/// Visible into the menu check mark. Start and Stop release each other. Every call ends in
		/// UpdateObservers, including one with a button that matches no branch.
		/// </summary>
		private void m_toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button == btnStart)
			{
				btnStop.Pushed = false;
				StartProcessing(false);
			}
			else if (e.Button == btnStop) 
			{
				btnStart.Pushed = false;
				StopProcessing();
			}
			else if (e.Button == btnShutdown)
			{
				// Released when Shutdown returns 0, which happens when the user declined either
				// confirmation.
				if (Shutdown(0) == 0)
					btnShutdown.Pushed = false;
			}
			else if (e.Button == btnStatistics)
			{
				m_ChildStatistics.Visible = btnStatistics.Pushed;
				this.menuWindowsStatistics.Checked = m_ChildStatistics.Visible;
			}
			else if (e.Button == btnDecodeResults)
			{
				m_ChildPkgResults.Visible = btnDecodeResults.Pushed;
				this.menuWindowsDecodeResult.Checked = m_ChildPkgResults.Visible;
			}
			else if (e.Button == btnStatus)
			{
				m_ChildStatus.Visible = btnStatus.Pushed;
				this.menuWindowsStatusInformation.Checked = m_ChildStatus.Visible;
			}
			else if (e.Button == btnSlaveConveyor)
			{
				m_SlConveyorView.Visible = btnSlaveConveyor.Pushed;
				menuWindowsSlConveyorView.Checked = m_SlConveyorView.Visible;
			}
			else if (e.Button == btnSlaveResults)
			{
				m_SlFrameResults.Visible = btnSlaveResults.Pushed;
				menuWindowsSlFrameResults.Checked = m_SlFrameResults.Visible;
			}
			else if (e.Button == btnSlaveSymbol)
			{
				m_SlSymbolView.Visible = btnSlaveSymbol.Pushed;
				menuWindowsSlSymbolView.Checked = m_SlSymbolView.Visible;
			}
			else if (e.Button == btnSettings)
			{
				if (this.m_SettingDlg.ShowDialog(this) == DialogResult.OK)
				{
					LoadMainBackground();
				}
			}
			else if (e.Button == btnClearPkgResults)
			{
				m_ChildPkgResults.Clear();
			}
			
			UpdateObservers();
		}

		#endregion

		#region Observers methods 

		/// <summary>
		/// Sends the service the active slave and the visibility of all six views, then asks it to
		/// update its event mask. It is called after every dispatcher action and every slave
		/// change.
		/// </summary>
		public void UpdateObservers()
		{
			svc.CurrListeningSlaveId = m_iActiveSlaveId;
			svc.PkgResultsVisibleChanged(m_ChildPkgResults.Visible);
			svc.StatusInfoVisibleChanged(m_ChildStatus.Visible);
			svc.StatisticsVisibleChanged(m_ChildStatistics.Visible);
			svc.ActiveSlaveDecodesVisibleChanged(m_SlFrameResults.Visible);
			svc.ActiveSlaveConveyorVisibleChanged(m_SlConveyorView.Visible);
			svc.ActiveSlaveSymbolVisibleChanged(m_SlSymbolView.Visible);
			svc.UpdateEventsMask();
		}

		#endregion

		/// <summary>
		/// The status timer is stopped first, so no tick runs its relaunch or restore logic during
		/// the disconnect. Closing is never cancelled.
		/// </summary>
		private void SELLANEXMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timerDllStatus.Stop();

			// disconnect
			if (svc.Status != CoreService.TServiceStatus.Disconnected)
				svc.Disconnect();

			e.Cancel = false;
			// A start that Load refused ends before the child windows exist: nothing to save.
			if (m_ChildPkgResults == null) return;

			// close child windows, and save status
			m_ChildPkgResults.StoreConfig(m_Settings);
			m_ChildStatistics.StoreConfig(m_Settings);
			m_ChildStatus.StoreConfig(m_Settings);
			m_SlConveyorView.StoreConfig(m_Settings);
			m_SlSymbolView.StoreConfig(m_Settings);
			m_SlFrameResults.StoreConfig(m_Settings);
			StoreConfig(m_Settings);

			if (HelpViewerProcess != null)
			{
				// CloseMainWindow is followed at once by Kill, so the viewer gets no time to close
				// gracefully. A viewer that has gone, or never started, has nothing to close.
				try
				{
					HelpViewerProcess.CloseMainWindow();
					HelpViewerProcess.Kill();
				}
				catch (InvalidOperationException)
				{
				}
				HelpViewerProcess = null;
			}

		}

		/// <summary>
		/// Shows the same splash object that Connect used at start-up; Load set its message from
		/// the version text.
		/// </summary>
		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			m_ChildAbout.Show();
		}

		private void menuExit_Click(object sender, System.EventArgs e)
		{
			// The remembered key is deleted only on this path. Closing the window any other way
			// keeps the file.
			File.Delete(GENIUS_AUTHENTICATION_FILE);
			this.Close();
		}

		private void SELLANEXMain_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// With KeyPreview on, marking every KeyPress as handled keeps typed characters from
			// reaching child controls. KeyDown still runs, and that is where F1 is caught.
			e.Handled = true;
		}

		private void SELLANEXMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				e.Handled = true;
				ShowHelp();
			}
		}

		/// <summary>
		/// Connects to Genius
		/// </summary>
		private void RunGeniusOnMenuItem_Click(object sender, System.EventArgs e)
		{
			// Linear search for the clicked item. Its position is the same index into GeniusAddr
			// and GeniusPort. Separators have no Click handler, so any item that reaches here has
			// a slot that Load filled.
			MenuItem item = (MenuItem) sender;
			int i;

			for (i=0; i < this.RunGeniusOnMenuItem.Length && this.RunGeniusOnMenuItem[i] != item; i++);
			this.RunGenius(this.GeniusAddr[i], this.GeniusPort[i]);
		}

		/// <summary>
		/// Resets log files
		/// </summary>
		private void menuResetLogFiles_Click(object sender, System.EventArgs e)
		{
			svc.ResetLog();
		}

		/// <summary>
		/// Reset statistics counters on board
		/// </summary>
		private void menuResetStatistics_Click(object sender, System.EventArgs e)
		{
			svc.ResetStatistics();
		}

		/// <summary>
		/// Reset statistics log
		/// </summary>
		private void menuResetStatisticsLog_Click(object sender, System.EventArgs e)
		{
			svc.ResetStatisticsLog();
		}
		
		/// <summary>
		/// Create a new system backup of all configurable settings on flash memone
		/// </summary>
		private void menuSystemBackup_Click(object sender, System.EventArgs e)
		{
			// The device list holds one camera per slave, then the controller when there are at
			// least two slaves and a controller name, then the local decoding system last. This
			// order differs from the Run-on-node menu, where the decoding system comes first.
			// BackupStatus gets names, addresses, ports and selection flags in the same index
			// order.
			int i,k, To_Save_Code = 0;
			bool[] isSelectedDevices;

			// Example: 3 slaves and a controller give n = 3+2 = 5, and the loops below leave i
			// equal to 5, so the selection array covers every listed device.
			int n = (this.SlaveName.Length > 1 && this.ControllerName.Length != 0) ? this.SlaveName.Length +2 : this.SlaveName.Length +1;
			string[] names = new string[n];
			string[] addrs = new string[n];
			int[] sockets = new int[n];
			for(i=0; i < this.SlaveName.Length; i++)
			{
				names[i] = this.SlaveName[i] + " camera";
				addrs[i] = this.SlaveAddr[i];
				sockets[i] = CameraGeniusSoket;				
			}
			if (this.SlaveName.Length > 1 && this.ControllerName.Length != 0)
			{
				names[i] = this.ControllerName;
				addrs[i] = this.ControllerAddr;
				sockets[i] = ControllerGeniusSoket;
				i++;
			}
			names[i] = "Decoding system";
			addrs[i] = "LocalHost";
			sockets[i++] = DecoderGeniusSoket;

			BackupSelect SelectWhichDevices = new BackupSelect(svc, names);
			DialogResult result = SelectWhichDevices.ShowDialog();
			if (result != DialogResult.OK)
				return;

			// isSelectedDevice is asked for each position only after OK. Any other dialog result
			// returns before the backup window opens.
			isSelectedDevices = new bool[i];			
			for(k=0; k < i; k++)
			{
				if (SelectWhichDevices.isSelectedDevice(k))
				{
					isSelectedDevices[k] = true;
					To_Save_Code |= 0x0001 << k;
				}
				else
					isSelectedDevices[k] = false;
			}
			
			// Backup status form
			BackupStatus backupwindow = new BackupStatus(this.CameraRestore, svc, names, addrs, sockets, isSelectedDevices);
			backupwindow.ShowDialog();
		}

		/// <summary>
		/// Uses the same shared TCameraRestore that Load schedules for the first status tick.
		/// </summary>
		private void menuCameraRestore_Click(object sender, System.EventArgs e)
		{
			CameraRestore.DoCameraRestore();
		}

		public void DoCameraRestore(long SlaveNum)
		{
			CameraRestore.DoCameraRestore();
		}

		/// <summary>
		/// Windows moves a minimized window to -32000, so this check keeps minimized coordinates
		/// out of the stored bounds. The handler is wired to SizeChanged, Resize and Move.
		/// </summary>
		private void SELLANEXMain_SizeChanged(object sender, System.EventArgs e)
		{
			if (this.Top > -32000)
			{
				m_iLeft = this.Left;
				m_iTop = this.Top;
				m_iWidth = this.Width;
				m_iHeight = this.Height;
			}
		}

		/// <summary>
		/// Releases each pushed slave toggle and routes it through m_toolBar_ButtonClick, which
		/// hides the view and clears its menu check mark. Releasing must come before the call,
		/// because the dispatcher sets Visible from Pushed.
		/// </summary>
		private void SlaveWinTOutTimer_Tick(object sender, System.EventArgs e)
		{
			ToolBarButtonClickEventArgs args;
			if (btnSlaveResults.Pushed)
			{
				btnSlaveResults.Pushed = false;
				args = new ToolBarButtonClickEventArgs(btnSlaveResults);
				this.m_toolBar_ButtonClick(sender, args);
			}
			if (btnSlaveSymbol.Pushed)
			{
				btnSlaveSymbol.Pushed = false;
				args = new ToolBarButtonClickEventArgs(btnSlaveSymbol);
				this.m_toolBar_ButtonClick(sender, args);
			}
			if (btnSlaveConveyor.Pushed)
			{
				btnSlaveConveyor.Pushed = false;
				args = new ToolBarButtonClickEventArgs(btnSlaveConveyor);
				this.m_toolBar_ButtonClick(sender, args);
			}
		}


		/// <summary>
		/// Does the same saves as SELLANEXMain_Closing without closing the form. It needs Load to
		/// have built the child windows, since it does not check them for null.
		/// </summary>
		public void SELLANEXMain_SaveSettings()
		{
				// close child windows, and save status
			m_ChildPkgResults.StoreConfig(m_Settings);
			m_ChildStatistics.StoreConfig(m_Settings);
			m_ChildStatus.StoreConfig(m_Settings);
			m_SlConveyorView.StoreConfig(m_Settings);
			m_SlSymbolView.StoreConfig(m_Settings);
			m_SlFrameResults.StoreConfig(m_Settings);
			StoreConfig(m_Settings);
		}


		private void menuItemHelpIndex_Click(object sender, System.EventArgs e)
		{
			if(menuItem10.Enabled){
				OpenHelpOnTopic("index");
			}

		}

		/// <summary>
		/// Starts the PDF through its shell file association with the topic as the argument. A
		/// Win32Exception, for example when no viewer is associated, is reported in the status
		/// panel. The process object is kept so that Closing can end it, replacing any earlier one.
		/// </summary>
		private void OpenHelpOnTopic(string topic)
		{
			if(helpFileNameFullPath != null)
			{
				HelpViewerProcess = new Process();	
				HelpViewerProcess.StartInfo.FileName = this.helpFileNameFullPath;
				HelpViewerProcess.StartInfo.Arguments = topic;

				try
				{
					HelpViewerProcess.Start();
				}
				catch(System.ComponentModel.Win32Exception)
				{
					StatusMessage = "Help File open error";
				}
			}
		}


		#region ShowHelp methods 
		/// <summary>
		/// Does nothing when the constructor found no PDF, because that left the Help Index item
		/// disabled.
		/// </summary>
		public void ShowHelp()
		{
			if(menuItem10.Enabled){
				OpenHelpOnTopic("");// no parameter, let the viewer decide which index to open.	
			}
		}

		private void menuItemClearDecodeResultsWin_Click(object sender, System.EventArgs e)
		{
			this.m_ChildPkgResults.Clear();
		}

		public void ShowHelp(string paragraphToOpen)
		{
			MessageBox.Show(string.Format("Help handler would open manual on topic: '{0}'", paragraphToOpen), "Help Handle function");
		}

		#endregion

		/// <summary>
		/// This item is reachable only when MenuItem3_Popup has enabled it.
		/// </summary>
		private void menuSystemRestore_Click(object sender, System.EventArgs e)
		{
			svc.SystemRestore();
		}

		/// <summary>
		/// Recomputed each time Tools opens. System Restore is enabled only when the status panel
		/// reads exactly Stopped and the service reports an available backup.
		/// </summary>
		private void MenuItem3_Popup(object sender, System.EventArgs e)
		{
			this.menuSystemRestore.Enabled = this.StatusMessage.Equals("Stopped") && svc.GetIsBackupAvailable();
			
		}

	}
}
