using System;
using System.IO;
using System.Windows.Forms;
using GamingMonitor.Message;
using Xunit;

namespace Tests.GamingMonitor
{
    // Messages to the helper windows, with a window of the X display as the helper; User32's
    // stand-in logs what is posted.
    public class MsgSenderTests : IDisposable
    {
        readonly string log = Path.Combine(Path.GetTempPath(), "msgsender-" + Guid.NewGuid().ToString("N") + ".log");
        readonly Form pincode = new Form { Text = "Pincode" };

        public MsgSenderTests()
        {
            Environment.SetEnvironmentVariable("POSTMESSAGE_LOG", log);
            pincode.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            pincode.Dispose();
            File.Delete(log);
            Environment.SetEnvironmentVariable("POSTMESSAGE_LOG", null);
        }

        [Fact]
        public void AnOpenWindowIsAskedToClose()
        {
            Assert.True(MsgSender.CheckWindowExistToClose("Pincode"));

            // WM_CLOSE, no parameters.
            Assert.EndsWith(" 0x10 0 0", Assert.Single(File.ReadAllLines(log)));
        }
    }
}
