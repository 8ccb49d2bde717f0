using System.Drawing;
using System.Windows.Forms;
using ListViewEmbeddedControls;
using Xunit;

namespace SELLANEX.Tests
{
    public class ListViewExTests
    {
        [Fact]
        public void ProgressBarsSitOverTheirCellsAndFollowAResizedColumn()
        {
            using (Form f = new Form())
            {
                CountersListViewEx lv = new CountersListViewEx();
                lv.View = System.Windows.Forms.View.Details;
                lv.Dock = DockStyle.Fill;
                f.Controls.Add(lv);
                lv.CreateHeaders("Name", "Tot.count", "Tot", "% tot.", "Count in last SI", "Last SI", "% in last SI",
                                 "Count in last LI", "Last LI", "% in last LI");
                f.Show();
                lv.InsertCounter("Read", 0, "Packages");
                lv.InsertCounter("Packages", -1, "");

                foreach (int col in new[] { 2, 5, 8 })
                {
                    Control bar = lv.GetEmbeddedControl(col, 0);
                    Assert.IsType<ProgressBar>(bar);
                    Assert.Equal(lv.Items[0].SubItems[col].Bounds, bar.Bounds);
                    Assert.Null(lv.GetEmbeddedControl(col, 1));   // no reference: no bars
                }
                Assert.Null(lv.GetEmbeddedControl(3, 0));

                Rectangle before = lv.GetEmbeddedControl(5, 0).Bounds;
                lv.Columns[1].Width += 40;
                Assert.Equal(before.X + 40, lv.GetEmbeddedControl(5, 0).Bounds.X);
                Assert.Equal(lv.Items[0].SubItems[5].Bounds, lv.GetEmbeddedControl(5, 0).Bounds);
            }
        }

        [Fact]
        public void ColumnWidthsAreKeptUnderTheInstanceName()
        {
            Settings s = TestConfig.Settings;
            GaugesListViewEx stored = new GaugesListViewEx();
            stored.CreateHeaders(new[] { "Name", "Curr.value" }, new[] { 50, 70 });
            stored.SetInstanceName("LvKept");

            Assert.False(stored.StoreConfig(s));     // keys were new
            stored.Columns[1].Width = 90;
            Assert.True(stored.StoreConfig(s));

            GaugesListViewEx loaded = new GaugesListViewEx();
            loaded.CreateHeaders(new[] { "Name", "Curr.value" }, new[] { 10, 10 });
            loaded.SetInstanceName("LvKept");
            Assert.True(loaded.LoadConfig(s));
            Assert.Equal(50, loaded.Columns[0].Width);
            Assert.Equal(90, loaded.Columns[1].Width);

            GaugesListViewEx other = new GaugesListViewEx();
            other.CreateHeaders(new[] { "Name", "Curr.value" }, new[] { 30, 40 });
            other.SetInstanceName("LvOther");
            Assert.False(other.LoadConfig(s));       // missing keys added with the current widths
            Assert.Equal(40, other.Columns[1].Width);
            Assert.Equal(40, s.Item("LvOther.Col1Width").iValue);
        }
    }
}
