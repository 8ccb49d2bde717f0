/*
 * Shows a warning dialog with lines of text in a read-only, centred box and one Yes button that
 * closes it. The text comes either from the string[] constructor or from the static ShowDialog
 * helper, which builds the form with the parameterless constructor and sets the lines itself.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// Summary description for MessageForm.
	/// </summary>
	public class MessageForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.TextBox m_textbox;
        private System.Windows.Forms.Button m_button_Yes;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Panel m_panel;

        public MessageForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        public MessageForm(string[] message)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Each array element becomes one displayed line.
            m_textbox.Lines = message;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
            this.m_button_Yes = new System.Windows.Forms.Button();
            this.m_panel = new System.Windows.Forms.Panel();
            this.m_textbox = new System.Windows.Forms.TextBox();
            this.m_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_button_Yes
            // 
            this.m_button_Yes.Location = new System.Drawing.Point(192, 56);
            this.m_button_Yes.Name = "m_button_Yes";
            this.m_button_Yes.Size = new System.Drawing.Size(75, 23);
            this.m_button_Yes.TabIndex = 6;
            this.m_button_Yes.Text = "Yes";
            this.m_button_Yes.Click += new System.EventHandler(this.m_button_Yes_Click);
            // 
            // m_panel
            // 
            this.m_panel.Controls.Add(this.m_textbox);
            this.m_panel.Location = new System.Drawing.Point(8, 8);
            this.m_panel.Name = "m_panel";
            this.m_panel.Size = new System.Drawing.Size(448, 40);
            this.m_panel.TabIndex = 9;
            // 
            // m_textbox
            // 
            this.m_textbox.BackColor = System.Drawing.SystemColors.Control;
            this.m_textbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_textbox.Location = new System.Drawing.Point(0, 0);
            this.m_textbox.Multiline = true;
            this.m_textbox.Name = "m_textbox";
            this.m_textbox.ReadOnly = true;
            this.m_textbox.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_textbox.Size = new System.Drawing.Size(448, 40);
            this.m_textbox.TabIndex = 5;
            this.m_textbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // MessageForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(458, 87);
            this.Controls.Add(this.m_button_Yes);
            this.Controls.Add(this.m_panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Warning";
            this.m_panel.ResumeLayout(false);
            this.m_panel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void m_button_Yes_Click(object sender, System.EventArgs e)
        {
            // Close only hides a form shown modally, but disposes a form shown modeless.
            Close();
        }


        /// <summary>
        /// When modal, the call blocks until the form closes and then disposes it, because closing
        /// a modal form does not. The modeless path returns at once, and the form disposes itself
        /// when it is closed.
        /// </summary>
        public static void ShowDialog(IWin32Window owner, string[] message, bool modal)
        {
            MessageForm f = new MessageForm();
            f.m_textbox.Lines = message;
            if (modal)
            {
                f.ShowDialog(owner);
                f.Dispose();
            }
            else
            {
                f.Show();
            }
        }

    }

}
