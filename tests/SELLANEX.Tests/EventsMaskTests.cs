using System.Linq;
using Xunit;

namespace SELLANEX.Tests
{
    public class EventsMaskTests
    {
        [Fact]
        public void EachWindowDrivesItsOwnMaskBitsOnTheListenedSlave()
        {
            ServiceDouble d = new ServiceDouble();
            CoreService svc = ServiceDouble.Attach(d);
            svc.Status = CoreService.TServiceStatus.Idle;
            svc.CurrListeningSlaveId = 0;
            foreach (bool v in new[] { true, false })
            {   // leaves every window hidden, whatever an earlier test left
                svc.PkgResultsVisibleChanged(v); svc.StatusInfoVisibleChanged(v); svc.StatisticsVisibleChanged(v);
                svc.ActiveSlaveDecodesVisibleChanged(v); svc.ActiveSlaveConveyorVisibleChanged(v); svc.ActiveSlaveSymbolVisibleChanged(v);
            }
            d.Calls.Clear();

            svc.PkgResultsVisibleChanged(true);
            svc.StatusInfoVisibleChanged(true);
            svc.StatisticsVisibleChanged(true);
            svc.ActiveSlaveDecodesVisibleChanged(true);
            svc.ActiveSlaveConveyorVisibleChanged(true);
            svc.ActiveSlaveSymbolVisibleChanged(true);
            svc.StatisticsVisibleChanged(true);      // no change: nothing sent
            svc.PkgResultsVisibleChanged(false);

            Assert.Equal(new[] { 0x0CUL, 0x4CUL, 0xCCUL, 0xCFUL, 0xDFUL, 0xFFUL, 0xF3UL },
                         d.Calls.Select(c => ulong.Parse(c.Split(',')[1].TrimEnd(')'))).ToArray());
            Assert.All(d.Calls, c => Assert.StartsWith("SetMessageMask(0,", c));

            // Another slave: the old one is silenced, the mask then goes to the new one.
            d.Calls.Clear();
            svc.CurrListeningSlaveId = 2;
            svc.UpdateEventsMask();
            Assert.Equal(new[] { "SetMessageMask(0,0)", "SetMessageMask(2,243)" }, d.Calls);

            // Nothing is pushed while disconnected.
            d.Calls.Clear();
            svc.Status = CoreService.TServiceStatus.Disconnected;
            svc.StatusInfoVisibleChanged(false);
            Assert.Empty(d.Calls);
        }
    }
}
