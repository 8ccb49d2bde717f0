/*
 * A modal form that shows and edits two entries of a shared Settings store: a file name kept under
 * the key "LogFileName" and a close-timeout choice kept under "SlaveWinTOut" as the combo box
 * index. The constructor reads each entry and adds a default when the lookup throws
 * ArgumentOutOfRangeException. The Accept handler writes both entries back the same way and then
 * saves. After the dialog closes, the caller reads the chosen values through SlaveWinTOut and
 * BkgImgFName.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// Dialog for editing the application settings.
	/// </summary>
	public class SettingsDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox m_groupBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button n_btnOK;
		private System.Windows.Forms.Button m_btnCancel;
		/// <summary>
		/// Set only by the constructor that takes a Settings; the Accept handler reads it.
		/// </summary>
		private Settings m_setts;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label SlaveWinCloseLabel;
		private System.Windows.Forms.Label m_labelBkgImgFileName;
		private System.Windows.Forms.Button m_btnBkgImgFile;
		private System.Windows.Forms.TextBox m_BkgImgFileName;
		private System.Windows.Forms.ComboBox SlaveWinCloseComboBox;

		public SettingsDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public SettingsDlg(Settings sets)
			:this()
		{
			m_setts = sets;
			try
			{
				Setting stBkgImg = m_setts.Item("LogFileName");
				m_BkgImgFileName.Text = stBkgImg.Value;
			}
			catch (ArgumentOutOfRangeException)
			{
				// Item throws when the key is absent, so a placeholder entry is added and later
				// Update calls can find it.
				m_BkgImgFileName.Text = "<unspecified>";
				Setting newBkgImg = new Setting("LogFileName", m_BkgImgFileName.Text);
				m_setts.Add(newBkgImg);
			}
			// Slave specific windows timeout
			try
			{
				Setting setSlaveWinTOut = m_setts.Item("SlaveWinTOut");
				// The stored number is the combo index, not milliseconds. iValue uses int.Parse,
				// so a non-numeric value raises FormatException, which this catch does not handle.
				SlaveWinCloseComboBox.SelectedIndex = setSlaveWinTOut.iValue;
			}
			catch (ArgumentOutOfRangeException)
			{
				// Index 1, "after 15 minutes", is the default.
				SlaveWinCloseComboBox.SelectedIndex = 1;
				Setting newSlaveWinTOut = new Setting("SlaveWinTOut", SlaveWinCloseComboBox.SelectedIndex);
				m_setts.Add(newSlaveWinTOut);
			}

		}


		/// <summary>
		/// Returns the Slave Specific windows close timeout. In miliseconds.
		/// </summary>
		public int SlaveWinTOut
		{
			get
			{
				// Maps the index to milliseconds; for example, index 2 gives 60 * 60 * 1000 =
				// 3600000. Index 3, or no selection (-1), gives 0.
				switch (SlaveWinCloseComboBox.SelectedIndex)
				{
					case 0: // close after 5 min
						return 300000; 
					case 1: // close after 15 min
						return 900000; 
					case 2: // close after 1 hour
						return 3600000;
					case 3: // never
						return 0;
				}
				return 0;
			}
		}

		/// <summary>
		/// Returns the new Background image file name.
		/// </summary>
		public string BkgImgFName
		{
			get
			{
				return m_BkgImgFileName.Text;
			}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SettingsDlg));
			this.m_groupBox = new System.Windows.Forms.GroupBox();
            this.m_labelBkgImgFileName = new System.Windows.Forms.Label();
            this.m_btnBkgImgFile = new System.Windows.Forms.Button();
            this.m_BkgImgFileName = new System.Windows.Forms.TextBox();
            this.n_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SlaveWinCloseComboBox = new System.Windows.Forms.ComboBox();
            this.SlaveWinCloseLabel = new System.Windows.Forms.Label();
            this.m_groupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_groupBox
            // 
            this.m_groupBox.Controls.Add(this.m_labelBkgImgFileName);
            this.m_groupBox.Controls.Add(this.m_btnBkgImgFile);
            this.m_groupBox.Controls.Add(this.m_BkgImgFileName);
            this.m_groupBox.Location = new System.Drawing.Point(8, 72);
            this.m_groupBox.Name = "m_groupBox";
            this.m_groupBox.Size = new System.Drawing.Size(424, 48);
            this.m_groupBox.TabIndex = 1;
            this.m_groupBox.TabStop = false;
            this.m_groupBox.Text = "Background image";
            // 
            // m_labelBkgImgFileName
            // 
            this.m_labelBkgImgFileName.Location = new System.Drawing.Point(8, 18);
            this.m_labelBkgImgFileName.Name = "m_labelBkgImgFileName";
            this.m_labelBkgImgFileName.Size = new System.Drawing.Size(88, 16);
            this.m_labelBkgImgFileName.TabIndex = 9;
            this.m_labelBkgImgFileName.Text = "File Name: ";
            // 
            // m_btnBkgImgFile
            // 
            this.m_btnBkgImgFile.Location = new System.Drawing.Point(336, 15);
            this.m_btnBkgImgFile.Name = "m_btnBkgImgFile";
            this.m_btnBkgImgFile.TabIndex = 10;
            this.m_btnBkgImgFile.Text = "C&hange...";
            this.m_btnBkgImgFile.Click += new System.EventHandler(this.m_btnBkgImgFile_Click);
            // 
            // m_BkgImgFileName
            // 
            this.m_BkgImgFileName.Location = new System.Drawing.Point(96, 16);
            this.m_BkgImgFileName.Name = "m_BkgImgFileName";
            this.m_BkgImgFileName.Size = new System.Drawing.Size(234, 20);
            this.m_BkgImgFileName.TabIndex = 8;
            this.m_BkgImgFileName.Text = "";
            // 
            // n_btnOK
            // 
            this.n_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.n_btnOK.Location = new System.Drawing.Point(96, 128);
            this.n_btnOK.Name = "n_btnOK";
            this.n_btnOK.TabIndex = 2;
            this.n_btnOK.Text = "&Accept";
            this.n_btnOK.Click += new System.EventHandler(this.n_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(280, 128);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "&Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SlaveWinCloseComboBox);
            this.groupBox1.Controls.Add(this.SlaveWinCloseLabel);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(424, 56);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Slave specific windows";
            // 
            // SlaveWinCloseComboBox
            // 
            this.SlaveWinCloseComboBox.Items.AddRange(new object[] {
            "after 5 minutes",
            "after 15 minutes",
            "after 1 hour",
            "never"});
            this.SlaveWinCloseComboBox.Location = new System.Drawing.Point(136, 22);
            this.SlaveWinCloseComboBox.Name = "SlaveWinCloseComboBox";
            this.SlaveWinCloseComboBox.Size = new System.Drawing.Size(264, 21);
            this.SlaveWinCloseComboBox.TabIndex = 1;
            this.SlaveWinCloseComboBox.Text = "comboBox1";
            // 
            // SlaveWinCloseLabel
            // 
            this.SlaveWinCloseLabel.Location = new System.Drawing.Point(8, 24);
            this.SlaveWinCloseLabel.Name = "SlaveWinCloseLabel";
            this.SlaveWinCloseLabel.Size = new System.Drawing.Size(120, 16);
            this.SlaveWinCloseLabel.TabIndex = 0;
            this.SlaveWinCloseLabel.Text = "Close when not used:";
            this.SlaveWinCloseLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // SettingsDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(440, 164);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.n_btnOK);
            this.Controls.Add(this.m_groupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SELLANEX Application Settings";
            this.m_groupBox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		private void m_btnBkgImgFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Select Source File";
			openFileDialog.CheckFileExists = openFileDialog.CheckPathExists = true;
			openFileDialog.InitialDirectory = ".";
			openFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|All files (*.*)|*.*";
			openFileDialog.FilterIndex = 0;
			openFileDialog.RestoreDirectory = true;
			// The text box changes only on OK, so cancelling the file dialog keeps the previous
			// name.
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				m_BkgImgFileName.Text = openFileDialog.FileName;
			}
			openFileDialog.Dispose();
		}

		private void n_btnOK_Click(object sender, System.EventArgs e)
		{
			// Check for existance of Background image file name
			try
			{
				// Update throws when the key is absent, so the catch adds the entry instead.
				m_setts.Update("LogFileName", m_BkgImgFileName.Text);
			}
			catch (ArgumentOutOfRangeException)
			{
				Setting newBkgImg = new Setting("LogFileName", m_BkgImgFileName.Text);
				m_setts.Add(newBkgImg);
			}
			// Check for existance of 'slave specific windows close timeout'
			try
			{
				m_setts.Update("SlaveWinTOut", SlaveWinCloseComboBox.SelectedIndex);
			}
			catch (ArgumentOutOfRangeException)
			{
				Setting newSlaveWinTOut = new Setting("SlaveWinTOut", SlaveWinCloseComboBox.SelectedIndex);
				m_setts.Add(newSlaveWinTOut);
			}
			// Add and Update already save when AutoSave is on; this call writes the file either
			// way.
			m_setts.Save();
		}
	}
}
