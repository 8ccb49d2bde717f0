/*
 * Builds a fixed-size backup dialog with one checkbox per device name, all checked at first, and
 * resizes the form and group box to fit the number of names. The constructor runs the designer
 * setup first and then LayoutControls, which reads the designer's group box and buttons to place
 * the checkboxes and move the buttons below them. The checked state is read back by device index
 * through isSelectedDevice. The Start backup and Cancel buttons close the dialog with OK and
 * Cancel.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SELLANEX
{
	/// <summary>
	/// Summary description for BackupSelect.
	/// </summary>
	public class BackupSelect : System.Windows.Forms.Form
	{
        private CoreService svc;
        /// <summary>
        /// Index i here matches index i of m_DeviceName, which is what isSelectedDevice relies on.
        /// </summary>
        private System.Windows.Forms.CheckBox[] checkBox;
        private string[] m_DeviceName;

        private System.Windows.Forms.Button BackupBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.GroupBox DevicesGroupBox;

        /// <summary>
        /// LayoutControls must run after InitializeComponent, because it reads DevicesGroupBox and
        /// CancelBtn, which the designer code creates.
        /// </summary>
        public BackupSelect(CoreService S, string[] DeviceName)
        {
	        this.SuspendLayout();
	        InitializeComponent();
	        svc = S;
            m_DeviceName = DeviceName;
	        checkBox = LayoutControls();
	        this.ResumeLayout();
        }

        /// <summary>
        /// DeviceNum must lie in 0 to DeviceName.Length - 1; any other index throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool isSelectedDevice(int DeviceNum)
        {
	        return checkBox[DeviceNum].Checked;
        }

        private System.Windows.Forms.CheckBox[] LayoutControls()
        {
	        int i;
            System.Windows.Forms.CheckBox[] CheckBox = new System.Windows.Forms.CheckBox[m_DeviceName.Length];
            

	        System.Drawing.Size CheckBoxControlSize = new System.Drawing.Size(256, 24);
            // The group box gets one spare 24 px row above and below the checkboxes; with 3
            // devices it is 286 × (3 + 2) × 24 = 286 × 120.
            System.Drawing.Size DevicesBoxSize = new System.Drawing.Size(CheckBoxControlSize.Width + 30, CheckBox.Length * CheckBoxControlSize.Height + 2 * CheckBoxControlSize.Height);

            // Width adds the group box's left margin (8) on both sides, and height adds its top
            // (8), the button height (23) and 20 px; with 3 devices that gives 302 × 171.
            ClientSize = new System.Drawing.Size(DevicesBoxSize.Width + 2 * DevicesGroupBox.Left, 
                DevicesGroupBox.Top + DevicesBoxSize.Height + CancelBtn.Height + 20);

	        DevicesGroupBox.ClientSize = DevicesBoxSize;

            for (i = 0; i < m_DeviceName.Length; i++)
	        {
                CheckBox[i] = new System.Windows.Forms.CheckBox();
                CheckBox[i].Size = CheckBoxControlSize;
                // Row i sits at y = 24 × (i + 1), so the first box starts one row down and clears
                // the group caption.
                CheckBox[i].Location = new System.Drawing.Point(20, CheckBoxControlSize.Height + i * CheckBoxControlSize.Height);
                CheckBox[i].Name = m_DeviceName[i];
                CheckBox[i].TabIndex = i;
                CheckBox[i].Text = m_DeviceName[i];
                CheckBox[i].Checked = true;
                DevicesGroupBox.Controls.Add(CheckBox[i]);
	        }

            // Both buttons sit 10 px below the group box; with 3 devices that is 8 + 120 + 10 =
            // 138.
            CancelBtn.Top = DevicesGroupBox.Top + DevicesBoxSize.Height + 10;
            BackupBtn.Top = DevicesGroupBox.Top + DevicesBoxSize.Height + 10;

	        return CheckBox;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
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
            this.BackupBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.DevicesGroupBox = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // BackupBtn
            // 
            this.BackupBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BackupBtn.Location = new System.Drawing.Point(154, 104);
            this.BackupBtn.Name = "BackupBtn";
            this.BackupBtn.Size = new System.Drawing.Size(96, 23);
            this.BackupBtn.TabIndex = 3;
            this.BackupBtn.Text = "Start backup";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(42, 104);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(96, 23);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Cancel";
            // 
            // DevicesGroupBox
            // 
            this.DevicesGroupBox.Location = new System.Drawing.Point(8, 8);
            this.DevicesGroupBox.Name = "DevicesGroupBox";
            this.DevicesGroupBox.Size = new System.Drawing.Size(272, 88);
            this.DevicesGroupBox.TabIndex = 5;
            this.DevicesGroupBox.TabStop = false;
            this.DevicesGroupBox.Text = "BackupDevices";
            // 
            // BackupSelect

            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 142);
            this.Controls.Add(this.DevicesGroupBox);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.BackupBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "BackupSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backup";
            this.ResumeLayout(false);

        }
        #endregion
	}
}
