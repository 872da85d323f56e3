using GamingMonitor.Monitor.Display;
using System.Collections.Generic;
using Xunit;

namespace Tests.GamingMonitor
{
    /// <summary>
    /// DisplayController where the screens' modes can't be read: here user32's display calls don't exist.
    /// </summary>
    public class DisplayControllerTests
    {
        [Fact]
        public void OptimizeThatCannotReadTheScreensReportsFailure()
        {
            DisplayController controller = new DisplayController();
            List<object> results = new List<object>();
            controller.OnSet += (sender, e) => results.Add(sender);

            controller.OptimizeRefreshRate();

            Assert.Equal(new object[] { false }, results);
        }
    }
}
