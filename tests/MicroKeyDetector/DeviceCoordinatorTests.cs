using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MonitorMicroKeyDetector;
using MonitorMicroKeyDetector.Device;
using MonitorMicroKeyDetector.Helper;
using Xunit;

namespace Tests.MicroKeyDetector
{
    // The micro-key chain as the form joins it (DeviceCoordinator → DeviceUnit → ButtonDetecter → chip stand-in),
    // over two simulated monitors, with both OSD windows open on the X display; User32's stand-in logs what is posted.
    public class DeviceCoordinatorTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "microkey-" + Guid.NewGuid().ToString("N"));
        readonly string settings, keys, log;
        readonly Form creator = new Form { Text = MsgSender.CreatorMonitorName };
        readonly Form gaming = new Form { Text = MsgSender.GamingMonitorName };
        readonly DeviceCoordinator coordinator = DeviceCoordinator.GetInstance();

        public DeviceCoordinatorTests()
        {
            Directory.CreateDirectory(dir);
            settings = Path.Combine(dir, "monitors.txt");
            keys = Path.Combine(dir, "microkey.txt");
            log = Path.Combine(dir, "PostMessage.log");
            // Monitor 0 is a model in SupportModels, monitor 1 is not.
            File.WriteAllLines(settings, new[] { "PS341WU 16 00FF", "3 16 00FF" });
            Environment.SetEnvironmentVariable("MONITOR_SETTINGS", settings);
            Environment.SetEnvironmentVariable("MONITOR_KEYPRESS", keys);
            Environment.SetEnvironmentVariable("POSTMESSAGE_LOG", log);
            creator.Show();
            gaming.Show();
            Application.DoEvents();
            coordinator.Init();
            coordinator.InitialSDK();
        }

        public void Dispose()
        {
            coordinator.Dispose();
            creator.Dispose();
            gaming.Dispose();
            Directory.Delete(dir, true);
        }

        // Gives the key presses and waits for that many posted messages (four seconds at most); with none expected,
        // waits past two polls.
        string[] Press(int expected, params int[] monitors)
        {
            File.AppendAllLines(keys, monitors.Select(m => m.ToString()));
            for (int i = 0; i < 40 && Posted().Length < expected; i++)
                Thread.Sleep(100);
            if (expected == 0)
                Thread.Sleep(2500);
            return Posted();
        }

        string[] Posted()
        {
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        static string Message(string title, int index)
        {
            return "0x" + MsgSender.FindWindow(null, title).ToInt64().ToString("x") + " 0x1301 " + index + " 0";
        }

        [Fact]
        public void PressOnMonitorReachesOSDWindowWithItsIndex()
        {
            Assert.Equal(new[] { Message(MsgSender.GamingMonitorName, 1) }, Press(1, 1));
        }

        [Fact]
        public void ModelInSupportModelsGoesToCreatorOSD()
        {
            Assert.Equal(new[] { Message(MsgSender.CreatorMonitorName, 0) }, Press(1, 0));
        }

        [Fact]
        public void NoPressPostsNothing()
        {
            Assert.Empty(Press(0));
        }

        [Fact]
        public void ReleaseStopsPolling()
        {
            Assert.Single(Press(1, 1));
            coordinator.ReleaseSDK();
            Thread.Sleep(500);
            Assert.Single(Press(0, 1));
            Assert.Equal(new[] { "1" }, File.ReadAllLines(keys));
        }

        // An Initial whose chip can't be opened (the chip SDK throws on a monitor line it can't read) and a Release with
        // no chip leave the next Initial carried out.
        [Fact]
        public void FailedRequestsLeaveLaterOnesCarriedOut()
        {
            Thread.Sleep(500);
            File.WriteAllLines(settings, new[] { "PS341WU 16 00FF", "NoSuchModel 16 00FF" });
            coordinator.InitialSDK();
            Thread.Sleep(500);
            coordinator.ReleaseSDK();
            Thread.Sleep(500);
            File.WriteAllLines(settings, new[] { "PS341WU 16 00FF", "3 16 00FF" });
            coordinator.InitialSDK();
            Assert.Equal(new[] { Message(MsgSender.GamingMonitorName, 1) }, Press(1, 1));
        }

        [Fact]
        public void MonitorDetectorTellsWhetherAMonitorIsAttached()
        {
            var found = new System.Collections.Generic.List<bool>();
            var detector = new MonitorDetector();
            detector.OnStartupDetected += found.Add;
            detector.OnDetected += found.Add;
            detector.Start();
            File.WriteAllText(settings, "");
            detector.DeviceChanged();
            Assert.Equal(new[] { true, false }, found);
        }
    }
}
