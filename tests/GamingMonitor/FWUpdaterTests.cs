/*
 * Runs the firmware updater's EDID update against a fresh temporary folder for each test. The
 * constructor fills an edid subfolder with four 256-byte images, creates a scaler subfolder and
 * names it in ISP_SCALER_DIR. Dispose releases the updater and deletes the folder. The tests need
 * calls in a fixed order: Init, OpenEDIDFile, Start, then StartUpdateFW. They check that a request
 * before Start is refused and that Start after Stop lets the next update run.
 */
using FWUpdaterDll;
using FWUpdaterDll.Interface;
using MonitorControlLibrary;
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.GamingMonitor
{
    /// <summary>
    /// 003's FWUpdater over 004 and the native stand-ins; the simulated scaler writes into a temp folder.
    /// </summary>
    public class FWUpdaterTests : IDisposable
    {
        const MonitorDevice.SupportModels Model = MonitorDevice.SupportModels.MAG274UF_A;
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test a folder of its
        /// own.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "fwupdater-" + Guid.NewGuid().ToString("N"));
        readonly global::GamingMonitor.Monitor.FWUpdater updater = new global::GamingMonitor.Monitor.FWUpdater();

        string EDIDFolder { get { return Path.Combine(dir, "edid"); } }

        public FWUpdaterTests()
        {
            Directory.CreateDirectory(EDIDFolder);
            Directory.CreateDirectory(Path.Combine(dir, "scaler"));
            // The variable is process-wide and is set before any updater call, so the updater sees
            // this test's scaler folder.
            Environment.SetEnvironmentVariable("ISP_SCALER_DIR", Path.Combine(dir, "scaler"));
            // OpenEDIDFile at the test below has to find these four files; their content is all
            // zero bytes.
            foreach (string name in new[] { "HDMI0.bin", "HDMI1.bin", "DP.bin", "TYPEC.bin" })
                File.WriteAllBytes(Path.Combine(EDIDFolder, name), new byte[256]);
        }

        public void Dispose()
        {
            updater.Release();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RequestBeforeStartIsRefused()
        {
            // Neither Init nor Start has run on this updater, so the request has to return false.
            Assert.False(updater.StartUpdateFW(0, UpdateType.UpdateEDID, Model));
        }

        [Fact]
        public void UpdaterStoppedDuringAnUpdateRunsTheNextOneAfterStart()
        {
            updater.Init(Model, IntPtr.Zero);
            Assert.True(updater.OpenEDIDFile(EDIDFolder));
            using (AutoResetEvent done = new AutoResetEvent(false))
            {
                bool stopped = false;
                updater.OnUpdatingStatus += status =>
                {
                    // The flag makes Stop run only on the first EDIDUpdate status, so the second
                    // update is not stopped as well.
                    if (status == UpdatingStatus.EDIDUpdate && !stopped)
                    {
                        stopped = true;
                        updater.Stop();
                    }
                    // The event is auto-reset: each Set releases one WaitOne, so the same event
                    // serves both updates.
                    if (status == UpdatingStatus.Done)
                        done.Set();
                };
                updater.Start();
                Assert.True(updater.StartUpdateFW(0, UpdateType.UpdateEDID, Model));
                Assert.True(done.WaitOne(5000));
                // The stopped thread ends once its update is done.
                while (updater.IsFWUpdating())
                    Thread.Sleep(10);
                // Extra margin after IsFWUpdating turns false, so the stopped thread has ended
                // before Start runs again.
                Thread.Sleep(500);

                // Start after Stop has to let the new request be accepted and reach Done within
                // five seconds.
                updater.Start();
                Assert.True(updater.StartUpdateFW(0, UpdateType.UpdateEDID, Model));
                Assert.True(done.WaitOne(5000), "the update after Start did not run");
            }
        }
    }
}
