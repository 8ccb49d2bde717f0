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
    }
}
