using System.Linq;
using System.Windows.Forms;
using UserControls;
using Xunit;

namespace SELLANEX.Tests
{
    public class StatusInfoTests
    {
        [Fact]
        public void ShowsEachSlaveTheSensorsAndTheMessagesOfTheStatusArray()
        {
            using (StatusInfo si = new StatusInfo(null, TestConfig.Settings, 2, new[] { "Left", "Right" }, null))
            {
                int[] status = {
                    1500, 1, 42,                // speed, triggering, package sequence
                    0, 1, 2, 80, 95, 0, 1,      // Left: camera, decoder, illuminator LEDs, loads, overloads
                    3, 0, 0, 130, 140, 2, 5 };  // Right
                si.OnStatusInformation(status, "first message\r\nsecond message");

                DecoderControl[] dc = si.Controls.OfType<DecoderControl>().ToArray();
                Assert.Equal(new[] { "Left", "Right" }, dc.Select(c => c.SlaveName));

                Assert.Equal(LedStates.Normal, dc[0].CameraLedStatus);
                Assert.Equal(LedStates.Warning, dc[0].DecoderLedStatus);
                Assert.Equal(LedStates.Critical, dc[0].IlluminatorLedStatus);
                Assert.Equal("Normal", dc[0].CameraTooltip);
                Assert.Equal("Warning", dc[0].DecoderTooltip);
                Assert.Equal(80, dc[0].DecProcessingLoad);
                Assert.Equal(95, dc[0].TotProcessingLoad);
                Assert.Equal(0, dc[0].DecOverload);
                Assert.Equal(1, dc[0].TotOverload);

                Assert.Equal(LedStates.Undefined, dc[1].CameraLedStatus);
                Assert.Equal("Disconnected", dc[1].CameraTooltip);
                Assert.Equal(130, dc[1].DecProcessingLoad);
                Assert.Equal(140, dc[1].TotProcessingLoad);
                Assert.Equal(2, dc[1].DecOverload);
                Assert.Equal(5, dc[1].TotOverload);

                SensorsControl sensors = si.Controls.OfType<SensorsControl>().Single();
                Assert.True(sensors.Triggering);
                Assert.Equal(42, sensors.PkgSqc);

                Assert.Equal("first message\r\nsecond message", si.Controls.OfType<TextBox>().Single().Text);
            }
        }
    }
}
