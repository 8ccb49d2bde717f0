/*
 * Shows a login form where the user picks one of four domains from a combo box and, for every
 * domain except the first, types a password. After the form closes, the caller reads the public
 * fields runGenius, key and rememberAuthentication. Changing the domain or editing the password
 * both toggle the password box and the OK button. OK is enabled only when the first domain is
 * chosen or some password text is present. Pressing OK, or Return in the password box, checks the
 * password, builds key and closes the form; three failed checks close it with runGenius false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// Summary description for Authentication.
	/// </summary>
	public class GeniusAuthentication : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_userLabel;
		private System.Windows.Forms.Label m_passwordLabel;
		private System.Windows.Forms.ComboBox m_UserDomainUpDown;

		private System.Windows.Forms.Button m_OKButton;
		private System.Windows.Forms.CheckBox m_rememberCheckBox;
		private System.Windows.Forms.Label m_RememberLabel;
		private System.Windows.Forms.TextBox m_passwordTextBox;
		private System.Windows.Forms.Button m_CloseButton;

		/// <summary>
		/// Result read by the caller after the form closes: true only when the first domain was
		/// accepted or a password matched; Load resets it to false.
		/// </summary>
		public bool runGenius;
		public bool rememberAuthentication;

		/// <summary>
		/// Count of failed password checks since the form was created, shared by all three password
		/// domains and never reset, so the third failure in total closes the form.
		/// </summary>
		private int retray;
		/// <summary>
		/// Argument string for the caller: empty for the first domain, otherwise "/L " + domain
		/// text + " " + the password as typed, e.g. domain installer with password typed as p gives
		/// "/L installer p"; the typed case is kept even though the check ignores case.
		/// </summary>
		public string key;
		
		///<summary>
        ///Required designer variable.
        ///</summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public GeniusAuthentication()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null ) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GeniusAuthentication));
			this.m_OKButton = new System.Windows.Forms.Button();
			this.m_rememberCheckBox = new System.Windows.Forms.CheckBox();
			this.m_userLabel = new System.Windows.Forms.Label();
			this.m_passwordLabel = new System.Windows.Forms.Label();
			this.m_passwordTextBox = new System.Windows.Forms.TextBox();
			this.m_UserDomainUpDown = new System.Windows.Forms.ComboBox();
			this.m_RememberLabel = new System.Windows.Forms.Label();
			this.m_CloseButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_OKButton
			// 
			this.m_OKButton.Location = new System.Drawing.Point(48, 176);
			this.m_OKButton.Name = "m_OKButton";
			this.m_OKButton.TabIndex = 3;
			this.m_OKButton.Text = "OK";
			this.m_OKButton.Click += new System.EventHandler(this.m_OKButton_Click);
			// 
			// m_rememberCheckBox
			// 
			this.m_rememberCheckBox.Location = new System.Drawing.Point(24, 104);
			this.m_rememberCheckBox.Name = "m_rememberCheckBox";
			this.m_rememberCheckBox.Size = new System.Drawing.Size(16, 48);
			this.m_rememberCheckBox.TabIndex = 2;
			this.m_rememberCheckBox.CheckedChanged += new System.EventHandler(this.m_rememberCheckBox_CheckedChanged);
			// 
			// m_userLabel
			// 
			this.m_userLabel.Location = new System.Drawing.Point(24, 32);
			this.m_userLabel.Name = "m_userLabel";
			this.m_userLabel.Size = new System.Drawing.Size(100, 16);
			this.m_userLabel.TabIndex = 7;
			this.m_userLabel.Text = "Username:";
			// 
			// m_passwordLabel
			// 
			this.m_passwordLabel.Location = new System.Drawing.Point(24, 64);
			this.m_passwordLabel.Name = "m_passwordLabel";
			this.m_passwordLabel.Size = new System.Drawing.Size(100, 16);
			this.m_passwordLabel.TabIndex = 6;
			this.m_passwordLabel.Text = "Password:";
			// 
			// m_passwordTextBox
			// 
			this.m_passwordTextBox.Location = new System.Drawing.Point(144, 64);
			this.m_passwordTextBox.Name = "m_passwordTextBox";
			
			this.m_passwordTextBox.PasswordChar = '*';
			this.m_passwordTextBox.ReadOnly = true;
			this.m_passwordTextBox.Size = new System.Drawing.Size(120, 20);  
			this.m_passwordTextBox.TabIndex = 1;
			this.m_passwordTextBox.Text = "";
			this.m_passwordTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_passwordTextBox_KeyDown);
			this.m_passwordTextBox.TextChanged += new System.EventHandler(this.m_passwordTextBox_TextChanged);
			
			// 
			// m_UserDomainUpDown
			// 
			this.m_UserDomainUpDown.Items.AddRange(new object[] {
																	"user",
																	"installer",
																	"programmer",
																	"reserved"});
			this.m_UserDomainUpDown.Location = new System.Drawing.Point(144, 28);
			this.m_UserDomainUpDown.Name = "m_UserDomainUpDown";
			this.m_UserDomainUpDown.Size = new System.Drawing.Size(121, 21);  
			this.m_UserDomainUpDown.TabIndex = 0;
			this.m_UserDomainUpDown.SelectedIndexChanged += new System.EventHandler(this.m_UserDomainUpDown_SelectedItemChanged);
			// 
			// m_RememberLabel
			// 
			this.m_RememberLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_RememberLabel.Location = new System.Drawing.Point(64, 112);
			this.m_RememberLabel.Name = "m_RememberLabel";
			this.m_RememberLabel.Size = new System.Drawing.Size(208, 40);
			this.m_RememberLabel.TabIndex = 5;
			this.m_RememberLabel.Text = "Remember Genius authentication credentials during all GUI session.";
			this.m_RememberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_CloseButton
			// 
			this.m_CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_CloseButton.Location = new System.Drawing.Point(168, 176);
			this.m_CloseButton.Name = "m_CloseButton";
			this.m_CloseButton.TabIndex = 4;
			this.m_CloseButton.Text = "Cancel";
			this.m_CloseButton.Click += new System.EventHandler(this.m_CloseButton_Click);
			// 
			// GeniusAuthentication
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_CloseButton;
			this.ClientSize = new System.Drawing.Size(292, 220);
			this.Controls.Add(this.m_CloseButton);
			this.Controls.Add(this.m_RememberLabel);
			this.Controls.Add(this.m_UserDomainUpDown);
			this.Controls.Add(this.m_passwordTextBox);
			this.Controls.Add(this.m_passwordLabel);
			this.Controls.Add(this.m_userLabel);
			this.Controls.Add(this.m_rememberCheckBox);
			this.Controls.Add(this.m_OKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "GeniusAuthentication";
			this.ShowInTaskbar = false;
			this.Text = "Genius Authentication";
			this.Load += new System.EventHandler(this.GeniusAuthentication_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Selects the default user domain when the form loads.
		/// </summary>
		private void GeniusAuthentication_Load(object sender, System.EventArgs e)
		{
			// Setting index 0 fires m_UserDomainUpDown_SelectedItemChanged, which makes the
			// password box read-only, clears it and enables OK.
			this.m_UserDomainUpDown.SelectedIndex = 0;
			this.runGenius = false;
		}

		//========================================================
		// m_OKButton_Click
		//
		// handles the ok_button press
		//========================================================
		private void m_OKButton_Click(object sender, System.EventArgs e)
		{
			// Index 0 needs no password; indexes 1 to 3 each compare the upper-cased password text
			// with their own fixed string, so the check ignores case.
			int i = m_UserDomainUpDown.SelectedIndex;
			switch (i) {
				case 0:		// guest
					this.runGenius = true;
					this.key = "";
					this.Close();
					break;
					
				case 1:		// installer
					if (this.m_passwordTextBox.Text.ToUpper() == "INSTALLER-PASSWORD")
					{
						this.runGenius = true;
						this.key = "/L " + this.m_UserDomainUpDown.Text + " " + this.m_passwordTextBox.Text;
						this.Close();
					}
					else	// password not valid
					{
						// A wrong password leaves the form open for another try until the third
						// failure, which closes it with runGenius false.
						this.retray++;
						if (this.retray == 3)
						{
							this.runGenius = false;
							this.Close();
						}
					}
					break;

				case 2: // Programmer
					if (this.m_passwordTextBox.Text.ToUpper() == "PROGRAMMER-PASSWORD")
					{
						this.runGenius = true;
						this.key = "/L " + this.m_UserDomainUpDown.Text + " " + this.m_passwordTextBox.Text;
						this.Close();
					}
					else	// password not valid
					{
						// Same rule as the installer case, using the same shared failure count.
						this.retray++;
						if (this.retray == 3)
						{
							this.runGenius = false;
							this.Close();
						}
					}
					break;
					
				case 3: // Reserved
					if (this.m_passwordTextBox.Text.ToUpper() == "RESERVED-PASSWORD")
					{
						this.runGenius = true;
						this.key = "/L " + this.m_UserDomainUpDown.Text + " " + this.m_passwordTextBox.Text;
						this.Close();
					}
					else	// password not valid
					{
						this.retray++;
						if (this.retray == 3)
						{
							this.runGenius = false;
							this.Close();
						}
					}
					break;
			}
		}
		
		
		private void m_UserDomainUpDown_SelectedItemChanged(object sender, System.EventArgs e)
		{
			// Any domain other than the first needs a password, so OK is enabled only if text is
			// already present.
			if (m_UserDomainUpDown.SelectedIndex != 0)
			{
				m_passwordTextBox.ReadOnly = false;
				if (m_passwordTextBox.Text != "")
				{
					m_OKButton.Enabled = true;
				} else {
					m_OKButton.Enabled = false;
				}
			}
			else
			{
				// Clearing the text raises TextChanged, which leaves OK alone because index 0 is
				// selected; the next line then enables it.
				m_passwordTextBox.ReadOnly = true;
				m_passwordTextBox.Text = "";
				m_OKButton.Enabled = true;
			}
		}


	
		private void m_passwordTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if (m_passwordTextBox.Text != "")
			{
				m_OKButton.Enabled = true;
			} else {
				// Empty text disables OK only for password domains; for the first domain it stays
				// enabled.
				if (m_UserDomainUpDown.SelectedIndex != 0)
				{
					m_OKButton.Enabled = false;
				}
			}
		}

		/// <summary>
		/// The button's DialogResult is Cancel and it is the form's CancelButton, so Escape also
		/// reaches this handler; runGenius keeps the false set at load.
		/// </summary>
		private void m_CloseButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void m_rememberCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			this.rememberAuthentication = m_rememberCheckBox.Checked;
		}

		private void m_passwordTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return runs the OK handler directly, without going through the button's Enabled
			// state.
			if (e.KeyCode == Keys.Return)
			{
				m_OKButton_Click(sender, e);
			}
		}
	}
}
