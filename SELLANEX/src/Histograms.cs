/*
 * Displays a gray-level histogram as one vertical bar per level, with axes and a summary line of
 * minimum, mean, maximum and standard deviation. The data constructor copies the counts, computes
 * the statistics, scales every count to the client height and precomputes the top point of each
 * bar. The paint handler draws only from those points. The mouse handler reports the count under
 * the cursor in the title bar, and Escape closes the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace SELLANEX
{
	/// <summary>
	/// Gray-level histogram display.
	/// </summary>
	public class Histograms : System.Windows.Forms.Form
	{
		private const int iFormHeight = 280;
        private const int iFormWidth  = 300;

		private System.ComponentModel.Container components;
		private int[] NormalizedDistributionArr;
        private int[] HistogramDataArr;
        private int iMinGrayLevel = 255, iMaxGrayLevel = 0;
        private float fStdDev;
        private float fAverageGraylevel;
        private Point[] curvePoints;
        
        private Pen warningPen = new Pen(Brushes.Red, 1.5F);
        private Pen axesPen = Pens.Black;
        private Pen curvePen = Pens.Navy;

        private int borderMargin;

		public Histograms()
		{
			InitializeComponent();
            // Replaces the stock Pens.Black with a pen this form owns, because the paint handler
            // changes EndCap and stock pens cannot be modified.
            axesPen = new Pen(Brushes.Black, 1.0F);
		}
        public Histograms(System.Array HistogramData):this()
		{
            int i, nrEntry = HistogramData.Length;
            // hist holds the tallest count and starts at 1, so all-zero data still gives a nonzero
            // divisor when scaling.
            long entry, hist = 1, totalSum = 0;

            borderMargin = (int)(Font.GetHeight() + 0.5);
            HistogramDataArr = new int[HistogramData.Length];
            System.Array.Copy(HistogramData, HistogramDataArr, HistogramData.Length);

            // Min and max consider only levels with a nonzero count. With no data they stay at 255
            // and 0.
            for(i = 0; i < nrEntry; i++)
            {
                entry = HistogramDataArr[i];
                if(entry != 0)
                {
                    if(i > iMaxGrayLevel) iMaxGrayLevel = i;
                    if(i < iMinGrayLevel) iMinGrayLevel = i;
                    if(entry > hist) hist = entry;
                }
                totalSum += entry;
                fAverageGraylevel += i*entry;
            }
            if(totalSum == 0) totalSum = 1; // prevents division by 0 when no data found
            fAverageGraylevel = fAverageGraylevel/totalSum;

            for(i = 0; i < nrEntry; i++)
            {
                entry = HistogramDataArr[i];
                // This is the population deviation: each level's squared distance from the mean is
                // weighted by its count and divided by the total, not by the total minus one.
                fStdDev += (float)Math.Pow(i-fAverageGraylevel, 2.0) * entry;
            }
            fStdDev = (float)Math.Sqrt(fStdDev/totalSum);

            NormalizedDistributionArr = new int[HistogramData.Length];

            for(i = 0; i < NormalizedDistributionArr.Length; i++)
                NormalizedDistributionArr[i] = (int)(0.5F + HistogramDataArr[i]*(((float)ClientRectangle.Height - 2*borderMargin)/(float)hist));

            // Only levels 0 to 255 are plotted, one pixel column each, so the data must hold at
            // least 256 entries.
            curvePoints = new Point[256];
            for(i = 0; i < 256; i++)
            {
                curvePoints[i].X = borderMargin + i;
                curvePoints[i].Y = ClientRectangle.Height - borderMargin - NormalizedDistributionArr[i];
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
				warningPen.Dispose();
				axesPen.Dispose();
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
			// 
			// Histograms
			// 
            this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.None;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Cursor = System.Windows.Forms.Cursors.Cross;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Histograms";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Histograms";
			this.TopMost = true;
            this.Paint += new PaintEventHandler(Histograms_Paint);
            this.MouseMove += new MouseEventHandler(Histograms_MouseMove);
            this.KeyDown += new KeyEventHandler(Histograms_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

        private void Histograms_MouseMove(object sender, MouseEventArgs e)
        {
            // Maps the cursor column back to a gray level from 0 to 255, matching the
            // one-pixel-per-level layout.
            if (e.X >= borderMargin && e.X <= 255 + borderMargin)
            {
                this.Text = string.Format("GrayLevel[{0}]: {1} pixels", e.X-borderMargin, HistogramDataArr[e.X - borderMargin]);
            }
            else
            {
                this.Text = "Cursor not on diagram";
            }

        }

        private void Histograms_Paint(object sender, PaintEventArgs e)
        {
            try
            {			
                axesPen.EndCap = LineCap.Flat;
                for (int i = 0; i < 256; i++)
                {
                    e.Graphics.DrawLine(curvePen, new Point(borderMargin + i, this.ClientRectangle.Height - borderMargin), curvePoints[i]);
                    // Tick marks fall every 25 levels (0, 25, ... 250) and reach 2 pixels either
                    // side of the baseline. They are drawn with a flat cap before the arrow cap is
                    // set.
                    if (i % 25 == 0)
                    {
                        e.Graphics.DrawLine(axesPen, new Point(borderMargin + i, this.ClientRectangle.Height - borderMargin - 2), 
                            new Point(borderMargin + i, this.ClientRectangle.Height - borderMargin + 2));
                    }
                }
                // The arrow cap applies only to the two axes drawn next. Because it persists on
                // the pen, each paint resets EndCap to Flat first, as done above.
                axesPen.EndCap = LineCap.Custom;
                // The pen keeps its own copy of the cap.
                using (AdjustableArrowCap arrow = new AdjustableArrowCap(5, 3, false))
                    axesPen.CustomEndCap = arrow;

                e.Graphics.DrawLine(axesPen, new Point(borderMargin, this.ClientRectangle.Height - borderMargin),
                    new Point(this.ClientRectangle.Width - borderMargin, this.ClientRectangle.Height - borderMargin));
                e.Graphics.DrawLine(axesPen, new Point(borderMargin, this.ClientRectangle.Height - borderMargin),
                    new Point(borderMargin, borderMargin));
                warningPen.DashStyle = DashStyle.Dot;
                e.Graphics.DrawLine(warningPen, new Point(borderMargin + 256, this.ClientRectangle.Height - borderMargin), new Point(borderMargin + 256, borderMargin));

                e.Graphics.DrawString(string.Format("Min[{0:D3}] Avr[{1:F2}] Max[{2:D3}] Dev[{3:F2}]", iMinGrayLevel, fAverageGraylevel, iMaxGrayLevel, fStdDev),
                    Font, Brushes.Black, 2*borderMargin, 0);
            }
            finally
            {
                // The paint Graphics belongs to the framework, which disposes it.
            }
        }

        private void Histograms_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) this.Close();
        }



	}
}
