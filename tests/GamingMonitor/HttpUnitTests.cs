using GamingMonitor;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests.GamingMonitor
{
    /// <summary>
    /// The registration unit's request slot, which its background thread takes.
    /// </summary>
    public class HttpUnitTests
    {
        [Fact]
        public void CheckStoredWhileTheThreadTakesASendIsCarriedOut()
        {
            // With no bar code a check answers false at once and a send does nothing, so no server is asked.
            AppSetting.SetBarCode(string.Empty);
            HttpUnit http = new HttpUnit();
            var results = new BlockingCollection<bool>();
            http.OnCheckDone += (sender, e) => results.Add((bool)sender);
            http.Start();
            object slot = typeof(HttpUnit).GetField("lockObj", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(http);
            try
            {
                // The slot is held while the thread wakes for the send, and a check is stored
                // before it can go on.
                lock (slot)
                {
                    http.SendBarCode();
                    Thread.Sleep(300);
                    http.CheckBarCode();
                }
                Assert.True(results.TryTake(out bool registered, 5000));
                Assert.False(registered);
            }
            finally
            {
                http.Dispose();
            }
        }
    }
}
