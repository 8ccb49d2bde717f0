/*
 * Shows one row per device, each with a coloured status label and the activity name, while a
 * background backup runs. The constructor marks each device as selected or not in a status array
 * and lays out the rows. The backup thread is created on the first timer tick and receives that
 * same array. Every 300 ms the tick handler rereads the array and repaints the labels. When the
 * thread ends, the timer stops and the OK button is enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// Shows the progress of the backup activities of the selected devices.
	/// </summary>
	public class BackupStatus : System.Windows.Forms.Form
	{
        private CoreService svc;
		private System.Windows.Forms.Label[] DeviceLabelArr;
		private System.Windows.Forms.Label[] DeviceStatusLabelArr;
        /// <summary>
        /// This array and the colour array below are both indexed by the integer value of
        /// TActivityStatus, so both must keep the same length and the same order as the enum
        /// values.
        /// </summary>
        private string[] StatusLabelArray = {"--", "Ready", "In progress...", "Backup Fail", "USB Backup Fail", "CFlash Backup Fail", "OK"};
        /// <summary>
        /// Gray is a marker rather than a displayed colour: GetActivityStatusLabel replaces it with
        /// the form background, so the first and last states appear unhighlighted.
        /// </summary>
        private System.Drawing.Color[] StatusColorArray = {
                                                          System.Drawing.Color.Gray, System.Drawing.Color.Green, 
                                                          System.Drawing.Color.LightGreen, System.Drawing.Color.Red,
                                                          System.Drawing.Color.Orange, System.Drawing.Color.Orange,
                                                          System.Drawing.Color.Gray};

		private System.Windows.Forms.GroupBox DevicesGroupBox;
        private System.ComponentModel.IContainer components;

        private string[] m_ActivityName;
		private System.Windows.Forms.Timer BackupStatusTimer;
        private System.Windows.Forms.Button OkBtn;
        private BackupThread.TActivityStatus[] m_ActivityStatus;
        private BackupThread m_BackupThread;
        private Action m_StartBackup;
        private WaitForm m_WaitForm;
        private TCameraRestore m_CameraRestore;

        /// <summary>
        /// The device name, selection, address and socket arrays are parallel per device, but only
        /// DeviceName's length sets the row count, so isSelectedDeviceArr needs at least that many
        /// entries.
        /// </summary>
        public BackupStatus(TCameraRestore CameraRestore, CoreService S, string[] DeviceName, string[] DeviceAddrArr, int[] DeviceSoketArr, bool[] isSelectedDeviceArr)
		{
            m_CameraRestore = CameraRestore;
            this.SuspendLayout();
            InitializeComponent();
            svc = S;
            m_ActivityName = new string[DeviceName.Length];
            m_ActivityStatus = new BackupThread.TActivityStatus[DeviceName.Length];
            for (int i = 0; i < DeviceName.Length; i++)
            {
                m_ActivityName[i] = string.Format("{0} backup", DeviceName[i]);
                m_ActivityStatus[i] = (isSelectedDeviceArr[i] ? 
                    BackupThread.TActivityStatus.READY_ACTSTS : BackupThread.TActivityStatus.UNSELECTED_ACTSTS);
            }

            // The fields are passed as out arguments, so the created labels go straight into the
            // fields that the timer later updates.
            LayoutControls(out DeviceLabelArr, out DeviceStatusLabelArr);
            m_WaitForm = new WaitForm();
            m_WaitForm.Visible = false;
            this.ResumeLayout();

            // The same status array is shared with the thread; the timer reads the values the
            // thread writes. The thread starts at the first tick, inside this dialog's modal loop:
            // under Mono a modal loop started later disables a message box the thread shows.
            m_StartBackup = () => m_BackupThread = new BackupThread(S, m_ActivityName, DeviceAddrArr, DeviceSoketArr, m_ActivityStatus, m_CameraRestore);
        }

        private void GetActivityStatusLabel(int DeviceNum, out string Text, out Color BkColor)
        {
            Text = this.StatusLabelArray[(int)m_ActivityStatus[DeviceNum]];
            BkColor = this.StatusColorArray[(int)m_ActivityStatus[DeviceNum]];
            if (BkColor == System.Drawing.Color.Gray) BkColor = base.BackColor;
        }
		
		private void LayoutControls(out System.Windows.Forms.Label[] DeviceLabelArr, 
            out System.Windows.Forms.Label[] DeviceStatusLabelArr)
		{		
			DeviceLabelArr = new Label[m_ActivityName.Length];
			DeviceStatusLabelArr = new Label[m_ActivityName.Length];
	
			int i;
			int j = 0;
            System.Drawing.Size aLabelSizeBtn = new System.Drawing.Size(256, 24);
            System.Drawing.Size aStatusSizeBtn = new System.Drawing.Size(160, aLabelSizeBtn.Height - 8);

            // Width is 256 + 160 + 40 = 456. Height leaves one row for the caption plus half a
            // row, so 3 devices give (3+1)*24 + 12 = 108.
            System.Drawing.Size aGroupBoxSize = new System.Drawing.Size(aLabelSizeBtn.Width + aStatusSizeBtn.Width + 40, 
				(DeviceLabelArr.Length +1)*aLabelSizeBtn.Height + aLabelSizeBtn.Height/2);

			this.Top = 0;
			// With the designer's group box at (8, 8) and 3 devices, this gives a client size of
			// 472 by 8 + 108 + 23 + 20 = 159, where 23 is the button height.
			int neededWidth = aGroupBoxSize.Width + 2*DevicesGroupBox.Left;
            int neededHeight = DevicesGroupBox.Top + aGroupBoxSize.Height + OkBtn.Height + 20;
            this.ClientSize = new System.Drawing.Size(neededWidth, neededHeight);
			//
			// Devices Group Box
			//
			this.DevicesGroupBox.ClientSize = aGroupBoxSize;
		
			// Device Labels and respective Status Labels
            j = 0;
			for (i = 0; i < m_ActivityName.Length; i++)
			{	
				DeviceStatusLabelArr[i] = new System.Windows.Forms.Label();
				// Rows start one label height down, below the group box caption: row 0 sits at y =
				// 28 and each later row is 24 pixels lower.
				DeviceStatusLabelArr[i].Location = new System.Drawing.Point(16, aLabelSizeBtn.Height + i*aLabelSizeBtn.Height + 4);
				DeviceStatusLabelArr[i].Name = string.Format("{0} status", m_ActivityName[i]);
				DeviceStatusLabelArr[i].Size = aStatusSizeBtn;
				DeviceStatusLabelArr[i].TabIndex = j++;
                string Txt;
                Color BkColor;
                this.GetActivityStatusLabel(i, out Txt, out BkColor);
                DeviceStatusLabelArr[i].BackColor = BkColor;
                DeviceStatusLabelArr[i].Text = Txt;
				DeviceStatusLabelArr[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				DevicesGroupBox.Controls.Add(DeviceStatusLabelArr[i]);
				
				DeviceLabelArr[i] = new System.Windows.Forms.Label();
				// The name label sits 13 pixels right of its status label (x = 16 + 160 + 13 =
				// 189) and 4 pixels higher, because it is 8 pixels taller.
				DeviceLabelArr[i].Location = new System.Drawing.Point(DeviceStatusLabelArr[i].Location.X + DeviceStatusLabelArr[i].Width + 13,
					DeviceStatusLabelArr[i].Location.Y - 4);
                DeviceLabelArr[i].Name = m_ActivityName[i]; 
				DeviceLabelArr[i].Size = aLabelSizeBtn;
				DeviceLabelArr[i].TabIndex = j++;
                DeviceLabelArr[i].Text = m_ActivityName [i];
				DeviceLabelArr[i].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				DevicesGroupBox.Controls.Add(DeviceLabelArr[i]);
			}
            // In the 3-device example the button lands at y = 126 and x = (456 - 96) / 2 = 180.
            this.OkBtn.Top = this.DevicesGroupBox.Top + aGroupBoxSize.Height + 10;
            this.OkBtn.Left = (aGroupBoxSize.Width - this.OkBtn.Width)/2;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				m_WaitForm.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.OkBtn = new System.Windows.Forms.Button();
			this.DevicesGroupBox = new System.Windows.Forms.GroupBox();
			this.BackupStatusTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// OkBtn
			// 
			this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkBtn.Enabled = false;
			this.OkBtn.Location = new System.Drawing.Point(120, 104);
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.Size = new System.Drawing.Size(96, 23);
			this.OkBtn.TabIndex = 4;
			this.OkBtn.Text = "Ok";
			// 
			// DevicesGroupBox
			// 
			this.DevicesGroupBox.Location = new System.Drawing.Point(8, 8);
			this.DevicesGroupBox.Name = "DevicesGroupBox";
			this.DevicesGroupBox.Size = new System.Drawing.Size(320, 88);
			this.DevicesGroupBox.TabIndex = 5;
			this.DevicesGroupBox.TabStop = false;
			this.DevicesGroupBox.Text = "Backup activities";
			// 
			// BackupStatusTimer
			// 
			this.BackupStatusTimer.Enabled = true;
			this.BackupStatusTimer.Interval = 300;
			this.BackupStatusTimer.Tick += new System.EventHandler(this.BackupStatusTimer_Tick);
			// 
			// BackupStatus
			//
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 142);
			this.Controls.Add(this.DevicesGroupBox);
			this.Controls.Add(this.OkBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "BackupStatus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Backup";
			this.ResumeLayout(false);
		}
		#endregion

		private void BackupStatusTimer_Tick(object sender, System.EventArgs e)
		{
            // The first tick runs inside the dialog's message loop, so the backup actually begins
            // here.
            if (m_BackupThread == null) m_StartBackup();
            // Once the thread has finished, the timer stops and OK becomes usable. The loop below
            // still runs this one last time, so the final statuses are shown.
            if (m_BackupThread.IsAlive == false)
            {
                this.BackupStatusTimer.Enabled = false;
                this.OkBtn.Enabled = true;
            }
            for (int i = 0; i < m_ActivityName.Length; i++)
            {
                Color BkColor;
                string Txt;
                this.GetActivityStatusLabel(i, out Txt, out BkColor);
                this.DeviceStatusLabelArr[i].BackColor = BkColor;
                this.DeviceStatusLabelArr[i].Text = Txt;
            }

            this.m_WaitForm.Visible = this.m_BackupThread.ShowWaitForm();
         }

	}
}
