/*
 * A progress window with two progress bars clamped to 0–100, a rolling text log fed through the
 * trace Write and WriteLine methods, four LabelledButtons, and a right-hand panel that paints a
 * logo, a line graph or two large text lines. SetGraphData and SetMaxiTextData set PanelMode and
 * invalidate the panel, and the Paint handler reads PanelMode to pick the painter. Button clicks
 * and permitted closings are reported to the owner passed to the constructor, which may be null.
 * FormUtils supplies the series colour lookup and a recursive name search over control trees.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;

namespace NVSSetup
{
	[ComVisible(false)]
	public class ProcessingForm : Form, MivoVex.ITraceFunctions
	{
		/// <summary>
		/// Selects what m_graphControl paints; Default shows the logo until SetGraphData or
		/// SetMaxiTextData switches it.
		/// </summary>
		private enum FxPanelMode { Default=-1, Graphics = 0, MaxiText = 1 };
		public int ProcessingProgress
		{
			get
			{
				return StepProgressBar.Value;
			}
			set
			{
				// Clamped so out-of-range values never reach the ProgressBar, which throws outside
				// Minimum..Maximum (default 0..100); 150 shows as 100, -5 as 0.
				if (value > 100) { StepProgressBar.Value = 100; }
				else if (value <= 0) { StepProgressBar.Value = 0; }
				else { StepProgressBar.Value = value; }
			}
		}
		public int SingleProcProgress
		{
			get
			{
				return ProcedureProgressBar.Value;
			}
			set
			{
				// Same clamping as ProcessingProgress, applied to the procedure bar.
				if (value > 100) { ProcedureProgressBar.Value = 100; }
				else if (value < 0) { ProcedureProgressBar.Value = 0; }
				else { ProcedureProgressBar.Value = value; }
			}
		}
		public int ProcessingSteps
		{
			set
			{
				m_iStepsToComplete = value;
				// Widens the graph's x range past the last step: 10 steps give x1 = 12.
				m_graphControl.x1 = m_iStepsToComplete * 1.1 + 1.0;
			}
		}
		/// <summary>
		/// Text drawn by PaintMaxiText, normally set through SetMaxiTextData.
		/// </summary>
		public string sMaxiBig = string.Empty;
		public string sMaxiSmall = string.Empty;
		private FxPanelMode PanelMode = FxPanelMode.Default;
		private int m_iStepsToComplete = -1;
		/// <summary>
		/// Receives button clicks and close notifications; every call on it is null-checked.
		/// </summary>
		private IGenericAddOnControl m_ICtlOwner;

		private System.ComponentModel.IContainer components = null;
		private Panel m_panelScrollbars;
		private Panel m_panelButtons;
		private Label StepLabel;
		private Label ProcedureLabel;
		private ProgressBar StepProgressBar;
		private ProgressBar ProcedureProgressBar;
		private LabelledButton Button1;
		private LabelledButton Button3;
		private LabelledButton Button2;
		private LabelledButton Button4;
		private Button button5;
		private Button button6;
		private MivoVex.CRollBox m_ctlRollBox;
		private SplitContainer m_splitContainer;
		private FPlotLibrary.GraphControl m_graphControl;

		public ProcessingForm(IGenericAddOnControl owner, string sCaption)
		{
			m_ICtlOwner = owner;
			InitializeComponent();
			this.Text = sCaption;
			// Runs after InitializeComponent, which sets x0 to 0 and every Functionality to None;
			// setting these first would be overwritten.
			m_graphControl.EnablePaintEvent = false;
			m_graphControl.x0 = -1.0;
			m_graphControl.Model.Legend = m_graphControl.Model.LegendBorder = false;
			m_graphControl.DisableMouseDownEvent = m_graphControl.DisableMouseUpEvent = m_graphControl.DisableMouseWheelEvent = false;
			m_graphControl.zoomType = 2;
			// These tags are what the owner receives on a click, and FormClosing relies on Button4
			// being Cancel.
			Button1.Functionality = LabelledButton.BtnFunctionality.Back;
			Button2.Functionality = LabelledButton.BtnFunctionality.Next;
			Button3.Functionality = LabelledButton.BtnFunctionality.Skip;
			Button4.Functionality = LabelledButton.BtnFunctionality.Cancel;
			m_ctlRollBox.bContextMenuEnabled = true;
		}

		/// <summary>
		/// Replaces the series named sGraphName with one built from series, plotted at x = 0, 1, 2
		/// and so on; the axis ranges only grow, so earlier series stay in view.
		/// </summary>
		public void SetGraphData(ArrayList series, string sGraphName, string sGraphiIdentifier)
		{
			int i;
			double d, MaxY = double.MinValue, MinY = double.MaxValue;

			PanelMode = FxPanelMode.Graphics;
			m_graphControl.Enabled = m_graphControl.EnablePaintEvent = true;
			m_graphControl.Model.Legend = m_graphControl.Model.LegendBorder = false;
			// Only the first item with a matching name is removed.
			for (i = 0; i < m_graphControl.Model.Items.Count; i++)
			{
				FPlotLibrary.PlotItem plotItem = m_graphControl.Model.Items[i];
				if (plotItem.name.CompareTo(sGraphName) == 0)
				{
					m_graphControl.Model.Items.Remove(plotItem);
					break;
				}
			}
			// With an empty list the old series is only removed, and the legend stays off even if
			// other series remain.
			if (series.Count >= 1)
			{
				FPlotLibrary.DataItem item = new FPlotLibrary.DataItem();
				item.name = sGraphName;
				item.Length = series.Count;
				for (i = 0; i < item.Length; i++)
				{
					// Each element must be a boxed double; any other type makes this cast throw
					// InvalidCastException.
					d = (double)series[i];
					if (d > MaxY) { MaxY = d; }
					if (d < MinY) { MinY = d; }
					item.x[i] = i;
					item.y[i] = d;
					item.dx[i] = 0.0;
					item.dy[i] = 0.0;
				}
				item.Color = FormUtils.GraphId2ColorId(sGraphiIdentifier);
				item.lineWidth = 2.0f;
				item.lineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				// A single point is drawn as a mark only, since there is no segment to join.
				item.lines = series.Count > 1;
				item.marks = true;
				m_graphControl.Model.Legend = m_graphControl.Model.LegendBorder = true;
				// Adds 10% headroom: MaxY 500 gives y1 = 550 unless y1 is already higher.
				d = 1.1 * MaxY;
				if (d > m_graphControl.y1) { m_graphControl.y1 = d; }
				// Adds a 10% margin below: MinY 200 gives 180, MinY -50 gives -55, since Math.Abs
				// keeps the margin downward.
				d = MinY - 0.1 * Math.Abs(MinY);
				if (d < m_graphControl.y0) { m_graphControl.y0 = d; }
				// x1 only grows: 20 points give x1 = 20 unless ProcessingSteps already set it
				// wider.
				if (item.Length > m_graphControl.x1) { m_graphControl.x1 = item.Length; }
				m_graphControl.Model.Items.Add(item);
			}
			m_graphControl.Invalidate();
		}

		/// <summary>
		/// The text is drawn on the next Paint of m_graphControl by PaintMaxiText.
		/// </summary>
		public void SetMaxiTextData(string sBig, string sSmall)
		{
			PanelMode = FxPanelMode.MaxiText;
			m_graphControl.Enabled = m_graphControl.EnablePaintEvent = false;
			sMaxiBig = sBig;
			sMaxiSmall = sSmall;
			m_graphControl.Invalidate();
		}

		/// <summary>
		/// Fills the panel and centres the logo bitmap; matching its resolution to the screen DPI
		/// makes DrawImageUnscaled draw it at its pixel size.
		/// </summary>
		private void PaintBmpLogo(Graphics gr)
		{
			Rectangle rect = m_splitContainer.Panel2.ClientRectangle;
			Brush wBrush = SystemBrushes.Window;

			gr.FillRectangle(wBrush, rect);
			Bitmap b = (Bitmap)NVSResouces.ResourceManager.GetObject("DLStarLogo");
			b.SetResolution(gr.DpiX, gr.DpiY);
			gr.DrawImageUnscaled(b, (rect.Width - b.Width) / 2, (rect.Height - b.Height) / 2);
			b.Dispose();
		}

		private void PaintMaxiText(Graphics gr)
		{
			Rectangle rect = m_graphControl.ClientRectangle;
			Brush bWindow = SystemBrushes.Window;
			
			gr.FillRectangle(bWindow, rect);
			if (sMaxiBig.Length > 0 || sMaxiSmall.Length > 0)
			{
				int iBigFSize, iSmallFSize, HalfScreen;
				Font BigFStr, SmallFStr;
				Brush bWindowText = SystemBrushes.WindowText;
				Brush SndWindowText = SystemBrushes.WindowText;

				HalfScreen = rect.Height / 2;
				// Pixel size is 90% of the width per character, capped near half the height; at
				// 362x248, "Zed" gives 362/3 = 120, then 108, below the cap of 124.
				iBigFSize = (sMaxiBig.Length > 0) ? (int)(0.9 * (rect.Width / sMaxiBig.Length)) : HalfScreen;
				if (iBigFSize > HalfScreen) { iBigFSize = (int)(0.9 * HalfScreen); }
				// Same rule at 80%: "rulez!" at width 362 gives 362/6 = 60, then 48.
				iSmallFSize = (sMaxiSmall.Length > 0) ? (int)(0.8 * (rect.Width / sMaxiSmall.Length)) : HalfScreen;
				if (iSmallFSize > HalfScreen) { iSmallFSize = (int)(0.8 * HalfScreen); }

				FontFamily monospace = new FontFamily(System.Drawing.Text.GenericFontFamilies.Monospace);
				BigFStr = new Font(monospace, iBigFSize, FontStyle.Bold, GraphicsUnit.Pixel);
				SmallFStr = new Font(monospace, iSmallFSize, FontStyle.Bold, GraphicsUnit.Pixel);
				SizeF tsize1 = gr.MeasureString(sMaxiBig, BigFStr);
				SizeF tsize2 = gr.MeasureString(sMaxiSmall, SmallFStr);
				// Big line is centred in the upper half, small line in the lower half.
				PointF p = new Point((int)(rect.Width - tsize1.Width) / 2, (int)(rect.Height / 2 - tsize1.Height) / 2);
				PointF p2 = new Point((int)(rect.Width - tsize2.Width) / 2, (int)(rect.Height / 2 + (rect.Height / 2 - tsize2.Height) / 2));

				gr.DrawString(sMaxiBig, BigFStr, bWindowText, p);
				gr.DrawString(sMaxiSmall, SmallFStr, SndWindowText, p2);
				BigFStr.Dispose();
				SmallFStr.Dispose();
				monospace.Dispose();
			}
		}

		/// <summary>
		/// Shared Click handler for all four LabelledButtons; the owner tells them apart by
		/// Functionality.
		/// </summary>
		private void m_AnyBtnClick(object sender, EventArgs e)
		{
			if (m_ICtlOwner != null)
				m_ICtlOwner.ProcessingFormButtonClicked((LabelledButton)sender);
		}

		public void Raise()
		{
			Activate();
		}

		#region ITraceFunctions Members

		public void ResetTextArea()
		{
			m_ctlRollBox.Clear();
		}

		public void Write(string s)
		{
			m_ctlRollBox.Write(s, System.Drawing.FontStyle.Regular, m_ctlRollBox.ForeColor);
		}

		public void Write(string s, System.Drawing.Color col)
		{
			m_ctlRollBox.Write(s, System.Drawing.FontStyle.Regular, col);
		}

		public void Write(string s, System.Drawing.FontStyle st)
		{
			m_ctlRollBox.Write(s, st, m_ctlRollBox.ForeColor);
		}

		public void Write(string s, System.Drawing.FontStyle st, System.Drawing.Color col)
		{
			m_ctlRollBox.Write(s, st, col);
		}

		public void WriteLine(string s)
		{
			m_ctlRollBox.WriteLine(s, System.Drawing.FontStyle.Regular, m_ctlRollBox.ForeColor);
		}

		public void WriteLine(string s, System.Drawing.FontStyle st)
		{
			m_ctlRollBox.WriteLine(s, st, m_ctlRollBox.ForeColor);
		}

		public void WriteLine(string s, System.Drawing.Color col)
		{
			m_ctlRollBox.WriteLine(s, System.Drawing.FontStyle.Regular, col);
		}

		public void WriteLine(string s, System.Drawing.FontStyle st, System.Drawing.Color col)
		{
			m_ctlRollBox.WriteLine(s, st, col);
		}

		#endregion

		/// <summary>
		/// VisibleChanged fires on both show and hide, so the log is cleared each time.
		/// </summary>
		private void ProcessingForm_VisibleChanged(object sender, System.EventArgs e)
		{
			m_ctlRollBox.Clear();
		}

		protected void DummyMouseEventHandler(Object sender, MouseEventArgs e) { ;}

		/// <summary>
		/// Picks the painter by PanelMode and sets a matching cursor.
		/// </summary>
		private void m_graphControl_Paint(object sender, PaintEventArgs e)
		{
			switch (PanelMode)
			{
				case FxPanelMode.MaxiText:
					m_graphControl.Cursor = Cursors.IBeam;
					this.PaintMaxiText(e.Graphics);
					break;
				case FxPanelMode.Graphics:
					m_graphControl.Cursor = Cursors.Cross;
					m_graphControl.PaintGraph(e.Graphics);
					break;
				default:
					m_graphControl.Cursor = Cursors.Default;
					this.PaintBmpLogo(e.Graphics);
					break;
			}
		}
		/// <summary>
		/// Hidden button; fills the MaxiText panel with fixed strings.
		/// </summary>
		private void button5_Click(object sender, EventArgs e)
		{
			SetMaxiTextData("Zed", "rulez!");
		}
		/// <summary>
		/// Hidden button; the fixed seed 123 gives the same two 20-point series on every click,
		/// drawn in colours 1 and 2 (red and green).
		/// </summary>
		private void button6_Click(object sender, EventArgs e)
		{
		System.Random rnd = new System.Random(123);
		ArrayList alData1 = new ArrayList(20);
		ArrayList alData2 = new ArrayList(20);

			for(int i=0; i<20; i++)
			{
				alData1.Add(1000.0 * rnd.NextDouble());
				alData2.Add(200.0 + 300.0 * rnd.NextDouble());
			}
			SetGraphData(alData1, "Af", "1");
			SetGraphData(alData2, "RExpo", "2");
		}
		/// <summary>
		/// Closing proceeds and is reported to the owner only while Button4 is an enabled Cancel;
		/// otherwise a close with reason UserClosing is cancelled, while closes for other reasons,
		/// such as Windows shutdown, go ahead.
		/// </summary>
		private void ProcessingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			//manual closing enabled only when pending on cancel operation
			if (Button4.Functionality == LabelledButton.BtnFunctionality.Cancel && Button4.Enabled)
			{
				if (m_ICtlOwner != null)
					m_ICtlOwner.ProcessingFormClosing();
			}
			else
				e.Cancel = (e.CloseReason == CloseReason.UserClosing);
		}

		private void m_splitContainer_SplitterMoving(object sender, SplitterCancelEventArgs e)
		{

		}

		/// <summary>
		/// Taking focus on hover lets keyboard and wheel input reach the graph without a click.
		/// </summary>
		private void m_graphControl_MouseEnter(object sender, EventArgs e)
		{
			m_graphControl.Focus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout; the constructor overrides several of these values afterwards, such as
		/// x0 and every Functionality.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessingForm));
			this.m_panelScrollbars = new System.Windows.Forms.Panel();
			this.button6 = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.StepLabel = new System.Windows.Forms.Label();
			this.ProcedureLabel = new System.Windows.Forms.Label();
			this.StepProgressBar = new System.Windows.Forms.ProgressBar();
			this.ProcedureProgressBar = new System.Windows.Forms.ProgressBar();
			this.m_panelButtons = new System.Windows.Forms.Panel();
			this.m_splitContainer = new System.Windows.Forms.SplitContainer();
			this.m_graphControl = new FPlotLibrary.GraphControl();
			this.m_ctlRollBox = new MivoVex.CRollBox();
			this.Button4 = new NVSSetup.LabelledButton();
			this.Button3 = new NVSSetup.LabelledButton();
			this.Button2 = new NVSSetup.LabelledButton();
			this.Button1 = new NVSSetup.LabelledButton();
			this.m_panelScrollbars.SuspendLayout();
			this.m_panelButtons.SuspendLayout();
			this.m_splitContainer.Panel1.SuspendLayout();
			this.m_splitContainer.Panel2.SuspendLayout();
			this.m_splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_panelScrollbars
			// 
			this.m_panelScrollbars.Controls.Add(this.button6);
			this.m_panelScrollbars.Controls.Add(this.button5);
			this.m_panelScrollbars.Controls.Add(this.StepLabel);
			this.m_panelScrollbars.Controls.Add(this.ProcedureLabel);
			this.m_panelScrollbars.Controls.Add(this.StepProgressBar);
			this.m_panelScrollbars.Controls.Add(this.ProcedureProgressBar);
			this.m_panelScrollbars.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_panelScrollbars.Location = new System.Drawing.Point(0, 0);
			this.m_panelScrollbars.Name = "m_panelScrollbars";
			this.m_panelScrollbars.Size = new System.Drawing.Size(992, 138);
			this.m_panelScrollbars.TabIndex = 0;
			// 
			// button6
			// 
			this.button6.Location = new System.Drawing.Point(0, 92);
			this.button6.Name = "button6";
			this.button6.Size = new System.Drawing.Size(75, 23);
			this.button6.TabIndex = 3;
			this.button6.Text = "button6";
			this.button6.UseVisualStyleBackColor = true;
			this.button6.Visible = false;
			this.button6.Click += new System.EventHandler(this.button6_Click);
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(0, 33);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(75, 23);
			this.button5.TabIndex = 2;
			this.button5.Text = "button5";
			this.button5.UseVisualStyleBackColor = true;
			this.button5.Visible = false;
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// StepLabel
			// 
			this.StepLabel.AutoSize = true;
			this.StepLabel.Location = new System.Drawing.Point(74, 74);
			this.StepLabel.Name = "StepLabel";
			this.StepLabel.Size = new System.Drawing.Size(70, 13);
			this.StepLabel.TabIndex = 1;
			this.StepLabel.Text = "StepLabelTxt";
			// 
			// ProcedureLabel
			// 
			this.ProcedureLabel.AutoSize = true;
			this.ProcedureLabel.Location = new System.Drawing.Point(74, 13);
			this.ProcedureLabel.Name = "ProcedureLabel";
			this.ProcedureLabel.Size = new System.Drawing.Size(97, 13);
			this.ProcedureLabel.TabIndex = 1;
			this.ProcedureLabel.Text = "ProcedureLabelTxt";
			// 
			// StepProgressBar
			// 
			this.StepProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.StepProgressBar.Location = new System.Drawing.Point(77, 92);
			this.StepProgressBar.Name = "StepProgressBar";
			this.StepProgressBar.Size = new System.Drawing.Size(840, 23);
			this.StepProgressBar.TabIndex = 0;
			// 
			// ProcedureProgressBar
			// 
			this.ProcedureProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ProcedureProgressBar.Location = new System.Drawing.Point(77, 33);
			this.ProcedureProgressBar.Name = "ProcedureProgressBar";
			this.ProcedureProgressBar.Size = new System.Drawing.Size(840, 23);
			this.ProcedureProgressBar.TabIndex = 0;
			// 
			// m_panelButtons
			// 
			this.m_panelButtons.Controls.Add(this.Button4);
			this.m_panelButtons.Controls.Add(this.Button3);
			this.m_panelButtons.Controls.Add(this.Button2);
			this.m_panelButtons.Controls.Add(this.Button1);
			this.m_panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_panelButtons.Location = new System.Drawing.Point(0, 386);
			this.m_panelButtons.Name = "m_panelButtons";
			this.m_panelButtons.Size = new System.Drawing.Size(992, 60);
			this.m_panelButtons.TabIndex = 2;
			// 
			// m_splitContainer
			// 
			this.m_splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_splitContainer.Location = new System.Drawing.Point(0, 138);
			this.m_splitContainer.MinimumSize = new System.Drawing.Size(592, 0);
			this.m_splitContainer.Name = "m_splitContainer";
			this.m_splitContainer.Panel1.Controls.Add(this.m_ctlRollBox);
			this.m_splitContainer.Panel1MinSize = 100;
			this.m_splitContainer.Panel2.Controls.Add(this.m_graphControl);
			this.m_splitContainer.Panel2MinSize = 362;
			this.m_splitContainer.Size = new System.Drawing.Size(992, 248);
			this.m_splitContainer.SplitterDistance = 626;
			this.m_splitContainer.TabIndex = 4;
			this.m_splitContainer.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.m_splitContainer_SplitterMoving);
			// 
			// m_graphControl
			// 
			this.m_graphControl.BackColor = System.Drawing.SystemColors.Window;
			this.m_graphControl.Border = true;
			this.m_graphControl.Cursor = System.Windows.Forms.Cursors.Cross;
			this.m_graphControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_graphControl.FixYtoX = false;
			this.m_graphControl.ForeColor = System.Drawing.SystemColors.Control;
			this.m_graphControl.Legend = false;
			this.m_graphControl.Location = new System.Drawing.Point(0, 0);
			this.m_graphControl.MinimumSize = new System.Drawing.Size(362, 245);
			this.m_graphControl.Name = "m_graphControl";
			this.m_graphControl.Size = new System.Drawing.Size(362, 248);
			this.m_graphControl.TabIndex = 0;
			this.m_graphControl.Text = "graphControlText";
			this.m_graphControl.x0 = 0;
			this.m_graphControl.x1 = 100;
			this.m_graphControl.xAxis = false;
			this.m_graphControl.xGrid = true;
			this.m_graphControl.xRaster = false;
			this.m_graphControl.xScale = true;
			this.m_graphControl.y0 = 0;
			this.m_graphControl.y1 = 100;
			this.m_graphControl.yAxis = false;
			this.m_graphControl.yGrid = true;
			this.m_graphControl.yRaster = false;
			this.m_graphControl.yScale = false;
			this.m_graphControl.z0 = 0;
			this.m_graphControl.z1 = 1;
			this.m_graphControl.zScale = true;
			this.m_graphControl.MouseEnter += new System.EventHandler(this.m_graphControl_MouseEnter);
			this.m_graphControl.Paint += new System.Windows.Forms.PaintEventHandler(this.m_graphControl_Paint);
			// 
			// m_ctlRollBox
			// 
			this.m_ctlRollBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ctlRollBox.BackColor = System.Drawing.SystemColors.Window;
			this.m_ctlRollBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_ctlRollBox.CausesValidation = false;
			this.m_ctlRollBox.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.m_ctlRollBox.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_ctlRollBox.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_ctlRollBox.Location = new System.Drawing.Point(3, 0);
			this.m_ctlRollBox.MinimumSize = new System.Drawing.Size(4, 200);
			this.m_ctlRollBox.Name = "m_ctlRollBox";
			this.m_ctlRollBox.ReadOnly = true;
			this.m_ctlRollBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
			this.m_ctlRollBox.ShortcutsEnabled = false;
			this.m_ctlRollBox.Size = new System.Drawing.Size(623, 245);
			this.m_ctlRollBox.TabIndex = 3;
			this.m_ctlRollBox.Text = "";
			this.m_ctlRollBox.WordWrap = false;
			// 
			// Button4
			// 
			this.Button4.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Button4.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
			this.Button4.Location = new System.Drawing.Point(625, 18);
			this.Button4.Name = "Button4";
			this.Button4.Size = new System.Drawing.Size(75, 23);
			this.Button4.TabIndex = 0;
			this.Button4.Text = "&Cancel";
			this.Button4.UseVisualStyleBackColor = true;
			this.Button4.Click += new System.EventHandler(this.m_AnyBtnClick);
			// 
			// Button3
			// 
			this.Button3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Button3.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
			this.Button3.Location = new System.Drawing.Point(513, 18);
			this.Button3.Name = "Button3";
			this.Button3.Size = new System.Drawing.Size(75, 23);
			this.Button3.TabIndex = 0;
			this.Button3.Text = "&Skip >>";
			this.Button3.UseVisualStyleBackColor = true;
			this.Button3.Click += new System.EventHandler(this.m_AnyBtnClick);
			// 
			// Button2
			// 
			this.Button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Button2.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
			this.Button2.Location = new System.Drawing.Point(374, 18);
			this.Button2.Name = "Button2";
			this.Button2.Size = new System.Drawing.Size(75, 23);
			this.Button2.TabIndex = 0;
			this.Button2.Text = "&Next >";
			this.Button2.UseVisualStyleBackColor = true;
			this.Button2.Click += new System.EventHandler(this.m_AnyBtnClick);
			// 
			// Button1
			// 
			this.Button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.Button1.Functionality = NVSSetup.LabelledButton.BtnFunctionality.None;
			this.Button1.Location = new System.Drawing.Point(293, 18);
			this.Button1.Name = "Button1";
			this.Button1.Size = new System.Drawing.Size(75, 23);
			this.Button1.TabIndex = 0;
			this.Button1.Text = "< &Back";
			this.Button1.UseVisualStyleBackColor = true;
			this.Button1.Click += new System.EventHandler(this.m_AnyBtnClick);
			// 
			// ProcessingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(992, 446);
			this.Controls.Add(this.m_splitContainer);
			this.Controls.Add(this.m_panelScrollbars);
			this.Controls.Add(this.m_panelButtons);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(600, 480);
			this.Name = "ProcessingForm";
			this.VisibleChanged += new System.EventHandler(this.ProcessingForm_VisibleChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcessingForm_FormClosing);
			this.m_panelScrollbars.ResumeLayout(false);
			this.m_panelScrollbars.PerformLayout();
			this.m_panelButtons.ResumeLayout(false);
			this.m_splitContainer.Panel1.ResumeLayout(false);
			this.m_splitContainer.Panel2.ResumeLayout(false);
			this.m_splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

	}
	[ComVisible(false)]
	public class FormUtils
	{
		/// <summary>
		/// Index 0 is the fallback for non-numeric or out-of-range ids; ids 1 to 8 map to the
		/// listed colours.
		/// </summary>
		private static Color[] m_Colors = {Color.Empty, Color.Red, Color.Green, Color.Blue, Color.Orange, Color.SpringGreen, Color.Violet, Color.Pink, Color.Moccasin};

		/// <summary>
		/// "2" gives Green, while "9", "-1" or "x" give Color.Empty; a null id throws
		/// ArgumentNullException and a too-large number throws OverflowException, neither of which
		/// is caught.
		/// </summary>
		public static Color GraphId2ColorId(string sId)
		{
			try
			{
				return m_Colors[Int32.Parse(sId)];
			}
			catch(System.FormatException)
			{
				return m_Colors[0];	//empty
			}
			catch(IndexOutOfRangeException)
			{
				return m_Colors[0];	//empty
			}
		}

		/// <summary>
		/// Depth-first, case-insensitive search by Name: each control is checked before its
		/// children, the first match in collection order wins, and null is returned when none
		/// matches.
		/// </summary>
		public static Control GetControlFromCollection(Control.ControlCollection coll, string sCtrlName)
		{
			Control c1;

			foreach(Control ctrl in coll)
			{
				if (ctrl.Name.ToLower() == sCtrlName.ToLower())
				{
					return ctrl;
				}
				else
				{
					if (ctrl.Controls.Count > 0)
					{
						c1 = GetControlFromCollection(ctrl.Controls, sCtrlName);
						if (c1 != null)
						{
							return c1;
						}
					}
				}
			}
			return null;
		}
	}
}
