/*
 * Shows the progress of a processing run: a clamped progress bar, a read-only scrolling log, an
 * optional big/small headline painted onto the top panel, and Next and Stop buttons. Every Write
 * and WriteLine overload forwards to the roll box, filling in regular style and the box's fore
 * colour when those are omitted. SetMaxiTextData stores the headline and switches the panel mode,
 * and the panel's Paint handler draws it. Both bottom buttons report clicks to the owner. Closing
 * by the user is refused unless the Stop button has been turned into an enabled Cancel button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MivoVex;

namespace AutoPacktrackCalibration
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class ProcessingForm : Form, ITraceFunctions
    {
        /// <summary>
        /// Only MaxiText makes the panel's Paint handler draw anything; the field starts at
        /// Default.
        /// </summary>
        private enum FxPanelMode
        {
            Default = -1,   // don't care
            Graphics = 0,
            MaxiText = 1
        };

        #region public properties

        /// <summary>
        /// The setter clamps into 0..100, so 150 shows as 100, -5 as 0 and 42 as 42.
        /// </summary>
        public int ProcessingProgress 
        {
            get { return StepProgressBar.Value; }
            set 
           {
               if (value > 100) StepProgressBar.Value = 100;
               else if (value <= 0) StepProgressBar.Value = 0;
               else StepProgressBar.Value = value;
           }
        }

        /// <summary>
        /// Write-only; the value is just stored in m_iStepsToComplete, which starts at -1.
        /// </summary>
        public int ProcessingSteps
        {
            set { m_iStepsToComplete = value; }
        }

        #endregion

        #region private data
        
        public string sMaxiBig = string.Empty;
        public string sMaxiSmall = string.Empty;

        private FxPanelMode PanelMode = FxPanelMode.Default;

        private int m_iStepsToComplete = -1;

        /// <summary>
        /// May be null; the button and closing paths check it before each call.
        /// </summary>
        private IGenericAddOnControl m_ICtlOwner;

        #endregion
        #region ctor/dtor
        
        public ProcessingForm(IGenericAddOnControl owner, string sCaption)
        {
            m_ICtlOwner = owner;

            // Caption, button roles and the context menu are set after InitializeComponent,
            // because the designer code assigns Functionality None to every button and false to
            // bContextMenuEnabled, which would overwrite earlier values.
            InitializeComponent();

            Text = sCaption;
            Button40.Functionality = LabelledButton.BtnFunctionality.Next;
            Button41.Functionality = LabelledButton.BtnFunctionality.Stop;
            m_ctlRollBox.bContextMenuEnabled = true;
        }
        
        #endregion
        #region panel mode setting and access function
        public void SetMaxiTextData(string sBig, string sSmall)
        {
            PanelMode = FxPanelMode.MaxiText;
            sMaxiBig = sBig;
            sMaxiSmall = sSmall;
            // The repaint request makes the Paint handler draw the new strings at once instead of
            // at the panel's next natural repaint.
            m_panelScrollbars.Invalidate();
        }

        /// <summary>
        /// In MaxiText mode the big text, and the small one after it, fill the band between the
        /// scanners box and the progress bar.
        /// </summary>
        private void m_panelScrollbars_Paint(object sender, PaintEventArgs e)
        {
            if (PanelMode != FxPanelMode.MaxiText)
                return;
            using (Font big = new Font(Font.FontFamily, 16F, FontStyle.Bold), small = new Font(Font.FontFamily, 10F))
            {
                // The small text starts where the big text ends: a bar Left of 26 and a big-text
                // width of 40 put it at x = 66. It is drawn 7 pixels lower (offset 11 against 4)
                // because its font is smaller.
                float x = StepProgressBar.Left + e.Graphics.MeasureString(sMaxiBig, big).Width;
                e.Graphics.DrawString(sMaxiBig, big, SystemBrushes.WindowText, StepProgressBar.Left, m_scanner_groupBox.Bottom + 4);
                e.Graphics.DrawString(sMaxiSmall, small, SystemBrushes.WindowText, x, m_scanner_groupBox.Bottom + 11);
            }
        }

        #endregion

        #region button Handler

        /// <summary>
        /// Wired to both Next and Stop; the clicked LabelledButton itself is handed over, so the
        /// owner receives which button and role was pressed.
        /// </summary>
        private void m_AnyBtnClick(object sender, System.EventArgs e)
        {
            if (m_ICtlOwner != null)
            {
                m_ICtlOwner.ProcessingFormButtonClicked((LabelledButton)sender);
            }
        }

        #endregion

        #region public member functions
        public void Raise()
        {
            this.Activate();    
        }

        #region Write/ReadLine functions (to textbox panels)
        
        public void ResetTextArea() { m_ctlRollBox.Clear(); }
        
        /// <summary>
        /// Overloads without style or colour fall back to FontStyle.Regular and the roll box's
        /// ForeColor; the WriteLine group below follows the same defaults.
        /// </summary>
        public void Write(string s)
        {
            m_ctlRollBox.Write(s, FontStyle.Regular, m_ctlRollBox.ForeColor);
        }

        public void Write(string s, Color col)
        {
            m_ctlRollBox.Write(s, FontStyle.Regular, col);
        }

        public void Write(string s, FontStyle st)
        {
            m_ctlRollBox.Write(s, st, m_ctlRollBox.ForeColor);
        }

        public void Write(string s, FontStyle st, Color col)
        {
            m_ctlRollBox.Write(s, st, col);
        }

        public void WriteLine(string s)
        {
            m_ctlRollBox.WriteLine(s, FontStyle.Regular, m_ctlRollBox.ForeColor);
        }

        public void WriteLine(string s, FontStyle st)
        {
            m_ctlRollBox.WriteLine(s, st, m_ctlRollBox.ForeColor);
        }

        public void WriteLine(string s, Color col)
        {
            m_ctlRollBox.WriteLine(s, FontStyle.Regular, col);
        }

        public void WriteLine(string s, FontStyle st, Color col)
        {
            m_ctlRollBox.WriteLine(s, st, col);
        }

        #endregion

        #endregion

        /// <summary>
        /// Runs on both showing and hiding, so each time the form appears its log starts empty.
        /// </summary>
        private void ProcessingForm_VisibleChanged(object sender, EventArgs e)
        {
            m_ctlRollBox.Clear();
        }
        #region dummy mouse handlers
        protected void DummyMouseEventHandler(object sender, MouseEventArgs e) {}

       #endregion

        private void button5_Click(object sender, EventArgs e)
        {
            SetMaxiTextData("Sam", "rulez!");
        }

        private void button6_Click(object sender, EventArgs e)
        {
            Random rdmService = new Random(123);
            System.Collections.ArrayList temps = new System.Collections.ArrayList(20);
            System.Collections.ArrayList times = new System.Collections.ArrayList(20);
            for(int i=0; i<20; i++)
            {
                temps.Add(1000.0*rdmService.NextDouble());
                times.Add(200.0 + 300.0*rdmService.NextDouble());
            }
        }

        private void ProcessingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An enabled Cancel role is the only state that lets a user close the form, and then
            // the owner is told. In every other state a user close is cancelled, while closes for
            // other reasons, such as an application exit, go ahead without notifying the owner.
            if (Button41.Functionality == LabelledButton.BtnFunctionality.Cancel && Button41.Enabled)
            {
                if (m_ICtlOwner != null)
                    m_ICtlOwner.ProcessingFormClosing();
            }
            else
            {
                e.Cancel = (e.CloseReason == CloseReason.UserClosing);
            }
        }

        private void m_splitContainer_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {

        }

        private void m_StepProgressBar_Click(object sender, EventArgs e)
        {

        }

        private void m_slave21_button_Click(object sender, EventArgs e)
        {

        }

        private void m_slave32_button_Click(object sender, EventArgs e)
        {

        }

    }
}
