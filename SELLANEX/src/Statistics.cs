/*
 * Displays statistics counters and gauges supplied by a CoreService in two list views inside an
 * MDI child window. Above the lists, read-only boxes show the bounds of the last short and long
 * intervals. Initialize must run before Update: it stores the service, reads the counter and gauge
 * counts, and inserts one row per item. It also records each counter's reference handle, which
 * Update later uses to index the data arrays. StatusChange retitles the window, fills or clears
 * the interval boxes and recolours the lists, and Initialize calls it once with the service's
 * current status. LoadConfig and StoreConfig add a SplitY setting to the base window's keys and
 * forward to both list views.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SELLANEX
{
	/// <summary>
	/// Summary description for StatisticsChild.
	/// </summary>
	public class Statistics : MDIChildWndClass
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblShortIntBeg;
		private System.Windows.Forms.TextBox tbShortIntBeg;
		private System.Windows.Forms.Label lblShortIntEnd;
		private System.Windows.Forms.TextBox tbShortIntEnd;
		private System.Windows.Forms.TextBox tbLongIntEnd;
		private System.Windows.Forms.Label lblLongIntBeg;
		private System.Windows.Forms.TextBox tbLongIntBeg;
		private System.Windows.Forms.Label lblLongIntEnd;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.ContextMenu m_contextMenu;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private int m_iAvailableCounters;
		private int m_iAvailableGauges;

		private ListViewEmbeddedControls.CountersListViewEx lvCounters;
		private ListViewEmbeddedControls.GaugesListViewEx lvGauges;
		private string m_StatusString;

		private CoreService service;
		private int[] m_CountRefHandle;	// Maps each counter to it's reference, if any. Counters present in the reference have no handle of their own.

		public Statistics(Form fParent, Settings setts) : base(fParent, setts, "Statistics") 
		{
			InitializeComponent();

			lvCounters.CreateHeaders(new string[]{"Name", "Tot.count", "Tot", "% tot.",
													  "Count in last SI", "Last SI", "% in last SI",
													  "Count in last LI", "Last LI", "% in last LI"});
			lvCounters.SetInstanceName("StatCounter");

			lvGauges.CreateHeaders(new string[]{"Name", "Curr.value",
												   "Curr.value", "Min", "Max",
												       "Min in last SI", "Max in last SI",
													   "Min in last LI", "Max in last LI"});
			lvGauges.SetInstanceName("StatGauges");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.lblShortIntBeg = new System.Windows.Forms.Label();
			this.tbShortIntBeg = new System.Windows.Forms.TextBox();
			this.lblShortIntEnd = new System.Windows.Forms.Label();
			this.tbShortIntEnd = new System.Windows.Forms.TextBox();
			this.tbLongIntEnd = new System.Windows.Forms.TextBox();
			this.lblLongIntBeg = new System.Windows.Forms.Label();
			this.tbLongIntBeg = new System.Windows.Forms.TextBox();
			this.lblLongIntEnd = new System.Windows.Forms.Label();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.m_contextMenu = new System.Windows.Forms.ContextMenu();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lvCounters = new ListViewEmbeddedControls.CountersListViewEx();
			this.lvGauges = new ListViewEmbeddedControls.GaugesListViewEx();
			this.groupBox.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblShortIntBeg
			// 
			this.lblShortIntBeg.Location = new System.Drawing.Point(6, 16);
			this.lblShortIntBeg.Name = "lblShortIntBeg";
			this.lblShortIntBeg.Size = new System.Drawing.Size(128, 16);
			this.lblShortIntBeg.TabIndex = 0;
			this.lblShortIntBeg.Text = "Last short Interval (SI)";
			this.lblShortIntBeg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbShortIntBeg
			// 
			this.tbShortIntBeg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbShortIntBeg.Location = new System.Drawing.Point(142, 14);
			this.tbShortIntBeg.Name = "tbShortIntBeg";
			this.tbShortIntBeg.ReadOnly = true;
			this.tbShortIntBeg.Size = new System.Drawing.Size(144, 20);
			this.tbShortIntBeg.TabIndex = 1;
			// 
			// lblShortIntEnd
			// 
			this.lblShortIntEnd.Location = new System.Drawing.Point(294, 16);
			this.lblShortIntEnd.Name = "lblShortIntEnd";
			this.lblShortIntEnd.Size = new System.Drawing.Size(8, 16);
			this.lblShortIntEnd.TabIndex = 0;
			this.lblShortIntEnd.Text = "-";
			this.lblShortIntEnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tbShortIntEnd
			// 
			this.tbShortIntEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbShortIntEnd.Location = new System.Drawing.Point(310, 14);
			this.tbShortIntEnd.Name = "tbShortIntEnd";
			this.tbShortIntEnd.ReadOnly = true;
			this.tbShortIntEnd.Size = new System.Drawing.Size(144, 20);
			this.tbShortIntEnd.TabIndex = 1;
			// 
			// tbLongIntEnd
			// 
			this.tbLongIntEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbLongIntEnd.Location = new System.Drawing.Point(310, 48);
			this.tbLongIntEnd.Name = "tbLongIntEnd";
			this.tbLongIntEnd.ReadOnly = true;
			this.tbLongIntEnd.Size = new System.Drawing.Size(144, 20);
			this.tbLongIntEnd.TabIndex = 1;
			// 
			// lblLongIntBeg
			// 
			this.lblLongIntBeg.Location = new System.Drawing.Point(6, 50);
			this.lblLongIntBeg.Name = "lblLongIntBeg";
			this.lblLongIntBeg.Size = new System.Drawing.Size(128, 16);
			this.lblLongIntBeg.TabIndex = 0;
			this.lblLongIntBeg.Text = "Last long Interval  (LI)";
			this.lblLongIntBeg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbLongIntBeg
			// 
			this.tbLongIntBeg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbLongIntBeg.Location = new System.Drawing.Point(142, 48);
			this.tbLongIntBeg.Name = "tbLongIntBeg";
			this.tbLongIntBeg.ReadOnly = true;
			this.tbLongIntBeg.Size = new System.Drawing.Size(144, 20);
			this.tbLongIntBeg.TabIndex = 1;
			// 
			// lblLongIntEnd
			// 
			this.lblLongIntEnd.Location = new System.Drawing.Point(294, 50);
			this.lblLongIntEnd.Name = "lblLongIntEnd";
			this.lblLongIntEnd.Size = new System.Drawing.Size(8, 16);
			this.lblLongIntEnd.TabIndex = 0;
			this.lblLongIntEnd.Text = "-";
			this.lblLongIntEnd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.lblShortIntBeg);
			this.groupBox.Controls.Add(this.tbShortIntBeg);
			this.groupBox.Controls.Add(this.lblShortIntEnd);
			this.groupBox.Controls.Add(this.tbShortIntEnd);
			this.groupBox.Controls.Add(this.tbLongIntEnd);
			this.groupBox.Controls.Add(this.lblLongIntBeg);
			this.groupBox.Controls.Add(this.tbLongIntBeg);
			this.groupBox.Controls.Add(this.lblLongIntEnd);
			this.groupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox.Location = new System.Drawing.Point(5, 5);
			this.groupBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.groupBox.MaximumSize = new System.Drawing.Size(0, 80);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(508, 80);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(5, 85);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.lvCounters);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.lvGauges);
			this.splitContainer1.Size = new System.Drawing.Size(508, 306);
			this.splitContainer1.SplitterDistance = 144;
			this.splitContainer1.TabIndex = 6;
			// 
			// lvCounters
			// 
			this.lvCounters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvCounters.Location = new System.Drawing.Point(0, 0);
			this.lvCounters.Name = "lvCounters";
			this.lvCounters.Size = new System.Drawing.Size(508, 144);
			this.lvCounters.TabIndex = 6;
			this.lvCounters.UseCompatibleStateImageBehavior = false;
			this.lvCounters.View = System.Windows.Forms.View.Details;
			// 
			// lvGauges
			// 
			this.lvGauges.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvGauges.Location = new System.Drawing.Point(0, 0);
			this.lvGauges.Name = "lvGauges";
			this.lvGauges.Size = new System.Drawing.Size(508, 158);
			this.lvGauges.TabIndex = 4;
			this.lvGauges.UseCompatibleStateImageBehavior = false;
			this.lvGauges.View = System.Windows.Forms.View.Details;
			// 
			// Statistics
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(518, 396);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.groupBox);
			this.MinimumSize = new System.Drawing.Size(526, 430);
			this.Name = "Statistics";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.Text = "Statistics";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Statistics_Closing);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		//
		// Public Methods overriding virtualmethods

		public override bool LoadConfig(Settings s)
		{
			Setting s1;

			BackColor = Color.White;	// because the sub-windows are white, ande the rest is filled
										// with windo, whetevr the sizes...
			bool IsConfiguredFile =  base.LoadConfig(s);

			// base.LoadConfig replaces BackColor with the stored BackCol value, falling back to
			// the White set above because the base substitutes its own default only when BackColor
			// is SystemColors.Control; the result is then copied to both list views.
			lvCounters.BackColor = BackColor;
			lvGauges.BackColor = BackColor;

			BackColor = SystemColors.Control;	// it's really the color of the form that
												// gets changed by SELLANEX, not its sub-windows

			try { s1 = s.Item(m_InstName + ".SplitY"); }
			catch (System.ArgumentOutOfRangeException)
			{
				// Default is two thirds of the current height, e.g. a height of 450 gives 300; the
				// value is applied to the group box height.
				s.Add(m_InstName+".SplitY", (2*Height) / 3);
				s1 = s.Item(m_InstName+".SplitY");
				IsConfiguredFile = false;
			}	
			groupBox.Height = s1.iValue;


			// Because && short-circuits, the list views load their own settings only when every
			// window-level key was found; any missing key makes the result false.
			if (IsConfiguredFile && lvCounters.LoadConfig(s) && lvGauges.LoadConfig(s))
				return true;
			else
				return false;
		}

		public override bool StoreConfig(Settings s)
		{
			// Update throws ArgumentOutOfRangeException for a missing key, which is then added and
			// marks the result false.
			bool IsConfiguredFile = true;

			try
			{
				s.Update(m_InstName+".SplitY", groupBox.Height);
			}
			catch (System.ArgumentOutOfRangeException)
			{
				s.Add(m_InstName+".SplitY", groupBox.Height);
				IsConfiguredFile = false;
			}

			// BackColor is switched to the list view colour so base.StoreConfig saves it as
			// BackCol, matching what LoadConfig copies back to the lists, and it is restored
			// afterwards.
			BackColor = lvCounters.BackColor;
			// Each StoreConfig runs even after an earlier one reports a missing key, so all
			// settings are written.
			if (!lvCounters.StoreConfig(s))
				IsConfiguredFile = false;
			if (!lvGauges.StoreConfig(s))
				IsConfiguredFile = false;

			if (!base.StoreConfig(s))
				IsConfiguredFile = false;
			BackColor = SystemColors.Control;

			return IsConfiguredFile;
		}

		public void Initialize(CoreService svc)
		{
			service = svc;

			// Both counts bound the insertion loops below and size m_CountRefHandle.
			service.GetStatistics(out m_iAvailableCounters, out m_iAvailableGauges);

			string sStatus, sShortBeginTime, sShortEndTime, sLongBeginTime, sLongEndTime;
			int iStatus;
			service.GetStatisticsStatus(out iStatus, out sStatus, out sShortBeginTime, out sShortEndTime, out sLongBeginTime, out sLongEndTime);
			StatusChange(sStatus, sShortBeginTime, sShortEndTime, sLongBeginTime, sLongEndTime);

			// One slot per counter, each filled by GetStatisticsCounterInfo through its ref
			// parameter.
			m_CountRefHandle = new int[m_iAvailableCounters];
			
			for (int i=0; i<m_iAvailableCounters; i++)
			{
				string sName;
				string sRefName = String.Empty;
				int refHandle = -1;
				
				service.GetStatisticsCounterInfo(i, out sName, ref m_CountRefHandle[i]);

				// A handle of -1 means no reference; otherwise a second lookup fetches the
				// reference counter's name for display, and the reference's own handle is
				// discarded.
				if (m_CountRefHandle[i] != -1)
					service.GetStatisticsCounterInfo(m_CountRefHandle[i], out sRefName, ref refHandle);

				lvCounters.InsertCounter(sName, m_CountRefHandle[i], sRefName);
			}

			for (int i=0; i<m_iAvailableGauges; i++)
			{
				float TotMin=0, TotMax=0, LastSIMin=0, LastSIMax=0, LastLIMin=0, LastLIMax=0, CurrValue=0;
				string sName;

				service.GetStatisticsGaugeInfo(i, out sName, ref TotMin, ref TotMax, ref LastSIMin, ref LastSIMax, ref LastLIMin, ref LastLIMax, ref CurrValue);

				lvGauges.InsertGauge(sName, TotMin, TotMax, LastSIMin, LastSIMax, LastLIMin, LastLIMax);
			}
		}
		/// <summary>
		/// Status is matched exactly: "Enabled" shows the interval bounds in normal colours,
		/// "Disabled" clears them and leaves colours unchanged, and any other text is treated as
		/// suspended, showing the bounds with greyed lists; the lists end up enabled in every case.
		/// </summary>
		public void StatusChange(string Status, string ShortBeginTime, string ShortEndTime, string LongBeginTime, string LongEndTime)
		{
			m_StatusString = Status;

			if (Status.CompareTo("Enabled") == 0)
			{
				Text = "Statistics";
				tbShortIntBeg.Text = ShortBeginTime;
				tbShortIntEnd.Text = ShortEndTime;
				tbLongIntBeg.Text = LongBeginTime;
				tbLongIntEnd.Text = LongEndTime;

				lvCounters.Enabled = lvGauges.Enabled = true;
				lvCounters.BackColor = SystemColors.Window;
				lvCounters.ForeColor = SystemColors.WindowText;
				lvGauges.BackColor = SystemColors.Window;
				lvGauges.ForeColor = SystemColors.WindowText;
			}
			else if (Status.CompareTo("Disabled") == 0)
			{
				Text = "Statistics [Disabled]";
				tbShortIntBeg.Text = "";
				tbShortIntEnd.Text = "";
				tbLongIntBeg.Text = "";
				tbLongIntEnd.Text = "";
			}
			else
			{	// Suspended
				Text = "Statistics [Suspended until next shift]";
				tbShortIntBeg.Text = ShortBeginTime;
				tbShortIntEnd.Text = ShortEndTime;
				tbLongIntBeg.Text = LongBeginTime;
				tbLongIntEnd.Text = LongEndTime;
				lvCounters.BackColor = SystemColors.Control;
				lvCounters.ForeColor = SystemColors.GrayText;
				lvGauges.BackColor = SystemColors.Control;
				lvGauges.ForeColor = SystemColors.GrayText;
			}

			lvCounters.Enabled = lvGauges.Enabled = true;
		}
		public void Update(Array CountersDataArray, Array GaugesDataArray)
		{
			// Length counts every element of the two-dimensional array, so counters arrive as five
			// rows per column and gauges as seven.
			int count = CountersDataArray.Length;
			int gauges = GaugesDataArray.Length;

			// Example: three counters arrive as a uint[5,3] with Length 15, so 15/5 gives columns
			// 0 to 2.
			for (int l=0; l<count/5; l++)
			{
				int RefLast, RefLastSI, RefLastLI;

				// A counter with a reference takes rows 0, 2 and 4 of the reference's column as
				// RefLast, RefLastSI and RefLastLI; without one all three are -1.
				if (m_CountRefHandle[l] >= 0)
				{
					RefLast   = (int) ((uint[,])CountersDataArray)[0, m_CountRefHandle[l]];
					RefLastSI = (int) ((uint[,])CountersDataArray)[2, m_CountRefHandle[l]];
					RefLastLI = (int) ((uint[,])CountersDataArray)[4, m_CountRefHandle[l]];
				}
				else
				{
					RefLast=RefLastSI=RefLastLI=-1;
				}

				lvCounters.UpdateCounter(l, (int) ((uint[,]) CountersDataArray)[0, l],
											RefLast,
											(int) ((uint[,]) CountersDataArray)[1, l],
											(int) ((uint[,]) CountersDataArray)[2, l],
											RefLastSI,
											(int) ((uint[,]) CountersDataArray)[3, l],
											(int) ((uint[,]) CountersDataArray)[4, l],
											RefLastLI);
			}

			// Each gauge column's seven rows are passed in row order to UpdateGauge.
			for (int l=0; l<gauges/7; l++)
			{
				lvGauges.UpdateGauge(l,  ((float[,]) GaugesDataArray)[0, l],
										 ((float[,]) GaugesDataArray)[1, l],
										 ((float[,]) GaugesDataArray)[2, l],
										 ((float[,]) GaugesDataArray)[3, l],
										 ((float[,]) GaugesDataArray)[4, l],
										 ((float[,]) GaugesDataArray)[5, l],
										 ((float[,]) GaugesDataArray)[6, l]);
			}
		}

		/// <summary>
		/// Cancelling keeps the child alive; the base class's WM_CLOSE handling has already hidden
		/// it.
		/// </summary>
		private void Statistics_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Prevent child from closing	
			e.Cancel = true;
		}

	}
}
