/*
 * Checks that StatusInfo turns one flat status array into LED states and tooltips on its
 * DecoderControl children, one child per name given to the constructor.
 */
using System.Linq;
using UserControls;
using Xunit;

namespace SELLANEX.Tests
{
    public class StatusInfoTests
    {
        [Fact]
        public void EachLedStateIsShownAndNamedInItsTooltip()
        {
            using (StatusInfo si = new StatusInfo(null, TestConfig.Settings, 2, new[] { "Left", "Right" }, null))
            {
                // Three header values, then seven per decoder in constructor order: 3 + 2 × 7 = 17
                // values.
                int[] status = {
                    1500, 1, 42,                // speed, triggering, package sequence
                    0, 1, 2, 80, 95, 0, 1,      // Left: camera, decoder, illuminator LEDs, loads, overloads
                    3, 0, 0, 130, 140, 2, 5 };  // Right
                si.OnStatusInformation(status, "");

                // Indexes children by position, so dc[0] must be Left.
                DecoderControl[] dc = si.Controls.OfType<DecoderControl>().ToArray();
                Assert.Equal(new[] { LedStates.Normal, LedStates.Warning, LedStates.Critical },
                    new[] { dc[0].CameraLedStatus, dc[0].DecoderLedStatus, dc[0].IlluminatorLedStatus });
                Assert.Equal("Normal|Warning", dc[0].CameraTooltip + "|" + dc[0].DecoderTooltip);
                // The Right camera code 3 expects Undefined, shown as "Disconnected".
                Assert.Equal(LedStates.Undefined, dc[1].CameraLedStatus);
                Assert.Equal("Disconnected", dc[1].CameraTooltip);
            }
        }
    }
}
