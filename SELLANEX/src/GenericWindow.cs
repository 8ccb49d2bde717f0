using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SELLANEX
{
    /// <summary>
    /// Summary description for GenericWindow.
    /// </summary>
    public class GenericWindow : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox m_textBox;
        /// <summary>
        /// Set only by the three-argument constructor.
        /// </summary>
        private SELLANEXMain m_GUI;

        /**
		* Property for derived classes to query if intentional dialog
		* exit or requested GUI exit
		*/
        private bool m_exitingGUI;
        private System.Windows.Forms.Button m_AbortBtn;
        /// <summary>
        /// True only after OnExit, so a close requested by the GUI can be told from any other
        /// close.
        /// </summary>
        public bool ExitingGUI
        {
            get { return m_exitingGUI; }
            set { m_exitingGUI = value; }
        }    /**
		 * Property for derived classes to set the displayed get
		 * message, or get the displayed message
		 */


        public string Message
        {
            get
            {
                return m_textBox.Text;
            }

            set
            {
                m_textBox.Text = value;
            }
        }    /*
		 * Clean up any resources being used.
		 */


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }    /*
         * Required method for Designer support - do not modify
		 * the contents of this method with the code editor.
		 */


        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GenericWindow));
            this.m_AbortBtn = new System.Windows.Forms.Button();
            this.m_textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();

            this.m_AbortBtn.BackColor = System.Drawing.SystemColors.Control;
            this.m_AbortBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_AbortBtn.Location = new System.Drawing.Point(123, 144);
            this.m_AbortBtn.Name = "m_AbortBtn";
            this.m_AbortBtn.TabIndex = 0;
            this.m_AbortBtn.Text = "&Abort";
            this.m_AbortBtn.Click += new System.EventHandler(this.AbortBtn_Click);

            this.m_textBox.AcceptsReturn = true;
            this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textBox.CausesValidation = false;
            this.m_textBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.m_textBox.Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_textBox.Location = new System.Drawing.Point(20, 24);
            this.m_textBox.Multiline = true;
            this.m_textBox.Name = "m_textBox";
            this.m_textBox.ReadOnly = true;
            this.m_textBox.Size = new System.Drawing.Size(280, 104);
            this.m_textBox.TabIndex = 0;
            this.m_textBox.TabStop = false;
            this.m_textBox.Text = "";
            this.m_textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(320, 192);
            this.Controls.Add(this.m_AbortBtn);
            this.Controls.Add(this.m_textBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "GenericWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);

        }    /*
		 * GenericWindow Constructor that takes the main GUIDisplay, a text title
		 * and a message
		 */


        public GenericWindow(SELLANEXMain theApp, string text,
            string message) : this()
        {
            // ": this()" has already run InitializeComponent, so m_textBox exists before the
            // message is set.
            m_exitingGUI = false;

            m_GUI = theApp;
            this.Text = text;
            m_textBox.Text = message;
        }   /*
		 * GenericWindow Constructor
		 */

        public GenericWindow()
        {
            //
            //Required for Windows Form Designer support
            //
            InitializeComponent();
            // Set after the designer code, so it overrides the designer's text colour.
            m_textBox.ForeColor = System.Drawing.Color.White;
        }   /*
		 * Override the base Show to set initial window size and place
		 * (the base Show method is not virtual)
		 */


        public void Show()

        {
            // This hides Form.Show rather than overriding it, so a call through a Form-typed
            // reference bypasses it.
            base.Show();
        }   /*
		 * Handler for the Abort button
		 */

        private void AbortBtn_Click(object sender, System.EventArgs e)
        {
            // A modal window is hidden by Close, not disposed, so it can be shown again. Close, not
            // Hide: under Mono a Hide ends ShowDialog without enabling again the windows it disabled.
            m_GUI.StopProcessing();
            this.Close();
        }   /*
		 * Method by the GUI Display class to force closure of the popup
		 * dialog
		 */

        public void OnExit()
        {
            // Set before Close so that the close handlers already see the flag.
            m_exitingGUI = true;
            Close();
        }

    }
}
