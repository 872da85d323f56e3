using GamingMonitor.TabPage.Control.OSDBehavior.Model;
using MonitorControlLibrary;
using Xunit;

namespace Tests.GamingMonitor
{
    // The OSD rule tables: for a changed command, a model's table lists the commands it touches.
    // (The rule handlers act on the commands a profile builds from the model's feature set, which
    // holds WPF types and doesn't load under Mono.)
    public class BehaviorTests
    {
        [Fact]
        public void EveryRuleOfAResponseTimeChangeStartsAtResponseTime()
        {
            Assert.All(new QHD().GetBehavior(CommandType.ResponseTime), rule => Assert.Equal(CommandType.ResponseTime, rule.CmdType));
            Assert.All(new FHD().GetBehavior(CommandType.RESPONSE_TIME), rule => Assert.Equal(CommandType.RESPONSE_TIME, rule.CmdType));
        }
    }
}
