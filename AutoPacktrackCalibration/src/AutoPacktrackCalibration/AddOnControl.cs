/*
 * Runs one calibration session as a Genius add-on. OnLoad builds the processing form and the
 * protocol object, routes the protocol's outgoing text to onSendRequest and connects to the
 * calibration SAP. The Connected callback stores the connection handle and starts the calibration
 * on the UI thread, and each DataReceived is marshalled to ResponseCallback, which decodes the
 * reply and updates the form or its buttons. Clicks on the form come back through
 * ProcessingFormButtonClicked to step, stop, cancel or leave. Sending, receiving and Cleanup share
 * the connection handle and the configuration server, and Cleanup closes both.
 */
using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AutoPacktrackCalibration
{
    /// <summary>
    /// The class the Genius host creates by its ProgId. On load it builds the ProcessingForm and the
    /// SapProtocolClass, links the protocol to the device's calibration SAP through the host's
    /// configuration server and, once connected, starts the calibration with the seven values of
    /// Argument (integers separated by commas or blanks, in StartCalibration's order).
    /// </summary>
    [ProgId("AutoPacktrackCalibration.AddOnControl")]
    public class AddOnControl : UserControl, DLAddOn.IAddOn, DLAddOn.IAddOnGUI,
        ConfigManager.IDLProtocolMonitor, IGenericAddOnControl
    {
        private ProcessingForm theProcessingForm;
        private SapProtocolClass commMngr;
        /// <summary>
        /// Created with the control. GetSingleInstance in OnLoad takes the shared server from it,
        /// and Cleanup hands that server back through ReleaseInstance.
        /// </summary>
        private ConfigManager.IConfigManager m_IConfigMngr = new ConfigServer.CConfigManagerClass();
        private ConfigManager.ConfigServer m_CfgSrv;
        private DLAddOn.IAddOnMonitor m_AddOnMonitorCb;
        /// <summary>
        /// Stays -1 until Connected stores the handle the host assigns; Send, Receive and Close all
        /// use it.
        /// </summary>
        private int m_hConnection = -1;
        /// <summary>
        /// ASCII is used both ways: outgoing commands are encoded to bytes here, and each received
        /// reply is decoded back to a string.
        /// </summary>
        private ASCIIEncoding enc = new ASCIIEncoding();

        #region IAddOn / IAddOnGUI implementation
        public string Argument { get; set; }
        public short CurrentClusterIndex { get; set; }
        public short CurrentDeviceIndex { get; set; }
        public bool Modal { get; set; }

        /// <summary>
        /// Register must come before Activate, TraceToHost and the Exit path, because each of them
        /// calls m_AddOnMonitorCb and a null callback throws NullReferenceException.
        /// </summary>
        public void Register(DLAddOn.AddOnMonitor cb)
        {
            m_AddOnMonitorCb = cb;
        }
        public void Unregister()
        {
        }
        public void Activate()
        {
            // The title bar shows the name that SapProtocolClass gives the calibration procedure.
            m_AddOnMonitorCb.TitlebarChange(SapProtocolClass.SetupProcedureName(SapProtocolClass.ProcType.CALIBRATION));
            Show();
        }
        public void GetMinSize(ref float MinWidth, ref float MinHeight)
        {
        }
        /// <summary>
        /// Always agrees to unload, after closing the connection and disposing the form.
        /// </summary>
        public bool RequestUnload()
        {
            Cleanup();
            return true;
        }
        #endregion

        /// <summary>
        /// Order matters: the form and commMngr, with its send delegate, must exist before Connect.
        /// The Connected callback runs StartCalibration, which drives commMngr and sends through
        /// onSendRequest. Argument must also be set before that callback arrives.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            theProcessingForm = new ProcessingForm(this, "");
            commMngr = new SapProtocolClass();
            commMngr.OnDataOutAvailable = new SapProtocolClass.SendDataFn(this.onSendRequest);
            m_CfgSrv = m_IConfigMngr.GetSingleInstance(Type.Missing, Type.Missing);
            m_CfgSrv.DLProtocol.Connect(CurrentDeviceIndex, (int)Genius.SAPIDEnum.SAPCalibration, this);
        }

        private void StartCalibration()
        {
            // A null Argument counts as empty. Commas and blanks both split, and empty fields are
            // dropped, so "10, 20,,30 40 50 60 70" yields seven fields.
            string[] fields = (Argument ?? string.Empty).Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int[] values;
            try
            {
                values = Array.ConvertAll(fields, new Converter<string, int>(Int32.Parse));
                // A wrong count goes to the same handler as a bad number. "1,2,3" gives three
                // values and is refused, as is "1,x,3,4,5,6,7" (FormatException) or any entry
                // above Int32.MaxValue (OverflowException).
                if (values.Length != 7)
                    throw new FormatException();
            }
            catch (Exception exc) when (exc is FormatException || exc is OverflowException)
            {
                TraceToHost("Calibration not started: the argument must hold seven integers", Argument);
                return;
            }
            commMngr.StartCalibration(values[0], values[1], values[2], values[3], values[4], values[5], values[6]);
            // Follows the start in this order; the CURRSTEP reply is what later sets the form's
            // step count.
            commMngr.GetCurrStep();
        }

        private void onSendRequest(string sOutGoing)
        {
            // Send takes the payload as a ref Array, so the byte array is held in an Array
            // variable.
            Array dataOutData = enc.GetBytes(sOutGoing);
            try
            {
                m_CfgSrv.DLProtocol.Send(m_hConnection, ref dataOutData);
            }
            catch (Exception exc)
            {
                // A failed send is shown and swallowed; the session goes on and no error reaches
                // the protocol object.
                MessageBox.Show(exc.Message);
            }
        }

        private void Cleanup()
        {
            // The connection is closed and the server released only when OnLoad got a server; the
            // form is disposed either way.
            if (m_CfgSrv != null)
            {
                m_CfgSrv.DLProtocol.Close(m_hConnection);
                m_IConfigMngr.ReleaseInstance(ref m_CfgSrv);
            }
            theProcessingForm.Dispose();
        }

        #region device messages
        /// <summary>
        /// Runs on the UI thread through DataReceived. GetSetupRespType sets RespToken from the
        /// reply and returns its parameter text, which the cases below consume token by token. A
        /// token the switch does not name, such as UNK, does nothing.
        /// </summary>
        private void ResponseCallback()
        {
            // A reply that arrives after the session ended (the OK to Cancel) has nobody to read it.
            if (m_CfgSrv == null)
                return;
            SapProtocolClass.RespType RespToken = SapProtocolClass.RespType.UNK;
            string sResp = enc.GetString((byte[])m_CfgSrv.DLProtocol.Receive(m_hConnection));
            string sPars = commMngr.GetSetupRespType(ref RespToken, sResp);
            string sBlock = null, sText = null;
            try
            {
                switch (RespToken)
                {
                    case SapProtocolClass.RespType.OK:
                        // OK and KO both clear bStepCmdWasSent, marking the pending step command
                        // as answered. KO then writes its text the way PRINT does.
                        commMngr.bStepCmdWasSent = false;
                        break;
                    case SapProtocolClass.RespType.KO:
                        commMngr.bStepCmdWasSent = false;
                        goto case SapProtocolClass.RespType.PRINT;
                    case SapProtocolClass.RespType.PRINT:
                        // Each GetNextToken takes one block off sPars and returns the rest. Empty
                        // blocks, and blocks that ParseStringBlock rejects, are skipped, and
                        // Color.Empty means the form's default colour. The body runs once even
                        // when sPars starts empty.
                        do
                        {
                            FontStyle sty = FontStyle.Regular;
                            Color col = Color.Empty;
                            sPars = commMngr.GetNextToken(ref sBlock, sPars);
                            if (sBlock != string.Empty && commMngr.ParseStringBlock(sBlock, ref sText, ref sty, ref col))
                            {
                                if (col != Color.Empty)
                                    theProcessingForm.Write(sText, sty, col);
                                else
                                    theProcessingForm.Write(sText, sty);
                            }
                        } while (sPars != string.Empty);
                        // One line break ends the whole message, however many blocks it had.
                        theProcessingForm.WriteLine("");
                        break;
                    case SapProtocolClass.RespType.STEPCOMPL:
                        commMngr.GetNextToken(ref sBlock, sPars);
                        // A non-numeric value throws FormatException, which the catch below logs
                        // together with the raw reply.
                        theProcessingForm.ProcessingProgress = Int32.Parse(sBlock);
                        break;
                    case SapProtocolClass.RespType.CURRSTEP:
                        // procedure name, current step, steps to complete
                        sPars = commMngr.GetNextToken(ref sBlock, sPars);
                        sPars = commMngr.GetNextToken(ref sBlock, sPars);
                        commMngr.GetNextToken(ref sBlock, sPars);
                        // Only the third token survives in sBlock; the first two are read just to
                        // move past them.
                        theProcessingForm.ProcessingSteps = Int32.Parse(sBlock);
                        break;
                    case SapProtocolClass.RespType.MAXITXT:
                        sPars = commMngr.GetNextToken(ref sBlock, sPars);
                        commMngr.GetNextToken(ref sText, sPars);
                        // The reply carries two tokens: the first goes to SetMaxiTextData in
                        // sBlock, the second in sText.
                        theProcessingForm.SetMaxiTextData(sBlock, sText);
                        break;
                    case SapProtocolClass.RespType.CONTROL:
                        sPars = commMngr.GetControlName(ref sBlock, sPars);
                        // Any name other than "form" (compared ignoring case) is looked up among
                        // the form's controls and must be a LabelledButton. Otherwise the cast
                        // throws InvalidCastException, a SystemException caught below. "form"
                        // shows and raises the form only when GetFormIndex does not return -1.
                        if (String.Compare(sBlock, "form", true) != 0)
                            SetupButton((LabelledButton)FormUtils.GetControlFromCollection(theProcessingForm.Controls, sBlock), sPars);
                        else if (commMngr.GetFormIndex(sPars) != -1)
                        {
                            theProcessingForm.Show();
                            theProcessingForm.Raise();
                        }
                        break;
                }
            }
            catch (SystemException exc)
            {
                // Any SystemException while decoding is logged with the raw reply as context and
                // then swallowed, so one bad reply does not end the session.
                TraceToHost(sResp, exc.Message);
            }
        }

        /// <summary>
        /// Applies "text=BLOCK", "enabled=BOOL" and "visible=BOOL"; the caption also sets what the
        /// button does ("Next >>" is Next, "Cancel" is Cancel, an unknown caption None).
        /// </summary>
        private void SetupButton(LabelledButton btn, string sPars)
        {
            string sBlock = null, sText = null;
            FontStyle sty = FontStyle.Regular;
            Color col = Color.Empty;
            do
            {
                // Each token has the form key=value. A token with no '=' gives iPos -1, and
                // Substring(0, -1) then throws, which ResponseCallback catches. Keys other than
                // the three are ignored.
                sPars = commMngr.GetNextToken(ref sBlock, sPars);
                int iPos = sBlock.IndexOf('=');
                string sVal = sBlock.Substring(iPos + 1);
                switch (sBlock.Substring(0, iPos).ToLower())
                {
                    case "enabled":
                        // Boolean.Parse accepts "true" or "false" in any case and throws on
                        // anything else.
                        btn.Enabled = Boolean.Parse(sVal);
                        break;
                    case "visible":
                        btn.Visible = Boolean.Parse(sVal);
                        break;
                    case "text":
                        commMngr.ParseStringBlock(sVal, ref sText, ref sty, ref col);
                        btn.Text = sText;
                        try
                        {
                            // Stripping everything but letters also drops digits, so a caption
                            // made only of digits or symbols becomes an empty string. Enum.Parse
                            // refuses that with ArgumentException, which gives None. "stop"
                            // matches Stop, since case is ignored.
                            btn.Functionality = (LabelledButton.BtnFunctionality)Enum.Parse(typeof(LabelledButton.BtnFunctionality), Regex.Replace(sText, "[^A-Za-z]", ""), true);
                        }
                        catch (ArgumentException)
                        {
                            btn.Functionality = LabelledButton.BtnFunctionality.None;
                        }
                        break;
                }
            } while (sPars != string.Empty);
        }
        #endregion

        #region IDLProtocolMonitor implementation
        void ConfigManager.IDLProtocolMonitor.Connected(int hConnection, ConfigManager.TransportDeviceTypeEnum TransportDeviceType)
        {
            // The handle is stored before StartCalibration runs, so its sends use it. Invoke waits
            // for the UI thread, so this callback returns only after StartCalibration finishes.
            m_hConnection = hConnection;
            // Protocol callbacks come in on the protocol's thread.
            this.Invoke(new MethodInvoker(StartCalibration));
        }
        void ConfigManager.IDLProtocolMonitor.DataReceived(int length)
        {
            // The length is not used; ResponseCallback reads whatever Receive returns.
            this.Invoke(new MethodInvoker(ResponseCallback));
        }
        void ConfigManager.IDLProtocolMonitor.Error(ConfigManager.TransportErrorEnum TransportError)
        {
            // Transport errors are only logged; nothing is closed or retried.
            TraceToHost("Calibration protocol error", TransportError.ToString());
        }
        #endregion

        #region IGenericAddOnControl implementation
        public void ProcessingFormButtonClicked(LabelledButton senderBtn)
        {
            // Functionalities without a case, such as None, do nothing.
            switch (senderBtn.Functionality)
            {
                case LabelledButton.BtnFunctionality.Next:
                    commMngr.ExecStep();
                    break;
                case LabelledButton.BtnFunctionality.Stop:
                    commMngr.StopProc();
                    break;
                case LabelledButton.BtnFunctionality.Cancel:
                    commMngr.Cancel();
                    // Cancel first tells the device, then falls into Exit, which closes the
                    // connection and asks the host to unload the add-on.
                    goto case LabelledButton.BtnFunctionality.Exit;
                case LabelledButton.BtnFunctionality.Exit:
                    Cleanup();
                    m_AddOnMonitorCb.FormUnload();
                    break;
            }
        }
        public void ProcessingFormClosing()
        {
            // Closing the form is handled as a click on a Cancel button made only for this call.
            ProcessingFormButtonClicked(new LabelledButton(LabelledButton.BtnFunctionality.Cancel));
        }
        public void TraceToHost(string Context, string Details)
        {
            m_AddOnMonitorCb.OutputLog(Context, Details);
        }
        #endregion
    }
}
