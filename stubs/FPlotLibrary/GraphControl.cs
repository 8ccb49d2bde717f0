// Stands in for FPlotLibrary, a graph-plotting control library: only the members the add-on's
// ProcessingForm sets. GraphControl draws the data items of its Model on the scales x0..x1 and
// y0..y1, with grid, scale labels, border and legend as set.
// Choice: with EnablePaintEvent set the control draws the graph itself before its Paint handlers
// run; with it cleared only the Paint handlers draw (the form then paints its own content).
namespace FPlotLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>Something drawn in the graph, found by its name.</summary>
    public class PlotItem
    {
        public string name = string.Empty;
    }

    /// <summary>A series of points; setting Length sizes the arrays.</summary>
    public class DataItem : PlotItem
    {
        public double[] x = new double[0], y = new double[0], dx = new double[0], dy = new double[0];
        public Color Color = Color.Empty;
        public float lineWidth = 1.0f;
        public DashStyle lineStyle = DashStyle.Solid;
        public bool lines = true;
        public bool marks;

        public int Length
        {
            get { return x.Length; }
            set
            {
                Array.Resize(ref x, value);
                Array.Resize(ref y, value);
                Array.Resize(ref dx, value);
                Array.Resize(ref dy, value);
            }
        }
    }

    /// <summary>What a GraphControl shows.</summary>
    public class GraphModel
    {
        public bool Legend;
        public bool LegendBorder;
        public readonly List<PlotItem> Items = new List<PlotItem>();
    }

    public class GraphControl : Control
    {
        private const int ScaleMargin = 30;

        public readonly GraphModel Model = new GraphModel();
        public bool EnablePaintEvent = true;
        public double x0 = 0, x1 = 1, y0 = 0, y1 = 1, z0 = 0, z1 = 1;
        public bool xAxis, yAxis, xGrid, yGrid, xRaster, yRaster, xScale, yScale, zScale;
        public bool Border, FixYtoX;
        public bool DisableMouseDownEvent, DisableMouseUpEvent, DisableMouseWheelEvent;
        public int zoomType;

        public GraphControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public bool Legend
        {
            get { return Model.Legend; }
            set { Model.Legend = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (EnablePaintEvent)
                PaintGraph(e.Graphics);
            base.OnPaint(e);
        }

        /// <summary>The plot area inside the margins left for the scale labels.</summary>
        private Rectangle PlotArea
        {
            get
            {
                Rectangle r = ClientRectangle;
                int left = yScale ? ScaleMargin + 10 : 5, bottom = xScale ? ScaleMargin / 2 + 5 : 5;
                return new Rectangle(r.Left + left, r.Top + 5, Math.Max(1, r.Width - left - 5), Math.Max(1, r.Height - bottom - 5));
            }
        }

        private PointF Map(Rectangle a, double x, double y)
        {
            double fx = (x1 != x0) ? (x - x0) / (x1 - x0) : 0, fy = (y1 != y0) ? (y - y0) / (y1 - y0) : 0;
            return new PointF((float)(a.Left + fx * a.Width), (float)(a.Bottom - fy * a.Height));
        }

        /// <summary>Draws background, grid, scales, axes, the data items and the legend.</summary>
        public void PaintGraph(Graphics g)
        {
            Rectangle area = PlotArea;
            g.FillRectangle(new SolidBrush(BackColor), ClientRectangle);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var gridPen = new Pen(Color.LightGray) { DashStyle = DashStyle.Dot })
            using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
            {
                for (int i = 0; i <= 10; i++)
                {
                    double vx = x0 + (x1 - x0) * i / 10, vy = y0 + (y1 - y0) * i / 10;
                    PointF px = Map(area, vx, y0), py = Map(area, x0, vy);
                    if (xGrid)
                        g.DrawLine(gridPen, px.X, area.Top, px.X, area.Bottom);
                    if (yGrid)
                        g.DrawLine(gridPen, area.Left, py.Y, area.Right, py.Y);
                    if (xScale && i % 2 == 0)
                        g.DrawString(vx.ToString("G4", CultureInfo.InvariantCulture), font, Brushes.Black, px.X - 8, area.Bottom + 2);
                    if (yScale && i % 2 == 0)
                        g.DrawString(vy.ToString("G4", CultureInfo.InvariantCulture), font, Brushes.Black, 2, py.Y - 6);
                }
                if (xAxis && y0 <= 0 && 0 <= y1)
                    g.DrawLine(Pens.Black, area.Left, Map(area, x0, 0).Y, area.Right, Map(area, x0, 0).Y);
                if (yAxis && x0 <= 0 && 0 <= x1)
                    g.DrawLine(Pens.Black, Map(area, 0, y0).X, area.Top, Map(area, 0, y0).X, area.Bottom);
                if (Border)
                    g.DrawRectangle(Pens.Gray, area);

                Region clip = g.Clip;
                g.SetClip(area);
                foreach (PlotItem item in Model.Items)
                    PaintItem(g, area, item as DataItem);
                g.Clip = clip;

                if (Model.Legend)
                    PaintLegend(g, area, font);
            }
        }

        private void PaintItem(Graphics g, Rectangle area, DataItem item)
        {
            if (item == null || item.Length == 0)
                return;
            Color color = item.Color.IsEmpty ? Color.Black : item.Color;
            var points = new PointF[item.Length];
            for (int i = 0; i < item.Length; i++)
                points[i] = Map(area, item.x[i], item.y[i]);
            using (var pen = new Pen(color, item.lineWidth) { DashStyle = item.lineStyle })
            using (var brush = new SolidBrush(color))
            {
                if (item.lines && points.Length > 1)
                    g.DrawLines(pen, points);
                if (item.marks)
                    foreach (PointF p in points)
                        g.FillRectangle(brush, p.X - 2, p.Y - 2, 5, 5);
            }
        }

        private void PaintLegend(Graphics g, Rectangle area, Font font)
        {
            float y = area.Top + 4, width = 0;
            foreach (PlotItem item in Model.Items)
                width = Math.Max(width, g.MeasureString(item.name, font).Width);
            float x = area.Right - width - 24;
            var box = new RectangleF(x - 4, y - 2, width + 26, Model.Items.Count * 14 + 4);
            g.FillRectangle(new SolidBrush(BackColor), box);
            if (Model.LegendBorder)
                g.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width, box.Height);
            foreach (PlotItem item in Model.Items)
            {
                var data = item as DataItem;
                Color color = (data == null || data.Color.IsEmpty) ? Color.Black : data.Color;
                using (var brush = new SolidBrush(color))
                    g.FillRectangle(brush, x, y + 3, 12, 6);
                g.DrawString(item.name, font, Brushes.Black, x + 16, y);
                y += 14;
            }
        }
    }
}
