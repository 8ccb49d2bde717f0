/*
 * Runs a step-by-step device setup wizard inside a host application as a COM-visible user control.
 * It connects to the current device over the configuration server's DLProtocol on SAP 51, lets the
 * user pick a setup procedure in a combo box, and drives that procedure through a SapProtocolClass
 * instance. Outgoing commands go from SapProtocolClass through onSendRequest to DLProtocol.Send.
 * Replies arrive through the IDLProtocolMonitor callbacks, are passed to the UI thread with
 * Invoke, and ResponseCallback hands each one to the handler for its type; those handlers write
 * text, update progress, reshape buttons and checkboxes or arm an oscilloscope run. Two WinForms
 * timers run alongside: a heartbeat that pings the device while connected, and a watchdog counted
 * by iPendingEnables that reports the link as lost when expected replies stop coming. Register
 * must run before OnLoad, and the exit paths all go through Cleanup, which restores the original
 * login level and releases the configuration server.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Threading;
using NVSSetup;

namespace NVSAddOn
{
	/// <summary>
	/// The fixed ProgId and Guid are the COM identity hosts use to create this control; the ProgID
	/// property returns the same full type name.
	/// </summary>
	[ProgId("NVSAddOn.AddOnControl"),
    Guid("D004A8E2-4383-3645-92E3-523974422094")]
	public class AddOnControl : System.Windows.Forms.UserControl, 
        DLAddOn.IAddOn, DLAddOn.IAddOnGUI, 
        ConfigManager.IDLProtocolMonitor, NVSSetup.IGenericAddOnControl, MivoVex.ITraceFunctions
	{
        #region Defines
        /// <summary>
        /// Watchdog period: while replies are still pending, 10 s without any non-heartbeat reply
        /// makes timerProtocolAlive_Tick treat the link as lost.
        /// </summary>
        private const int PROTOCOLTIMER_INTERVAL_MSECS = 10000;
        /// <summary>
        /// Gap between heartbeat sends while connected; the tick handler sends one heartbeat per
        /// tick.
        /// </summary>
        private const int HEARTBEATTIMER_INTERVAL_MSECS = 10000;
        /// <summary>
        /// Service access point passed to every DLProtocol.Connect call, by both Connect and
        /// ReconnectSync.
        /// </summary>
        private const byte m_Sap = 51;
        private const byte OscilloscopeRange = 0;
        private const string sLanguargeID = null;
        /// <summary>
        /// Delay in milliseconds before ReallyExit runs when Exit is pressed after a Save step.
        /// </summary>
        private const int WAIT_TO_EXIT = 5000;                                // ms to wait
        #endregion
        #region Form controls definition
        /// <summary>
        /// Owns the two WinForms timers created in InitializeComponent; Dispose(true) disposes them
        /// through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The four wizard buttons: their Functionality, not their caption or position, decides
        /// what ProcessingFormButtonClicked does, and CONTROL messages from the device can change
        /// it by changing the caption.
        /// </summary>
        private NVSSetup.LabelledButton Button1;
        private NVSSetup.LabelledButton Button2;
        private NVSSetup.LabelledButton Button3;
        private NVSSetup.LabelledButton Button4;
        private System.Windows.Forms.PictureBox picBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.CheckBox CheckBox1;
        private System.Windows.Forms.CheckBox CheckBox2;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.ComboBox m_ProcedureComboBox;
        private System.Windows.Forms.Label labelAdditionalSettings;
        private System.Windows.Forms.GroupBox m_groupBox;
        /// <summary>
        /// Read-only text area that receives all ITraceFunctions output while this control is the
        /// active form.
        /// </summary>
        private MivoVex.CRollBox m_txtBox;
        private System.Windows.Forms.CheckBox CheckBox3;
        private System.Windows.Forms.CheckBox CheckBox4;
        /// <summary>
        /// Watchdog that runs while protocol replies are outstanding; see iPendingEnables for when
        /// it starts and stops.
        /// </summary>
        private System.Windows.Forms.Timer timerProtocolAlive;
        private System.Windows.Forms.Timer timerHeartBeat;
        #endregion
        /// <summary>
        /// Set when a Save step is issued and cleared by StartSetup; while set, Exit waits and then
        /// synchronizes the device MIB in ReallyExit before unloading.
        /// </summary>
        private bool m_bGetConfigurationDataRequired;
        #region Variables and properties

        #region context formatting
        /// <summary>
        /// Fixed en-US culture, so the digital gain in OSCREQ messages always parses with a dot as
        /// decimal separator, whatever the user's locale.
        /// </summary>
        private System.Globalization.CultureInfo m_CultureInfo = new System.Globalization.CultureInfo("en-US");
        #endregion

        #region form displaying
        /// <summary>
        /// Slots indexed by ActiveWinIdx: slot 0 is this control (set in the constructor), slot 1
        /// the processing form created in OnLoad. RaiseForm walks every slot, so both must be
        /// filled before it runs.
        /// </summary>
        private System.Windows.Forms.ContainerControl[] appForms = new System.Windows.Forms.ContainerControl[2];
        /// <summary>
        /// Typed access to slot 1; the progress, graph, maxi-text and step-count handlers all write
        /// through it, so they need OnLoad to have run.
        /// </summary>
        public NVSSetup.ProcessingForm theProcessingForm
        {
            set
            {
                appForms[(int)ActiveWinIdx.Processing] = value;
            }
            get
            {
                return (NVSSetup.ProcessingForm)appForms[(int)ActiveWinIdx.Processing];
            }
        }
        /// <summary>
        /// The values double as indices into appForms and as the form numbers a CONTROL "form"
        /// message carries, so their order must not change.
        /// </summary>
        private enum ActiveWinIdx
        {
            Welcome,
            Processing
        }
        /// <summary>
        /// Typed access to slot 0, which always holds this control itself.
        /// </summary>
        public AddOnControl theWelcomeForm
        {
            get
            {
                return (AddOnControl)appForms[(int)ActiveWinIdx.Welcome];
            }
            set
            {
                appForms[(int)ActiveWinIdx.Welcome] = value;
            }
        }
        /// <summary>
        /// Form that PRINT, KO and error text goes to and whose controls CONTROL messages change;
        /// it starts as this control.
        /// </summary>
        private System.Windows.Forms.ContainerControl frmActive;
        /// <summary>
        /// The setter casts to ContainerControl, so only objects that are both ITraceFunctions and
        /// ContainerControls can be assigned.
        /// </summary>
        public MivoVex.ITraceFunctions ActiveForm
        {
            set
            {
                frmActive = (ContainerControl)value;
            }
            get
            {
                return (MivoVex.ITraceFunctions)frmActive;
            }
        }
        /// <summary>
        /// Controls of the active form; SetupControl searches this collection for the control a
        /// CONTROL message names.
        /// </summary>
        public Control.ControlCollection ActiveFormControls
        {
            get
            {
                return frmActive.Controls;
            }
        }
        /// <summary>
        /// Hides and disables every form in appForms, then shows, enables, activates, clears and
        /// raises the one at iFormIdx. Returns 0 on success and -1 if showing it throws, for
        /// example for an index outside appForms; in that case every form stays hidden.
        /// </summary>
        private int RaiseForm(ActiveWinIdx iFormIdx)
        {
            foreach (ContainerControl frm in appForms)
                frm.Enabled = frm.Visible = false;
            try
            {
                appForms[(int)iFormIdx].Enabled = appForms[(int)iFormIdx].Visible = true;
                ActiveForm = (MivoVex.ITraceFunctions)appForms[(int)iFormIdx];
                ActiveForm.ResetTextArea();
                ActiveForm.Raise();
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// A DISCREQ reply posts WM_DISCONNECTGENIUS instead of calling Disconnect directly, so the
        /// connection is closed from the message loop after ResponseCallback has returned.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if(m.Msg == User32DLLImports.WM_DISCONNECTGENIUS)
            {
                Disconnect();
            }
        }
        /// <summary>
        /// Runs on the UI thread through Invoke from DataReceived. Reads the pending bytes for
        /// m_hConnection, decodes them as ASCII, lets commMngr split the text into a response type
        /// (RespToken) and its remaining parameters (sTokResp), then calls the handler for that
        /// type.
        /// </summary>
        private void ResponseCallback(int iDataLen)
        {
            string sResp;
            string sTokResp;
            string sControlName;
            int iCurrStep, iTotSteps;

            SapProtocolClass.RespType RespToken = SapProtocolClass.RespType.UNK;
            sControlName = null;
            iCurrStep = iTotSteps = 0;

            Array receivedData = m_CfgSrv.DLProtocol.Receive(m_hConnection);

            sResp = enc.GetString((byte[])receivedData);

            sTokResp = commMngr.GetSetupRespType(ref RespToken, sResp);
            // Every reply except a heartbeat pushes the watchdog deadline back by a full interval,
            // so heartbeats alone cannot keep a stalled procedure from timing out.
            if (RespToken != SapProtocolClass.RespType.HEARTBEAT)
                RestartProtocolTimer();
            switch (RespToken)
            {
                case SapProtocolClass.RespType.AT:
                    AT_MsgRcvd();
                    break;
                case SapProtocolClass.RespType.OK:
                    OK_MsgRcvd();
                    break;
                case SapProtocolClass.RespType.PRINT:
                    PRINT_MsgRcvd(sTokResp);
                    break;
                // STEPCOMPL and PHASECOMPL carry one token, a percentage; sControlName is only a
                // scratch string here, and the handler parses it as a number.
                case SapProtocolClass.RespType.STEPCOMPL:
                    sTokResp = commMngr.GetNextToken(ref sControlName, sTokResp);
                    STEPCOMPL_MsgRcvd(sControlName);
                    break;
                case SapProtocolClass.RespType.PHASECOMPL:
                    sTokResp = commMngr.GetNextToken(ref sControlName, sTokResp);
                    PHASECOMPL_MsgRcvd(sControlName);
                    break;
                // CURRSTEP writes the current and total step back into these locals through the
                // ref parameters.
                case SapProtocolClass.RespType.CURRSTEP:
                    CURRSTEP_MsgRcvd(sTokResp, ref sControlName, ref iCurrStep, ref iTotSteps);
                    break;
                case SapProtocolClass.RespType.OSCREQ:
                    OSCREQD_MsgRcvd(sTokResp);
                    break;
                case SapProtocolClass.RespType.MAXITXT:
                    MAXITXT_MsgRcdv(sTokResp);
                    break;
                case SapProtocolClass.RespType.KO:
                    KO_MsgRcvd(sTokResp);
                    break;
                case SapProtocolClass.RespType.GRAPH:
                    GRAPH_MsgRcvd(sTokResp);
                    break;
                case SapProtocolClass.RespType.CONTROL:
                    CTRL_MsgRcvd(sTokResp);
                    break;
                case SapProtocolClass.RespType.DISCREQ:
                    DISCREQ_MsgRcvd();
                    break;
                case SapProtocolClass.RespType.HEARTBEAT:
                    HEARTBEAT_MsgRcvd();
                    break;
                // Unknown types receive the whole decoded reply, not only the part after the type.
                case SapProtocolClass.RespType.UNK:
                default:
                    UNKNOWN_MsgRcvd(sResp);
                    break;
            }
        }
        #endregion

        #region Nvision objs
        /// <summary>
        /// -1 means no open connection; the Connected callback sets the real handle and every
        /// disconnect path puts -1 back.
        /// </summary>
        private int m_hConnection = -1;
        /// <summary>
        /// Set true only by the Connected and Error callbacks; ReconnectSync waits on it, and
        /// onSendRequest reconnects first when it is false.
        /// </summary>
        private bool m_bConnected;
        /// <summary>
        /// True until the first Connected callback; only that first connection runs OnConnected,
        /// later ones only store the handle.
        /// </summary>
        private bool bFormLoading = true;
        private ConfigManager.TransportDeviceTypeEnum m_transportdevicetype;
        private SapProtocolClass commMngr;
        private NVSSetup.OscilloScopeMngr m_OscMngr;
        /// <summary>
        /// Set by an OSCREQ message so the next Next click runs the oscilloscope before executing
        /// the step; Back, Repeat, Skip, Stop and StartSetup clear it.
        /// </summary>
        private bool m_bOscRequiredBeforeContinuing;
        /// <summary>
        /// Parameter string built from the last OSCREQ, passed only to the first oscilloscope start
        /// after StartSetup.
        /// </summary>
        private string m_sOscCreatePars;
        #endregion
        #region CommMgr vars
        /// <summary>
        /// Used both to decode replies and to encode outgoing commands, so only ASCII text survives
        /// in either direction.
        /// </summary>
        private System.Text.ASCIIEncoding enc;
        #endregion
        #region Delegates
        public delegate void TraceMessageDelegateType(int len);
        public delegate void OnErrorMessageDelegateType(DLAddOn.TransportErrorEnum err);
        public delegate void ConnectedMessageDelegateType();

        /// <summary>
        /// Delegate instances handed to Control.Invoke, which runs them on the thread that owns
        /// this control's window handle.
        /// </summary>
        private TraceMessageDelegateType m_traceFn;
        private OnErrorMessageDelegateType m_OnError;
        private ConnectedMessageDelegateType m_OnConnected;

        #endregion
        #region static configuration objs
        private ConfigManager.IConfigServer m_IConfigSrv;
        /// <summary>
        /// Configuration server instance obtained from GetSingleInstance and given back with
        /// ReleaseInstance in Cleanup; it is null after Cleanup.
        /// </summary>
        private ConfigManager.ConfigServer m_CfgSrv;
        private ConfigManager.IConfigManager m_IConfigMngr;
        /// <summary>
        /// Login level read at construction; Register raises the level to service, and Unregister,
        /// Cleanup and ReallyExit put this value back.
        /// </summary>
        private ConfigManager.LoginLevelEnum originalLoginLvl;
        private short langID;
        #endregion

        #region toolbar variables
        private Bitmap toolbarBtnImage;
        #endregion

        #region addon interface data
        private string argument;
        private short currentclusteridx;
        private short currentdeviceidx;
        private DLAddOn.IDLProtocol dlproto;
        private bool multipleinstances;
        /// <summary>
        /// Host callback supplied by Register; OnLoad, the unload paths and the disconnect handler
        /// call it without a null check, so Register must run first.
        /// </summary>
        private DLAddOn.IAddOnMonitor m_AddOnMonitorCb;
        /// <summary>
        /// One-element buffer; set_SelectedDevicesIndexes copies only its first entry.
        /// </summary>
        private short[] selecteddevicesindexes;
        private bool closeonactivedevicechange;
        private string btntooltip;
        private bool modal;
        #endregion

        #region delayed exit
        /// <summary>
        /// One-shot thread-pool timer for the delayed Exit; its callback reaches the UI thread
        /// through Invoke.
        /// </summary>
        private System.Threading.Timer timerWaitToExit;
        private DelayedExitDelegate exitAction;
        #endregion

        /// <summary>
        /// Cursors a CONTROL "cursor" property may select; ApplyPropertiesToControl matches the
        /// value against the name taken from each cursor's ToString text.
        /// </summary>
        private System.Windows.Forms.Cursor[] CursorList = new System.Windows.Forms.Cursor[] { System.Windows.Forms.Cursors.Default, System.Windows.Forms.Cursors.WaitCursor };
        /// <summary>
        /// Cleared once the hidden double-click gesture has added INTERPIXEL, so that procedure is
        /// added at most once.
        /// </summary>
        private bool bEasterEggNotShown = true;

        /// <summary>
        /// Procedure chosen in the combo box and used by StartSetup; being static, it is shared by
        /// all instances of this control.
        /// </summary>
        private static SapProtocolClass.ProcType Proc;
        /// <summary>
        /// Checkbox state as 0 or 1, the form StartSetup sends to the device; assigning any value
        /// other than 1 unchecks the box.
        /// </summary>
        private int theCheckBox1
        {
            get
            {
                return CheckBox1.Checked ? 1 : 0;
            }
            set
            {
                CheckBox1.Checked = value == 1;
            }
        }
        private int theCheckBox2
        {
            get
            {
                return CheckBox2.Checked ? 1 : 0;
            }
            set
            {
                CheckBox2.Checked = value == 1;
            }
        }
        private int theCheckBox3
        {
            get
            {
                return CheckBox3.Checked ? 1 : 0;
            }
            set
            {
                CheckBox3.Checked = value == 1;
            }
        }
        private int theCheckBox4
        {
            get
            {
                return CheckBox4.Checked ? 1 : 0;
            }
            set
            {
                CheckBox4.Checked = value == 1;
            }
        }
        /// <summary>
        /// Count of expected replies. EnableProtocolTimer adds 2 for a setup start and 1 for other
        /// commands; each OK, KO or CURRSTEP takes one away. Example: StartSetup issues two
        /// commands and adds 2, and the second counted reply brings the count to 0 and stops the
        /// watchdog.
        /// </summary>
        private int iPendingEnables = 0;
        #endregion

        #region various objs
        /// <summary>
        /// en-US culture used to parse GRAPH values, so the decimal separator is a dot whatever the
        /// user's locale.
        /// </summary>
        private static CultureInfo protocolCulture = new CultureInfo("en-US");
        #endregion

        #region constructor
        /// <summary>
        /// Builds the UI, wires the timers and delegates, and acquires the configuration server.
        /// Any exception inside the try is swallowed, leaving the fields after the failing line
        /// (image, oscilloscope manager, delegates) unset; ActiveForm is still set.
        /// </summary>
        public AddOnControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            timerProtocolAlive.Interval = PROTOCOLTIMER_INTERVAL_MSECS;
            timerHeartBeat.Interval = HEARTBEATTIMER_INTERVAL_MSECS;
            timerHeartBeat.Tick += new EventHandler(this.timerHeartBeatTick);
            // Slot 0 (Welcome) is this control; slot 1 is filled in OnLoad.
            appForms[0] = this;
            // Setup button functionalities
            Button1.Functionality = NVSSetup.LabelledButton.BtnFunctionality.Back;
            // Roles assigned after InitializeComponent, which leaves all four buttons at None.
            Button2.Functionality = NVSSetup.LabelledButton.BtnFunctionality.Next;
            Button3.Functionality = NVSSetup.LabelledButton.BtnFunctionality.Skip;
            Button4.Functionality = NVSSetup.LabelledButton.BtnFunctionality.Cancel;

            enc = new ASCIIEncoding();

            //create config obj access
            try
            {
                if (m_IConfigMngr == null)
                    m_IConfigMngr = new ConfigServer.CConfigManagerClass();
            
                if (m_CfgSrv == null)
                    m_CfgSrv = m_IConfigMngr.GetSingleInstance(
                        System.Type.Missing,
                        System.Type.Missing);                    
                langID = m_CfgSrv.LanguageID;
                // Snapshot taken before Register changes the level, so the level in force before
                // the add-on started can be restored later.
                originalLoginLvl = m_CfgSrv.LoginLevel;

                if (m_IConfigSrv == null)
                    m_IConfigSrv = m_CfgSrv;

                //init structures fields
                currentdeviceidx = 0;

				//set callback
				m_traceFn += new TraceMessageDelegateType(this.ResponseCallback);

                //get ICON resource
                if (toolbarBtnImage == null)
                {
                    // The icon resource is turned into a bitmap once; the toolbar Picture property
                    // converts that bitmap for COM on each call.
                    Icon toolbarBtnIcon
                        = (Icon)NVSSetup.NVSResouces.ResourceManager.GetObject(
                        "ButtonIcon");
                    toolbarBtnImage = toolbarBtnIcon.ToBitmap();
                }

                //create class objs
                m_OscMngr = new NVSSetup.OscilloScopeMngr(m_CfgSrv);

                multipleinstances = false;
				selecteddevicesindexes = new short[1];
                closeonactivedevicechange = false;
				btntooltip = "Genius AddOn Toolbar Button ToolTip for .NET AddON";
                // Wired here so the IDLProtocolMonitor callbacks can Invoke OnConnected and
                // OnProtocolError.
                m_OnConnected += new ConnectedMessageDelegateType(this.OnConnected);
                m_OnError += new OnErrorMessageDelegateType(this.OnProtocolError);
            }
            catch (Exception)
            {
            }
            // Outside the try, so text output has a target even when configuration access failed.
            ActiveForm = this;
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. All four LabelledButtons are routed to ActionButtonClicked, and all
        /// four checkboxes to CheckBoxCheckedChanged, which the combo handler detaches and
        /// reattaches; button5 and button6 start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button5 = new System.Windows.Forms.Button();
            this.CheckBox1 = new System.Windows.Forms.CheckBox();
            this.CheckBox2 = new System.Windows.Forms.CheckBox();
            this.button6 = new System.Windows.Forms.Button();
            this.m_ProcedureComboBox = new System.Windows.Forms.ComboBox();
            this.labelAdditionalSettings = new System.Windows.Forms.Label();
            this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_txtBox = new MivoVex.CRollBox();
            this.CheckBox3 = new System.Windows.Forms.CheckBox();
            this.CheckBox4 = new System.Windows.Forms.CheckBox();
            this.timerProtocolAlive = new System.Windows.Forms.Timer(this.components);
            this.Button1 = new NVSSetup.LabelledButton();
            this.Button4 = new NVSSetup.LabelledButton();
            this.Button3 = new NVSSetup.LabelledButton();
            this.Button2 = new NVSSetup.LabelledButton();
            this.timerHeartBeat = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.m_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.Image = NVSSetup.NVSResouces.Genie;
            this.picBox.InitialImage = NVSSetup.NVSResouces.Genie;
            this.picBox.Location = new System.Drawing.Point(14, 61);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(270, 21);
            this.picBox.TabIndex = 3;
            this.picBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Setup Procedure:";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(209, 5);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 5;
            this.button5.Text = "button5";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Visible = false;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // CheckBox1
            // 
            this.CheckBox1.AutoSize = true;
            this.CheckBox1.Location = new System.Drawing.Point(321, 36);
            this.CheckBox1.Name = "CheckBox1";
            this.CheckBox1.Size = new System.Drawing.Size(79, 17);
            this.CheckBox1.TabIndex = 1;
            this.CheckBox1.Text = "checkbox1";
            this.CheckBox1.UseVisualStyleBackColor = true;
            this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // CheckBox2
            // 
            this.CheckBox2.AutoSize = true;
            this.CheckBox2.Location = new System.Drawing.Point(321, 65);
            this.CheckBox2.Name = "CheckBox2";
            this.CheckBox2.Size = new System.Drawing.Size(79, 17);
            this.CheckBox2.TabIndex = 2;
            this.CheckBox2.Text = "checkbox2";
            this.CheckBox2.UseVisualStyleBackColor = true;
            this.CheckBox2.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(117, 6);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(75, 23);
            this.button6.TabIndex = 8;
            this.button6.Text = "button6";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Visible = false;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // m_ProcedureComboBox
            // 
            this.m_ProcedureComboBox.DropDownHeight = 200;
            this.m_ProcedureComboBox.FormattingEnabled = true;
            this.m_ProcedureComboBox.IntegralHeight = false;
            this.m_ProcedureComboBox.Location = new System.Drawing.Point(14, 34);
            this.m_ProcedureComboBox.Name = "m_ProcedureComboBox";
            this.m_ProcedureComboBox.Size = new System.Drawing.Size(270, 21);
            this.m_ProcedureComboBox.TabIndex = 0;
            this.m_ProcedureComboBox.SelectedIndexChanged += new System.EventHandler(this.m_ProcedureComboBox_SelectedIndexChanged);
            // 
            // labelAdditionalSettings
            // 
            this.labelAdditionalSettings.AutoSize = true;
            this.labelAdditionalSettings.Location = new System.Drawing.Point(318, 11);
            this.labelAdditionalSettings.Name = "labelAdditionalSettings";
            this.labelAdditionalSettings.Size = new System.Drawing.Size(97, 13);
            this.labelAdditionalSettings.TabIndex = 10;
            this.labelAdditionalSettings.Text = "Additional Settings:";
            // 
            // m_groupBox
            // 
            this.m_groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBox.Controls.Add(this.m_txtBox);
            this.m_groupBox.Location = new System.Drawing.Point(11, 88);
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.Size = new System.Drawing.Size(697, 332);
            this.m_groupBox.TabIndex = 1;
            this.m_groupBox.TabStop = false;
            // 
            // m_txtBox
            // 
            this.m_txtBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtBox.BackColor = System.Drawing.SystemColors.Window;
            this.m_txtBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_txtBox.CausesValidation = false;
            this.m_txtBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_txtBox.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtBox.Location = new System.Drawing.Point(3, 10);
            this.m_txtBox.Name = "m_txtBox";
            this.m_txtBox.ReadOnly = true;
            this.m_txtBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.m_txtBox.Size = new System.Drawing.Size(691, 316);
            this.m_txtBox.TabIndex = 0;
            this.m_txtBox.Text = "\n";
            this.m_txtBox.WordWrap = false;
            // 
            // CheckBox3
            // 
            this.CheckBox3.AutoSize = true;
            this.CheckBox3.Location = new System.Drawing.Point(521, 36);
            this.CheckBox3.Name = "CheckBox3";
            this.CheckBox3.Size = new System.Drawing.Size(79, 17);
            this.CheckBox3.TabIndex = 1;
            this.CheckBox3.Text = "checkbox3";
            this.CheckBox3.UseVisualStyleBackColor = true;
            this.CheckBox3.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // CheckBox4
            // 
            this.CheckBox4.AutoSize = true;
            this.CheckBox4.Location = new System.Drawing.Point(521, 65);
            this.CheckBox4.Name = "CheckBox4";
            this.CheckBox4.Size = new System.Drawing.Size(79, 17);
            this.CheckBox4.TabIndex = 2;
            this.CheckBox4.Text = "checkbox4";
            this.CheckBox4.UseVisualStyleBackColor = true;
            this.CheckBox4.CheckedChanged += new System.EventHandler(this.CheckBoxCheckedChanged);
            // 
            // timerProtocolAlive
            // 
            this.timerProtocolAlive.Tick += new System.EventHandler(this.timerProtocolAlive_Tick);
            // 
            // Button1
            // 
            this.Button1.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
            this.Button1.Location = new System.Drawing.Point(11, 449);
            this.Button1.Name = "Button1";
            this.Button1.Size = new System.Drawing.Size(75, 23);
            this.Button1.TabIndex = 4;
            this.Button1.Text = "< &Back";
            this.Button1.UseVisualStyleBackColor = true;
            this.Button1.Click += new System.EventHandler(this.ActionButtonClicked);
            // 
            // Button4
            // 
            this.Button4.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
            this.Button4.Location = new System.Drawing.Point(630, 449);
            this.Button4.Name = "Button4";
            this.Button4.Size = new System.Drawing.Size(75, 23);
            this.Button4.TabIndex = 7;
            this.Button4.Text = "&Cancel";
            this.Button4.UseVisualStyleBackColor = true;
            this.Button4.Click += new System.EventHandler(this.ActionButtonClicked);
            // 
            // Button3
            // 
            this.Button3.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
            this.Button3.Location = new System.Drawing.Point(295, 449);
            this.Button3.Name = "Button3";
            this.Button3.Size = new System.Drawing.Size(75, 23);
            this.Button3.TabIndex = 5;
            this.Button3.Text = "&Skip >>";
            this.Button3.UseVisualStyleBackColor = true;
            this.Button3.Click += new System.EventHandler(this.ActionButtonClicked);
            // 
            // Button2
            // 
            this.Button2.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
            this.Button2.Location = new System.Drawing.Point(117, 449);
            this.Button2.Name = "Button2";
            this.Button2.Size = new System.Drawing.Size(75, 23);
            this.Button2.TabIndex = 3;
            this.Button2.Text = "&Next >";
            this.Button2.UseVisualStyleBackColor = true;
            this.Button2.Click += new System.EventHandler(this.ActionButtonClicked);
            // 
            // AddOnControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelAdditionalSettings);
            this.Controls.Add(this.m_ProcedureComboBox);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.CheckBox4);
            this.Controls.Add(this.CheckBox3);
            this.Controls.Add(this.CheckBox2);
            this.Controls.Add(this.CheckBox1);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.m_groupBox);
            this.Controls.Add(this.Button1);
            this.Controls.Add(this.Button4);
            this.Controls.Add(this.Button3);
            this.Controls.Add(this.Button2);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(720, 500);
            this.Name = "AddOnControl";
            this.Size = new System.Drawing.Size(720, 500);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AddOnControl_MouseDoubleClick);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.m_groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region connection management
        /// <summary>
        /// Stops the heartbeat, closes the connection only if one is open, then marks the state
        /// disconnected. If Close throws, the message is shown and m_bConnected and m_hConnection
        /// keep their values.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                DisableHeartBeatTimer();
                if (m_bConnected)
                    m_CfgSrv.DLProtocol.Close(m_hConnection);
                m_bConnected = false;
                m_hConnection = -1;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// Requests a connection and then sleeps in 100 ms steps, with no timeout, until
        /// m_bConnected turns true. The Error callback also sets that flag, so a failed attempt
        /// ends the wait too. It restarts the heartbeat itself because OnConnected runs only for
        /// the first connection.
        /// </summary>
        private void ReconnectSync()
        {
            m_CfgSrv.DLProtocol.Connect(currentdeviceidx, m_Sap, this);
            m_ProcedureComboBox.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            while (!m_bConnected)
                Thread.Sleep(100);
            m_ProcedureComboBox.Enabled = true;
            this.Cursor = Cursors.Default;
            EnableHeartBeatTimer();
        }
        /// <summary>
        /// Runs on the UI thread through Invoke from the Error callback, with the error cast to the
        /// add-on's own enum.
        /// </summary>
        private void OnProtocolError(DLAddOn.TransportErrorEnum TransportError)
        {
            switch (TransportError)
            {
                case DLAddOn.TransportErrorEnum.teDisconnected:
                    // Cleanup releases the connection and configuration server before FormUnload
                    // asks the host to unload the add-on, so the user has to reopen it.
                    if (m_bConnected)
                    {
                        m_bConnected = false;
                        m_hConnection = -1;
                        Cleanup();
                        MessageBox.Show("Target is performing a restart sequence,\n\rplease reopen the addon", "Setup Warning:", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        m_AddOnMonitorCb.FormUnload();
                    }
                    else
                        Connect();
                    break;
                case DLAddOn.TransportErrorEnum.teTimeout:
                case DLAddOn.TransportErrorEnum.teUnreachable:
                    // Timeout and unreachable errors are reported in red on the active form, and
                    // the connection is closed; a later send reconnects through onSendRequest.
                    ActiveForm.WriteLine("Communication Error", FontStyle.Bold, Color.Red);
                    ActiveForm.WriteLine("Device unreachable. Please retry setup procedure", FontStyle.Bold, Color.Red);
                    Disconnect();
                    this.Cursor = Cursors.Default;
                    break;
                default:
                    MessageBox.Show(TransportError.ToString());
                    break;
            }
        }
        /// <summary>
        /// Runs once, for the first connection; re-enables the combo box and Cancel that Connect
        /// disabled, restores the cursor and starts the heartbeat.
        /// </summary>
        private void OnConnected()
        {
            m_ProcedureComboBox.Enabled = true;
            Button4.Enabled = m_ProcedureComboBox.Enabled;
            this.Cursor = Cursors.Default;
            EnableHeartBeatTimer();
        }
        /// <summary>
        /// Only requests the connection and returns; the combo box and Cancel stay disabled under a
        /// wait cursor until OnConnected runs.
        /// </summary>
        private void Connect()
        {
            try
            {
                m_CfgSrv.DLProtocol.Connect(currentdeviceidx, m_Sap, this);
                m_ProcedureComboBox.Enabled = false;
                Button4.Enabled = m_ProcedureComboBox.Enabled;
                this.Cursor = Cursors.WaitCursor;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        #endregion

        #region device messages handlers
        /// <summary>
        /// Heartbeat replies need no handling; ResponseCallback already keeps them from resetting
        /// the watchdog.
        /// </summary>
        private void HEARTBEAT_MsgRcvd()
        {
        }
        /// <summary>
        /// Posted rather than handled inline; WndProc calls Disconnect when the message is taken
        /// from the queue.
        /// </summary>
        private void DISCREQ_MsgRcvd()
        {
            User32DLLImports.PostMessage(this.Handle, User32DLLImports.WM_DISCONNECTGENIUS, 0, 0);
        }
        private void AT_MsgRcvd()
        {
        }
        private void UNKNOWN_MsgRcvd(string msg)
        {
        }
        /// <summary>
        /// Parameters are a series of formatted text blocks. Each non-empty block is parsed into
        /// text, style and colour and written without a newline, and one newline ends the message.
        /// col is set once outside the loop and is not reset between blocks, while sty goes back to
        /// Regular for each block; the loop body runs at least once even for empty input.
        /// </summary>
        private void PRINT_MsgRcvd(string sPars)
        {
            string sBlock, sText;
            Color col = Color.Empty;
            do
            {
                sBlock = null;
                sText = null;
                FontStyle sty = FontStyle.Regular;
                sPars = commMngr.GetNextToken(ref sBlock, sPars);
                if (sBlock != string.Empty && commMngr.ParseStringBlock(sBlock, ref sText, ref sty, ref col))
                {
                    if (col != Color.Empty)
                        ActiveForm.Write(sText, sty, col);
                    else
                        ActiveForm.Write(sText, sty);
                }
            } while (sPars != string.Empty);
            ActiveForm.WriteLine("");
        }
        /// <summary>
        /// Overall progress in percent; text that is not a number is ignored and the bar keeps its
        /// value.
        /// </summary>
        private void STEPCOMPL_MsgRcvd(string sPerc)
        {
            try
            {
                theProcessingForm.ProcessingProgress = Int32.Parse(sPerc);
            }
            catch (SystemException)
            {
            }
        }
        /// <summary>
        /// Progress of the current single procedure in percent; text that is not a number is
        /// ignored.
        /// </summary>
        private void PHASECOMPL_MsgRcvd(string sPercentageAsString)
        {
            try
            {
                theProcessingForm.SingleProcProgress = Int32.Parse(sPercentageAsString);
            }
            catch (SystemException)
            {
            }
        }
        /// <summary>
        /// Returns the text after the first '=', for example "P=250" gives "250". With no '='
        /// IndexOf gives -1, so iPos is 0 and the whole block is returned.
        /// </summary>
        private static string ValueOfAssignment(string sBlock)
        {
            int iPos = sBlock.IndexOf('=') + 1;
            return sBlock.Substring(iPos, sBlock.Length - iPos);
        }
        /// <summary>
        /// Positional fields: two bare cursor numbers, then eight name=value fields in fixed order.
        /// An empty token keeps that field's default of 0. The first value that fails to parse ends
        /// parsing: fields read so far are kept and the rest stay at 0.
        /// </summary>
        private void OSCREQD_MsgRcvd(string sCmdLine)
        {
            string sBlock = null;
            string sRest = null;
            int iCursor1 = 0, iCursor2 = 0, iPeriod = 0, iAfPos = 0, iLutEntry = 0, iPercent = 0, iAnalogGain = 0;
            float fDigitalGain = 0f;
            try
            {
                sRest = commMngr.GetNextToken(ref sBlock, sCmdLine);
                iCursor1 = Int32.Parse(sBlock);
                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                iCursor2 = Int32.Parse(sBlock);

                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                    iPeriod = Int32.Parse(ValueOfAssignment(sBlock));

                // parsed for validation only, value not used
                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                    Int32.Parse(ValueOfAssignment(sBlock));

                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                    iAfPos = Int32.Parse(ValueOfAssignment(sBlock));

                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                    iLutEntry = Int32.Parse(ValueOfAssignment(sBlock));

                // parsed for validation only, value not used
                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                    Int32.Parse(ValueOfAssignment(sBlock));

                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                {
                    // Clamped to 0..100, for example 130 becomes 100 and -5 becomes 0.
                    iPercent = Int32.Parse(ValueOfAssignment(sBlock));
                    if (iPercent < 0)
                        iPercent = 0;
                    if (iPercent > 100)
                        iPercent = 100;
                }

                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                    fDigitalGain = float.Parse(ValueOfAssignment(sBlock), m_CultureInfo.NumberFormat);

                sRest = commMngr.GetNextToken(ref sBlock, sRest);
                if (sBlock != string.Empty)
                    iAnalogGain = Int32.Parse(ValueOfAssignment(sBlock));
            }
            catch (SystemException)
            {
            }
            // Outside the try, so the oscilloscope is armed even after a parse error; it actually
            // starts on the next Next click.
            m_sOscCreatePars = m_OscMngr.CreateOscilloscopeParamString(iCursor1, iCursor2, iPeriod, iAfPos, iLutEntry, iPercent, fDigitalGain, iAnalogGain);
            m_bOscRequiredBeforeContinuing = true;
        }
        /// <summary>
        /// The first two tokens go to the processing form as they are; anything after them is
        /// dropped.
        /// </summary>
        private void MAXITXT_MsgRcdv(string sPars)
        {
            string sFirst = null;
            string sSecond = null;
            string sRest = null;
            sRest = commMngr.GetNextToken(ref sFirst, sPars);
            sRest = commMngr.GetNextToken(ref sSecond, sRest);
            theProcessingForm.SetMaxiTextData(sFirst, sSecond);
        }
        /// <summary>
        /// Two header tokens, then numbers read until an empty token. The headers reach
        /// SetGraphData second-first. Values that fail to parse are skipped, for example 1.5, x, 2
        /// gives [1.5, 2].
        /// </summary>
        private void GRAPH_MsgRcvd(string sPars)
        {
            string sFirst = null;
            string sSecond = null;
            string sRest = null;
            string sValue = null;
            ArrayList values = new ArrayList(50);
            sRest = commMngr.GetNextToken(ref sFirst, sPars);
            sRest = commMngr.GetNextToken(ref sSecond, sRest);
            sRest = commMngr.GetNextToken(ref sValue, sRest);
            while (sValue != string.Empty)
            {
                try
                {
                    values.Add(double.Parse(sValue, protocolCulture));
                }
                catch (FormatException)
                {
                }
                sRest = commMngr.GetNextToken(ref sValue, sRest);
            }
            theProcessingForm.SetGraphData(values, sSecond, sFirst);
        }
        /// <summary>
        /// Counts as one expected reply for the watchdog and clears the step-sent flag.
        /// </summary>
        private void OK_MsgRcvd()
        {
            DisableProtocolTimer();
            if (commMngr.bStepCmdWasSent)
                commMngr.bStepCmdWasSent = false;
        }
        /// <summary>
        /// Counts as one expected reply like OK. Only the first formatted block is shown, as a
        /// whole line.
        /// </summary>
        private void KO_MsgRcvd(string sPars)
        {
            string sText = null;
            Color col = Color.Empty;
            FontStyle sty = FontStyle.Regular;
            string sBlock = null;
            DisableProtocolTimer();
            if (commMngr.bStepCmdWasSent)
                commMngr.bStepCmdWasSent = false;
            commMngr.GetNextToken(ref sBlock, sPars);
            if (sBlock.Length > 0 && commMngr.ParseStringBlock(sBlock, ref sText, ref sty, ref col))
            {
                if (col != Color.Empty)
                    ActiveForm.WriteLine(sText, sty, col);
                else
                    ActiveForm.WriteLine(sText, sty);
            }
        }
        /// <summary>
        /// The payload is procedure name, current step and total steps. sToken first holds the text
        /// after the name, then is split again so that it holds the step number. Only the total
        /// reaches the processing form. The watchdog count drops before parsing, so a malformed
        /// reply still counts as answered.
        /// </summary>
        private void CURRSTEP_MsgRcvd(string pars, ref string sProcedurename, ref int iCurrStep, ref int iTotSteps)
        {
            DisableProtocolTimer();
            try
            {
                string sRest;
                string sToken = commMngr.GetNextToken(ref sProcedurename, pars);
                sRest = commMngr.GetNextToken(ref sToken, sToken);
                iCurrStep = Int32.Parse(sToken);
                commMngr.GetNextToken(ref sToken, sRest);
                iTotSteps = Int32.Parse(sToken);
                theProcessingForm.ProcessingSteps = iTotSteps;
            }
            catch (SystemException)
            {
            }
        }
        /// <summary>
        /// The control name "form", in any case, switches the visible form to the index the device
        /// sends, and -1 means no switch; any other name is looked up among the active form's
        /// controls.
        /// </summary>
        private void CTRL_MsgRcvd(string sPars)
        {
            string sControlName = null;
            sPars = commMngr.GetControlName(ref sControlName, sPars);
            if (String.Compare(sControlName.ToLower(), "form") == 0)
            {
                int iFormIdx = commMngr.GetFormIndex(sPars);
                if (iFormIdx != -1)
                    RaiseForm((ActiveWinIdx)iFormIdx);
            }
            else
                SetupControl(sControlName, sPars);
        }
        #endregion

        #region various functions
        #region modal dialog & controls isolation support fns
        /// <summary>
        /// Compares the exact runtime type name, so only LabelledButton itself matches, not a type
        /// derived from it.
        /// </summary>
        bool isButton(Control c)
        {
            if (String.Compare(c.GetType().Name, "LabelledButton") == 0)
                return true;
            return false;
        }
        /// <summary>
        /// Maps a caption, ignoring case, to the button's new Functionality and returns the old
        /// one. Captions must match exactly, for example "Next&gt;" becomes Next but "Next &gt;"
        /// becomes None, which ProcessingFormButtonClicked ignores.
        /// </summary>
        private NVSSetup.LabelledButton.BtnFunctionality ChangeBtnBehaviour(string sBtnText, Control c)
        {
            NVSSetup.LabelledButton.BtnFunctionality retVal = ((NVSSetup.LabelledButton)c).Functionality;
            switch (sBtnText.ToLower())
            {
                case "stop":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Stop;
                    break;
                case "repeat":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Repeat;
                    break;
                case "next>":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Next;
                    break;
                case "<back":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Back;
                    break;
                case "skip>>":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Skip;
                    break;
                case "save":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Save;
                    break;
                case "cancel":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Cancel;
                    break;
                case "exit":
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.Exit;
                    break;
                default:
                    ((NVSSetup.LabelledButton)c).Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// The first character of the parameter text is skipped before parsing. For the name
        /// "cursor" no control is passed, so only the cursor property can work; any other property
        /// on a null control throws and ApplyPropertiesToControl returns false. An unknown control
        /// name returns false.
        /// </summary>
        bool SetupControl(string sCtrlName, string sParsToApply)
        {
            Control ctrlToSetup = null;

            try
            {
                if (0 == sCtrlName.ToLower().CompareTo("cursor"))
                    return ApplyPropertiesToControl(null,sParsToApply.Substring(1));       

                ctrlToSetup = NVSSetup.FormUtils.GetControlFromCollection(ActiveFormControls, sCtrlName);
                if (ctrlToSetup != null)
                    return ApplyPropertiesToControl(ctrlToSetup, sParsToApply.Substring(1));

                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return false;
            }
        }
        /// <summary>
        /// Walks name=value blocks taken one at a time from the property text. An unknown name
        /// makes the result false, but the loop goes on. Any exception ends processing and returns
        /// false, leaving earlier properties applied; examples are a bad boolean, a block without
        /// '=' (Substring with length -1), or a wrong control type.
        /// </summary>
        bool ApplyPropertiesToControl(Control c, string sProperties)
        {
            string sProperty;
            string sVal;
            string sText = null, sBlock = null;
            int iPos;
            bool bRetVal = true;

            System.Drawing.Color col = Color.Empty;
            System.Drawing.FontStyle sty = FontStyle.Regular;

            try
            {
                sProperty = commMngr.GetNextToken(ref sBlock, sProperties);
                while (sBlock != string.Empty)
                {
                    iPos = sBlock.IndexOf('=');
                    sVal = sBlock.Substring(0, iPos);
                    iPos++;
                    switch (sVal.ToLower())
                    {
                        case "visible":
                            c.Visible = Boolean.Parse(sBlock.Substring(iPos, sBlock.Length - iPos));
                            break;
                        case "enabled":
                            c.Enabled = Boolean.Parse(sBlock.Substring(iPos, sBlock.Length - iPos));
                            break;
                        // The value may span several formatted blocks: the first comes from this
                        // block, the rest from the remaining property text until an empty token,
                        // and their texts are joined. Only the last block's style is used, and a
                        // non-regular style replaces the control's font style. A button's
                        // Functionality then follows its new caption.
                        case "text":
                            string txt = string.Empty;
                            string buf = sBlock.Substring(iPos,sBlock.Length - iPos);
                            do
                            {
                                commMngr.ParseStringBlock(buf, ref sText, ref sty, ref col);
                                txt += sText;
                                sProperty = commMngr.GetNextToken(ref buf, sProperty);
                            } while(buf != string.Empty);

                            if(sty != FontStyle.Regular)
                            {
                                c.Font = new Font(c.Font, sty);
                            }
                            
                            c.Text = txt;
                            if (isButton(c))
                                ChangeBtnBehaviour(txt, c);
                            break;
                        // Takes each cursor's name from its ToString text, keeping what follows
                        // ':' without the last character and trimmed, so "[Cursor: WaitCursor]"
                        // gives "WaitCursor". It then compares that name with the value, ignoring
                        // case. A match sets the active form's cursor; no match changes nothing.
                        case "cursor":
                            string sCrsName;
                            int iPosInCrs;
                            foreach (Cursor crsDecl in CursorList)
                            {
                                sCrsName = crsDecl.ToString();
                                iPosInCrs = sCrsName.IndexOf(':');
                                sCrsName = sCrsName.Substring(iPosInCrs + 1, sCrsName.Length - (iPosInCrs + 1) - 1);
                                sCrsName = sCrsName.Trim();
                                if (String.Compare(sCrsName.ToLower(), sBlock.Substring(iPos, sBlock.Length - iPos).ToLower()) == 0)
                                {
                                    frmActive.Cursor = crsDecl;
                                    break;
                                }
                            }
                            break; 
                        // The cast throws InvalidCastException for a control that is not a
                        // checkbox, which ends processing with false; the null test only catches a
                        // null control.
                        case "checked":
                            CheckBox rb = null;
                            rb = (CheckBox)c;
                            {
                                if(rb == null) break;
                                rb.Checked = Boolean.Parse(sBlock.Substring(iPos));
                            }
                            break;
                        default:
                            bRetVal = false;
                            break;
                    }
                    sProperty = commMngr.GetNextToken(ref sBlock, sProperty);
                }
            }
            catch (SystemException)
            {
                bRetVal = false;
            }
            return bRetVal;
        }
        #endregion

        /// <summary>
        /// commMngr calls this through OnDataOutAvailable for every outgoing command, heartbeats
        /// included. If the link is down it first reconnects synchronously, so the command goes out
        /// on the new handle. Send errors are shown in a message box and not rethrown.
        /// </summary>
        private void onSendRequest(string sOutGoing)
        {
            Array dataOutData = enc.GetBytes(sOutGoing);
            try
            {
                if (m_bConnected == false)
                {
                    ReconnectSync();
                }
                m_CfgSrv.DLProtocol.Send(m_hConnection, ref dataOutData);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// Control plus right-button double-click adds INTERPIXEL once. The list and the combo
        /// items grow together, so a combo index still points at the same procedure; SelectedIndex
        /// -1 clears the selection.
        /// </summary>
        private void AddOnControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (bEasterEggNotShown && ModifierKeys == Keys.Control && e.Button == MouseButtons.Right)
            {
                m_AvlProcedures.Add(SapProtocolClass.ProcType.INTERPIXEL);
                m_ProcedureComboBox.Items.Add(SapProtocolClass.ProcType.INTERPIXEL.ToString());
                m_ProcedureComboBox.SelectedIndex = -1;
                bEasterEggNotShown = false;
            }
        }
        private delegate void DelayedExitDelegate();

        /// <summary>
        /// All four wizard buttons end here; the button's Functionality picks the action.
        /// </summary>
        private void ActionButtonClicked(object sender, EventArgs e)
        {
            ProcessingFormButtonClicked((NVSSetup.LabelledButton)sender);
        }
        #endregion

        #region Additional functions

        #region GUI / runtime related part
        #region DLL registration / deregristration part
        /// <summary>
        /// The ComRegisterFunction attribute makes COM registration tools call this method when the
        /// assembly is registered.
        /// </summary>
        [ComRegisterFunction()]

        public static void DllRegisterSever(String sRegistrationLogic)
        {
            

        }


        /// <summary>
        /// The ComUnregisterFunction attribute makes the tools call this method when the assembly
        /// is unregistered.
        /// </summary>
        [ComUnregisterFunction()]
        public static void DllUnregisterSever(String sDeregistrationLogic)
        {
        }
        #endregion

        /// <summary>
        /// Declared without override, so it hides Control.Show and runs only through an
        /// AddOnControl reference, as Activate uses it; the title update needs Register to have
        /// run.
        /// </summary>
        public void Show()
        {
            if (m_AddOnMonitorCb != null)
                m_AddOnMonitorCb.TitlebarChange((string)NVSSetup.NVSResouces.ResourceManager.GetObject("AddOnTitle"));
            base.Show();
        }
        #region Setup execution
        /// <summary>
        /// Does nothing until OnLoad has created commMngr. Clears the oscilloscope and save flags
        /// and marks the next oscilloscope start as the first, so Next will pass the OSCREQ
        /// parameter string. It then sends the start command with the four checkbox values, asks
        /// for the current step, and expects two replies on the watchdog.
        /// </summary>
        private void StartSetup(int iPar1, int iPar2, int iPar3, int iPar4)
        {
            if (commMngr != null)
            {
                m_bOscRequiredBeforeContinuing = false;
                m_bGetConfigurationDataRequired = false;
                theProcessingForm.Text = string.Format("Processing setup steps for {0}", SapProtocolClass.SetupProcedureName(Proc));
                m_OscMngr.FirstActivation = true;
                commMngr.StartSetupProc(Proc, iPar1, iPar2, iPar3, iPar4);
                commMngr.GetCurrStep();
                EnableProtocolTimer(2);
            }
        }
        #endregion
        #region Checkbox click management
        private void ShowCheckBox(CheckBox chk, bool bVisible)
        {
            chk.Visible = bVisible;
        }
        /// <summary>
        /// Unchecks and hides all four boxes; OnLoad calls this before commMngr exists, so any
        /// StartSetup it triggers returns at once.
        /// </summary>
        private void ResetCheckBoxes()
        {
            theCheckBox1 = theCheckBox2 = theCheckBox3 = theCheckBox4 = 0;
            ShowCheckBox(CheckBox1, false);
            ShowCheckBox(CheckBox2, false);
            ShowCheckBox(CheckBox3, false);
            ShowCheckBox(CheckBox4, false);
        }
        #endregion
        /// <summary>
        /// Starting state: only Cancel is usable until a procedure is chosen and the device
        /// responds.
        /// </summary>
        private void SetupFormControls()
        {
            Button1.Enabled = Button2.Enabled = Button3.Enabled = false;
            Button4.Functionality = NVSSetup.LabelledButton.BtnFunctionality.Cancel;
            Button4.Enabled = true;
            ResetCheckBoxes();
        }
        /// <summary>
        /// Kept in step with the combo items: the combo's SelectedIndex is an index into this list.
        /// </summary>
        private ArrayList m_AvlProcedures = new ArrayList(10);
        /// <summary>
        /// Order matters: the procedure list and combo are filled and the controls reset, a log
        /// line goes out through the host callback (so Register must have run), the hidden
        /// processing form and protocol manager are created, and only then is the connection
        /// requested, so replies find commMngr ready.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_AvlProcedures.Add(SapProtocolClass.ProcType.FULLAUTOFOCUS);
            m_AvlProcedures.Add(SapProtocolClass.ProcType.INSTAUTOFOCUS);
            m_AvlProcedures.Add(SapProtocolClass.ProcType.LIGHTEQUALIZATION);
            m_AvlProcedures.Add(SapProtocolClass.ProcType.PARALLELISM);
            foreach (SapProtocolClass.ProcType procType in m_AvlProcedures)
            {
                m_ProcedureComboBox.Items.Add(SapProtocolClass.SetupProcedureName(procType));
            }
            SetupFormControls();

            m_AddOnMonitorCb.OutputLog("Loading NVSSetup addon...", "Success");

            theProcessingForm = new NVSSetup.ProcessingForm(this, "");
            theProcessingForm.Visible = false;
            commMngr = new SapProtocolClass();
            // Every command commMngr builds is handed to onSendRequest.
            commMngr.OnDataOutAvailable = new SapProtocolClass.SendDataFn(this.onSendRequest);

            Connect();
            ActiveForm.WriteLine("Please Select desired Setup Procedure", FontStyle.Bold);
        }
        #region combobox selection changed
        /// <summary>
        /// Handlers are detached while default checkbox values are set, so StartSetup runs only
        /// once, at the end, instead of once per changed box. Autofocus procedures show two checked
        /// boxes; LIGHTEQUALIZATION checks all four but leaves them hidden; other procedures keep
        /// the previous values. An out-of-range index, including -1, returns without starting a
        /// procedure.
        /// </summary>
        private void m_ProcedureComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowCheckBox(CheckBox1, false);
            ShowCheckBox(CheckBox2, false);
            ShowCheckBox(CheckBox3, false);
            ShowCheckBox(CheckBox4, false);
            CheckBox1.CheckedChanged -= new EventHandler(CheckBoxCheckedChanged);
            CheckBox2.CheckedChanged -= new EventHandler(CheckBoxCheckedChanged);
            CheckBox3.CheckedChanged -= new EventHandler(CheckBoxCheckedChanged);
            CheckBox4.CheckedChanged -= new EventHandler(CheckBoxCheckedChanged);
            
            ComboBox cb = (ComboBox)sender;
            try
            {
                Proc = (SapProtocolClass.ProcType)m_AvlProcedures[cb.SelectedIndex];
                switch (Proc)
                {
                    case SapProtocolClass.ProcType.INSTAUTOFOCUS:
                    case SapProtocolClass.ProcType.FULLAUTOFOCUS:
                        theCheckBox1 = theCheckBox2 = 1;
                        ShowCheckBox(CheckBox1, true);
                        ShowCheckBox(CheckBox2, true);
                        break;
                    case SapProtocolClass.ProcType.LIGHTEQUALIZATION:
                        theCheckBox1 = theCheckBox2 = theCheckBox3 = theCheckBox4 = 1;
                        break;
                    default:
                        break;
                }
            }
            catch (IndexOutOfRangeException)
            {
                Proc = SapProtocolClass.ProcType.UNDEFPROC;
                return;
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            CheckBox1.CheckedChanged += new EventHandler(CheckBoxCheckedChanged);
            CheckBox2.CheckedChanged += new EventHandler(CheckBoxCheckedChanged);
            CheckBox3.CheckedChanged += new EventHandler(CheckBoxCheckedChanged);
            CheckBox4.CheckedChanged += new EventHandler(CheckBoxCheckedChanged);
            StartSetup(theCheckBox1, theCheckBox2, theCheckBox3, theCheckBox4);
        }
        #endregion

        #region overrides

        /// <summary>
        /// The finalizer runs Cleanup as a last resort in case the host never called RequestUnload
        /// or the exit paths; it leaves the window handles and components to their own threads.
        /// </summary>
        ~AddOnControl()
        {
            this.Cleanup();

            // With false, the Dispose override skips disposing the components container.
            this.Dispose(false);
        }
        #endregion

        #region Safe cleanup stuff
        /// <summary>
        /// Runs on each unload path, from the finalizer, and on a device disconnect. After the
        /// first run m_IConfigMngr is null, so later runs skip the login reset and release, and
        /// Disconnect skips Close because m_bConnected is false. The login level is restored while
        /// m_CfgSrv is still held.
        /// </summary>
        public void Cleanup()
        {
            this.Disconnect();
            if(m_IConfigMngr != null)
            {
                m_CfgSrv.LoginLevel = originalLoginLvl;
                m_IConfigMngr.ReleaseInstance(ref m_CfgSrv);
            }
            m_OscMngr = null;
            m_bConnected = false;
            m_hConnection = -1;
            
            m_CfgSrv = null;
            m_IConfigMngr = null;
            m_IConfigSrv = null;
        }
        #endregion

        #endregion

        #region IAddOn / IAddOnGUI implementation
        public string Argument
        {
            get
            {
                return argument;
            }
            set
            {
                argument = value;
            }
        }
        public short CurrentClusterIndex
        {
            get
            {
                return currentclusteridx;
            }
            set
            {
                currentclusteridx = value;
            }
        }
        public short CurrentDeviceIndex
        {
            get
            {
                return currentdeviceidx;
            }
            set
            {
                currentdeviceidx = value;
            }
        }
        public DLAddOn.IDLProtocol DLProtocol
        {
            get
            {
                return dlproto;
            }
            set
            {
                dlproto = value;
            }
        }
        public short GetResult()
        {
            return 0;
        }
        public bool MultipleInstances
        {
            get
            {
                return multipleinstances;
            }
        }
        /// <summary>
        /// Returns the full type name, NVSAddOn.AddOnControl, the same text as the ProgId
        /// attribute.
        /// </summary>
        public string ProgID
        {
            get
            {
                return this.GetType().ToString();
            }
        }
        /// <summary>
        /// Raises the configuration server's login level to service for the add-on's lifetime and
        /// passes the host callback on to the oscilloscope manager; m_CfgSrv must still be held.
        /// </summary>
        public void Register(DLAddOn.AddOnMonitor cb)
        {
            m_CfgSrv.LoginLevel = ConfigManager.LoginLevelEnum.llService;
            m_AddOnMonitorCb = cb;
            if (m_OscMngr != null)
                m_OscMngr.AddonMonitorCb = cb;
        }
        /// <summary>
        /// Undoes Register: detaches the oscilloscope manager's callback and restores the original
        /// login level if the server is still held.
        /// </summary>
        public void Unregister()
        {
            if (m_OscMngr != null)
                m_OscMngr.AddonMonitorCb = null;
            if (m_CfgSrv != null)
                m_CfgSrv.LoginLevel = originalLoginLvl;
        }
        public Array get_SelectedDevicesIndexes()
        {
            return selecteddevicesindexes;
        }
        /// <summary>
        /// Copies only as many entries as the one-slot buffer holds. For example [3, 5] stores 3,
        /// while an empty array is shorter than the buffer and leaves the old value.
        /// </summary>
        public void set_SelectedDevicesIndexes(ref Array indexes)
        {
            if (indexes.Length >= selecteddevicesindexes.Length)
                Array.Copy(indexes, selecteddevicesindexes, selecteddevicesindexes.Length);
        }
        public void Activate()
        {
            Show();
        }
        public bool CloseOnActiveDeviceChange
        {
            get
            {
                return closeonactivedevicechange;
            }
        }
        public void Enable()
        {
        }
        /// <summary>
        /// Indices 0 to 2 describe three fixed entries, only the first checked; any other index
        /// returns false.
        /// </summary>
        public bool GetMenuEntry(short Index, ref string Caption, ref bool Enabled, ref bool Checked)
        {
            bool bRetVal = true;
            switch (Index)
            {
                case 0:
                    Caption = "Addon menu 0";
                    Enabled = true;
                    Checked = true;
                    break;
                case 1:
                    Caption = "Addon menu 1";
                    Enabled = true;
                    Checked = false;
                    break;
                case 2:
                    Caption = "Addon menu 2";
                    Enabled = true;
                    Checked = false;
                    break;
                default:
                    bRetVal = false;
                    break;
            }
            return bRetVal;
        }
        /// <summary>
        /// Reports the control's MinimumSize, 720 by 500 from the designer.
        /// </summary>
        public void GetMinSize(ref float MinWidth, ref float MinHeight)
        {
            MinWidth = this.MinimumSize.Width;
            MinHeight = this.MinimumSize.Height;
        }
        /// <summary>
        /// Only index 0 describes a button; it uses image index 0 and the tooltip set in the
        /// constructor.
        /// </summary>
        public bool GetToolbarButton(short Index, ref bool Enabled, ref object ImageIndex, ref string TooltipText, ref short Style, ref short Value)
        {
            if (Index != 0)
                return false;
            Enabled = true;
            ImageIndex = 0;
            TooltipText = btntooltip;
            Style = 0;
            Value = 0;
            return true;
        }
        /// <summary>
        /// Only index 0 is answered; Key gets the bitmap's ToString text and Picture is not
        /// assigned.
        /// </summary>
        public bool GetToolbarPicture(short Index, ref stdole.IPictureDisp Picture, ref string Key)
        {
            if (Index != 0)
                return false;
            Key = toolbarBtnImage.ToString();
            return true;
        }
        public void MenuClicked(short Index)
        {
        }
        public bool Modal
        {
            get
            {
                return modal;
            }
            set
            {
                modal = value;
            }
        }
        /// <summary>
        /// Converts the toolbar bitmap to a COM picture on each read, through the VB6 compatibility
        /// helper.
        /// </summary>
        public stdole.IPictureDisp Picture
        {
            get
            {
                return (stdole.IPictureDisp)Microsoft.VisualBasic.Compatibility.VB6.Support.ImageToIPicture(toolbarBtnImage);
            }
        }
        /// <summary>
        /// Always agrees to unload after running Cleanup.
        /// </summary>
        public bool RequestUnload()
        {
            Cleanup();
            if (m_OscMngr != null)
                m_OscMngr = null;
            return true;
        }
        public void ToolbarButtonClicked(short Index, short Value)
        {
        }
        #endregion

        #region IDLProtocolMonitor implementation
        /// <summary>
        /// Stores the handle and transport type and sets the flag that ReconnectSync waits on; only
        /// the first connection invokes OnConnected on the UI thread.
        /// </summary>
        void ConfigManager.IDLProtocolMonitor.Connected(int hConnection, ConfigManager.TransportDeviceTypeEnum TransportDeviceType)
        {
            m_hConnection = hConnection;
            m_bConnected = true;
            m_transportdevicetype = TransportDeviceType;
            if (bFormLoading)
            {
                bFormLoading = false;
                this.Invoke(m_OnConnected);
            }
        }
        void ConfigManager.IDLProtocolMonitor.DataReceived(int length)
        {
            // Control.Invoke blocks the caller until ResponseCallback has finished on the UI
            // thread.
            this.Invoke(m_traceFn, new object[] { length });
        }
        void ConfigManager.IDLProtocolMonitor.Error(ConfigManager.TransportErrorEnum TransportError)
        {
            // Forces m_bConnected true before the error is handled, which also ends a
            // ReconnectSync wait.
            if (!m_bConnected)
                m_bConnected = true;
            this.Invoke(m_OnError, new object[] { (DLAddOn.TransportErrorEnum)TransportError });
        }
        #endregion

        #region processing form interaction
        /// <summary>
        /// Closing the processing form is handled as Cancel: this control becomes active again, and
        /// a new button with Cancel functionality runs the normal unload path.
        /// </summary>
        public void ProcessingFormClosing()
        {
            NVSSetup.LabelledButton btnCancel = new NVSSetup.LabelledButton(NVSSetup.LabelledButton.BtnFunctionality.Cancel);
            ActiveForm = this;
            ProcessingFormButtonClicked(btnCancel);
        }
        /// <summary>
        /// Timer callback on a thread-pool thread; Invoke runs ReallyExit on the UI thread.
        /// </summary>
        private void DelayedExit(object o)
        {
            this.Invoke(exitAction);
        }
        /// <summary>
        /// After a Save, synchronizes the first MIB of the current device in the current
        /// configuration and restores the login level, then unloads the same way Cancel does.
        /// </summary>
        public void ReallyExit()
        {
            this.Cursor = Cursors.Default;
            if (m_bGetConfigurationDataRequired)
            {
                ConfigManager.IDevice device = m_CfgSrv.CurrentConfiguration.get_Devices(currentclusteridx, currentdeviceidx);
                ConfigManager.IMIB mib = device.get_MIBs(0);
                mib.Synchronize(false);
                m_CfgSrv.LoginLevel = originalLoginLvl;
            }
            theProcessingForm.Dispose();
            Cleanup();
            m_AddOnMonitorCb.FormUnload();
            m_OscMngr = null;
            GC.Collect();
        }
        /// <summary>
        /// The navigation cases send a step command through commMngr and add one expected reply to
        /// the watchdog only when the call returns 0.
        /// </summary>
        public void ProcessingFormButtonClicked(NVSSetup.LabelledButton btn)
        {
            switch (btn.Functionality)
            {
                case NVSSetup.LabelledButton.BtnFunctionality.Back:
                    m_bOscRequiredBeforeContinuing = false;
                    if (commMngr.SetCurrStep(SapProtocolClass.Direction.prev, 1) == 0)
                        EnableProtocolTimer();
                    break;
                case NVSSetup.LabelledButton.BtnFunctionality.Exit:
                    // After a Save, the button is disabled and relabelled, and ReallyExit runs
                    // once WAIT_TO_EXIT ms have passed; otherwise the add-on unloads at once.
                    if (m_bGetConfigurationDataRequired)
                    {
                        btn.Enabled = false;
                        btn.Text = "Exiting...";
                        this.Cursor = Cursors.WaitCursor;
                        exitAction = new DelayedExitDelegate(ReallyExit);
                        timerWaitToExit = new System.Threading.Timer(new TimerCallback(DelayedExit), btn, WAIT_TO_EXIT, Timeout.Infinite);
                        break;
                    }
                    // Unload order: dispose the processing form, release the connection and
                    // configuration server in Cleanup, then tell the host through FormUnload.
                    theProcessingForm.Dispose();
                    Cleanup();
                    m_AddOnMonitorCb.FormUnload();
                    m_OscMngr = null;
                    GC.Collect();
                    break;
                case NVSSetup.LabelledButton.BtnFunctionality.Cancel:
                    theProcessingForm.Dispose();
                    Cleanup();
                    m_AddOnMonitorCb.FormUnload();
                    m_OscMngr = null;
                    GC.Collect();
                    break;
                case NVSSetup.LabelledButton.BtnFunctionality.Next:
                    // The device link is closed while the oscilloscope runs modally, with
                    // one-second pauses on either side, and is then reopened synchronously. The X
                    // range defaults to 1..4095 and takes the oscilloscope's X0 and X1 when the
                    // run succeeds. On failure the flag stays set, so the next Next opens the
                    // oscilloscope again and no step is executed.
                    if (m_bOscRequiredBeforeContinuing)
                    {
                        int iX0 = 1;
                        int iX1 = 4095;
                        bool bOscOk;
                        Disconnect();
                        theProcessingForm.Enabled = false;
                        Thread.Sleep(1000);
                        if (m_OscMngr.FirstActivation)
                        {
                            bOscOk = m_OscMngr.StartOscilloscope(m_sOscCreatePars, NVSSetup.OscilloScopeMngr.AddOnShowMode.csShowModal, currentclusteridx, currentdeviceidx);
                            m_OscMngr.FirstActivation = false;
                        }
                        else
                            bOscOk = m_OscMngr.StartOscilloscope(NVSSetup.OscilloScopeMngr.AddOnShowMode.csShowModal, currentclusteridx, currentdeviceidx);
                        theProcessingForm.Activate();
                        if (bOscOk)
                        {
                            iX0 = m_OscMngr.X0;
                            iX1 = m_OscMngr.X1;
                        }
                        m_OscMngr.DisconnectOscilloscope();
                        Thread.Sleep(1000);
                        ReconnectSync();
                        theProcessingForm.Enabled = true;
                        if (!bOscOk)
                            return;
                        // Success sends two commands, SetXRange here and ExecStep below, and each
                        // adds one expected reply to the watchdog.
                        commMngr.SetXRange(iX0, iX1);
                        EnableProtocolTimer();
                        m_bOscRequiredBeforeContinuing = false;
                    }
                    if (commMngr.ExecStep() == 0)
                        EnableProtocolTimer();
                    break;
                case NVSSetup.LabelledButton.BtnFunctionality.Repeat:
                    m_bOscRequiredBeforeContinuing = false;
                    if (commMngr.SetCurrStep(SapProtocolClass.Direction.same, 0) == 0)
                        EnableProtocolTimer();
                    break;
                case NVSSetup.LabelledButton.BtnFunctionality.Save:
                    if (commMngr.ExecStep() == 0)
                        EnableProtocolTimer();
                    // Marks that Exit must synchronize configuration data before unloading.
                    m_bGetConfigurationDataRequired = true;
                    break;
                case NVSSetup.LabelledButton.BtnFunctionality.Skip:
                    m_bOscRequiredBeforeContinuing = false;
                    if (commMngr.SetCurrStep(SapProtocolClass.Direction.next, 1) == 0)
                        EnableProtocolTimer();
                    break;
                case NVSSetup.LabelledButton.BtnFunctionality.Stop:
                    m_bOscRequiredBeforeContinuing = false;
                    if (commMngr.SetCurrStep(SapProtocolClass.Direction.stop, 0) == 0)
                        EnableProtocolTimer();
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region ITraceFunctions implementation
        /// <summary>
        /// Forwards to the host log only once Register has supplied the callback.
        /// </summary>
        public void TraceToHost(string Context, string Details)
        {
            if (m_AddOnMonitorCb != null)
                m_AddOnMonitorCb.OutputLog(Context, Details);
        }
        /// <summary>
        /// Activate calls Show, which updates the host title bar and shows the control.
        /// </summary>
        public void Raise()
        {
            Activate();
        }
        public void ResetTextArea()
        {
            m_txtBox.Clear();
        }
        /// <summary>
        /// Every Write and WriteLine overload goes to m_txtBox; when no colour is given, the box's
        /// ForeColor is used.
        /// </summary>
        public void Write(string s)
        {
            m_txtBox.Write(s, FontStyle.Regular, m_txtBox.ForeColor);
        }
        public void Write(string s, Color col)
        {
            m_txtBox.Write(s, FontStyle.Regular, col);
        }
        public void Write(string s, FontStyle st)
        {
            m_txtBox.Write(s, st, m_txtBox.ForeColor);
        }
        public void Write(string s, FontStyle st, Color col)
        {
            m_txtBox.Write(s, st, col);
        }
        public void WriteLine(string s)
        {
            m_txtBox.WriteLine(s, FontStyle.Regular, m_txtBox.ForeColor);
        }
        public void WriteLine(string s, FontStyle st)
        {
            m_txtBox.WriteLine(s, st, m_txtBox.ForeColor);
        }
        public void WriteLine(string s, Color col)
        {
            m_txtBox.WriteLine(s, FontStyle.Regular, col);
        }
        public void WriteLine(string s, FontStyle st, Color col)
        {
            m_txtBox.WriteLine(s, st, col);
        }
        #endregion

        #region test buttons
        private void button5_Click(object sender, EventArgs e)
        {
            RaiseForm(ActiveWinIdx.Processing);
        }
        /// <summary>
        /// Calling KO_MsgRcvd directly also takes one from the watchdog count, as a real KO reply
        /// does.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            KO_MsgRcvd("S65(BRGB(ff0000))\"MAT Table is empty => Fast Autofocus procedure can't be performed. Use Full Autofocus procedure.\"");
        }
        #endregion

        #region data received msgs from device code
        private void EnableProtocolTimer()
        {
            EnableProtocolTimer(1);
        }
        /// <summary>
        /// Acts only while replies are pending: Stop then Start begins the countdown again, so the
        /// deadline becomes a full interval after the latest reply.
        /// </summary>
        private void RestartProtocolTimer()
        {
            if (iPendingEnables > 0)
            {
                timerProtocolAlive.Stop();
                timerProtocolAlive.Interval = PROTOCOLTIMER_INTERVAL_MSECS;
                timerProtocolAlive.Start();
            }
        }
        /// <summary>
        /// Enabling an already running timer does not restart its countdown; only
        /// RestartProtocolTimer does.
        /// </summary>
        private void EnableProtocolTimer(int iToAdd)
        {
            timerProtocolAlive.Enabled = true;
            iPendingEnables += iToAdd;
        }
        /// <summary>
        /// Only a decrement that lands exactly on 0 stops the watchdog. For example, after
        /// StartSetup adds 2, the first counted reply leaves 1 with the timer running and the
        /// second stops it.
        /// </summary>
        private void DisableProtocolTimer()
        {
            if ((--iPendingEnables) == 0)
                timerProtocolAlive.Enabled = false;
        }
        /// <summary>
        /// No counted reply came within the interval, so the link is treated as lost: the
        /// connection is closed, the welcome view is raised, and every control except Cancel is
        /// disabled, leaving closing the add-on as the only action.
        /// </summary>
        private void timerProtocolAlive_Tick(object sender, EventArgs e)
        {
            timerProtocolAlive.Enabled = false;
            MessageBox.Show("Protocol disconnected/Device Restarted\n\rPlease repeat setup procedure", "Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ActiveForm.WriteLine("Communication Error", FontStyle.Bold, Color.Red);
            ActiveForm.WriteLine("Protocol disconnected/Device Restarted\n\rPlease repeat setup procedure", FontStyle.Bold, Color.Red);
            ActiveForm.WriteLine("Waiting for protocol closure...", FontStyle.Bold, Color.Red);
            this.Disconnect();
            Button1.Enabled = Button2.Enabled = Button3.Enabled = false;
            Button4.Enabled = true;
            RaiseForm(ActiveWinIdx.Welcome);
            ActiveForm.WriteLine("Protocol closed", FontStyle.Bold, Color.Red);
            m_ProcedureComboBox.Enabled = false;
            CheckBox1.Enabled = CheckBox2.Enabled = CheckBox3.Enabled = CheckBox4.Enabled = false;
        }
        #region heartbeat stuff
        private void timerHeartBeatTick(object sender, EventArgs e)
        {
            // The heartbeat goes out through onSendRequest like any other command.
            commMngr.SendHeartBeat();
            timerHeartBeat.Start();
        }
        private void EnableHeartBeatTimer()
        {
            timerHeartBeat.Enabled = true;
            timerHeartBeat.Start();
        }
        private void DisableHeartBeatTimer()
        {
            timerHeartBeat.Enabled = false;
        }
        #endregion

        #region CommMgr
        /// <summary>
        /// Each user change stores the box's state and restarts the procedure with all four flags.
        /// For example, ticking CheckBox2 while only CheckBox1 is ticked restarts with (1, 1, 0,
        /// 0). Writing back the value the box already shows does not fire the event again.
        /// </summary>
        private void CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            CheckBox c = sender as CheckBox;
            if (c == CheckBox1)
            {
                theCheckBox1 = CheckBox1.Checked ? 1 : 0;
            }
            else if (c == CheckBox2)
            {
                theCheckBox2 = CheckBox2.Checked ? 1 : 0;
            }
            else if (c == CheckBox3)
            {
                theCheckBox3 = CheckBox3.Checked ? 1 : 0;
            }
            else if (c == CheckBox4)
            {
                theCheckBox4 = CheckBox4.Checked ? 1 : 0;
            }
            StartSetup(theCheckBox1, theCheckBox2, theCheckBox3, theCheckBox4);
        }


        #endregion
        #endregion
        #endregion
        #region Native function calls
        internal class User32DLLImports
        {
            /// <summary>
            /// WM_APP starts the message range applications may use for their own window messages,
            /// so the values below are 0x8001 and 0x8002.
            /// </summary>
            public const int WM_APP = 0x8000;
            //
            // Summary:
            //      Default User-Defined message for disconnection request
            //      from Genius Host
            public const int WM_DISCONNECTGENIUS = WM_APP + 1;
            public const int WM_DATARECEIVED = WM_APP + 2;

            /// <summary>
            /// PostMessage queues the message on the window's thread and returns without waiting
            /// for it to be handled.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
            public static extern long PostMessage(IntPtr hwnd, int iMsg, int wParam, int lParam);
        }
        #endregion
    }
}
