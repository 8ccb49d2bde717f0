using System.Reflection;
using System.Windows.Forms;
using ListViewEmbeddedControls;
using Xunit;

namespace SELLANEX.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void PercentagesPast100StopTheBarAndAZeroReferenceShowsZero()
        {
            ServiceDouble d = new ServiceDouble();
            d.Answer = (name, args) =>
            {
                switch (name)
                {
                    case "GetStatisticsSettings": args[0] = 2; args[1] = 0; break;
                    case "GetCounterInfo":        // counter 1 counts against counter 0
                        args[1] = (int)args[0] == 0 ? "Packages" : "Read";
                        args[2] = (int)args[0] == 0 ? -1 : 0;
                        break;
                    case "GetStatisticsStatus":
                        args[0] = "Enabled"; args[1] = args[2] = args[3] = args[4] = "";
                        return 0;
                }
                return null;
            };
            CoreService svc = ServiceDouble.Attach(d);
            svc.Status = CoreService.TServiceStatus.Idle;

            using (Statistics st = new Statistics(null, TestConfig.Settings))
            {
                st.Initialize(svc);
                // rows: total, last SI count, SI delta, last LI count, LI delta; one column per counter
                uint[,] counters = { { 200, 50 }, { 0, 0 }, { 100, 150 }, { 0, 0 }, { 0, 10 } };
                st.Update(counters, new float[7, 0]);

                CountersListViewEx lv = (CountersListViewEx)typeof(Statistics)
                    .GetField("lvCounters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(st);
                ListViewItem read = lv.Items[1];
                // above the reference: the text goes past 100, the bar stops there
                Assert.Equal(150f.ToString("F"), read.SubItems[6].Text);
                Assert.Equal(100, ((ProgressBar)lv.GetEmbeddedControl(5, 1)).Value);
                // a zero reference shows 0
                Assert.Equal(0f.ToString("F"), read.SubItems[9].Text);
                Assert.Equal(0, ((ProgressBar)lv.GetEmbeddedControl(8, 1)).Value);
                // the reference counter itself has no percentage
                Assert.Equal("200", lv.Items[0].SubItems[1].Text);
                Assert.Equal("", lv.Items[0].SubItems[3].Text);

                // counts past 21 million still give their percentage
                st.Update(new uint[,] { { 30000000, 24000000 }, { 0, 0 }, { 0, 0 }, { 0, 0 }, { 0, 0 } }, new float[7, 0]);
                Assert.Equal(80f.ToString("F"), read.SubItems[3].Text);
                Assert.Equal(80, ((ProgressBar)lv.GetEmbeddedControl(2, 1)).Value);
            }
        }
    }
}
