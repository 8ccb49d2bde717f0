using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using SELLANEX;

[assembly: InternalsVisibleTo("SELLANEX.Tests")]

namespace ListViewEmbeddedControls
{
    /// <summary>Details-view ListView whose cells can hold a control (a progress bar), kept over
    /// its cell when the list is painted or a column is resized. The column widths are kept in
    /// the settings under the instance name, as MDIChildWndClass keeps its keys.
    /// </summary>
    internal class ListViewEx : ListView
    {
        private const int WM_PAINT = 0x000F;

        /// <summary>A control and the cell it covers.</summary>
        private class EmbeddedControl
        {
            public Control Control;
            public int Column;
            public int Row;
        }

        private ArrayList m_EmbeddedControls = new ArrayList();
        private string m_InstName;

        /// <summary>Creates one column per title, each sized to its title.</summary>
        public virtual void CreateHeaders(params string[] titles)
        {
            int[] widths = new int[titles.Length];
            for (int i = 0; i < widths.Length; i++)
                widths[i] = -2;     // size to the header text
            CreateHeaders(titles, widths);
        }

        public virtual void CreateHeaders(string[] titles, int[] widths)
        {
            Columns.Clear();
            for (int i = 0; i < titles.Length; i++)
                Columns.Add(titles[i], widths[i], HorizontalAlignment.Left);
        }

        /// <summary>Names the keys the column widths are kept under.</summary>
        public void SetInstanceName(string InstanceName)
        {
            m_InstName = InstanceName;
        }

        /// <summary>Places a control over the cell at column col of row row.</summary>
        public void AddEmbeddedControl(Control c, int col, int row)
        {
            EmbeddedControl ec = new EmbeddedControl();
            ec.Control = c;
            ec.Column = col;
            ec.Row = row;
            m_EmbeddedControls.Add(ec);

            Controls.Add(c);
            PlaceEmbeddedControl(ec);
        }

        /// <summary>The control over the given cell, or null when there is none.</summary>
        public Control GetEmbeddedControl(int col, int row)
        {
            foreach (EmbeddedControl ec in m_EmbeddedControls)
            {
                if (ec.Column == col && ec.Row == row)
                    return ec.Control;
            }
            return null;
        }

        private void PlaceEmbeddedControl(EmbeddedControl ec)
        {
            ec.Control.Bounds = Items[ec.Row].SubItems[ec.Column].Bounds;
        }

        private void PlaceEmbeddedControls()
        {
            foreach (EmbeddedControl ec in m_EmbeddedControls)
                PlaceEmbeddedControl(ec);
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            PlaceEmbeddedControls();
        }

        /// <summary>Every repaint (after a scroll too) moves the controls over their cells.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PAINT)
                PlaceEmbeddedControls();
            base.WndProc(ref m);
        }

        public bool LoadConfig(Settings s)
        {
            // A missing width is added with the column's current width and false is returned.
            bool IsConfiguredFile = true;
            Setting s1;

            for (int i = 0; i < Columns.Count; i++)
            {
                try { s1 = s.Item(m_InstName + ".Col" + i + "Width"); }
                catch (System.ArgumentOutOfRangeException)
                {
                    s.Add(m_InstName + ".Col" + i + "Width", Columns[i].Width);
                    s1 = s.Item(m_InstName + ".Col" + i + "Width");
                    IsConfiguredFile = false;
                }
                Columns[i].Width = s1.iValue;
            }
            return IsConfiguredFile;
        }

        public bool StoreConfig(Settings s)
        {
            bool IsConfiguredFile = true;

            for (int i = 0; i < Columns.Count; i++)
            {
                try { s.Update(m_InstName + ".Col" + i + "Width", Columns[i].Width); }
                catch (System.ArgumentOutOfRangeException)
                {
                    s.Add(m_InstName + ".Col" + i + "Width", Columns[i].Width);
                    IsConfiguredFile = false;
                }
            }
            return IsConfiguredFile;
        }
    }
}
