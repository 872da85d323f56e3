using GamingMonitor;
using GamingMonitor.Helper;
using MonitorControlLibrary;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests.GamingMonitor
{
    /// <summary>
    /// The coordinator and its device worker over the stand-in library's simulated monitors.
    /// </summary>
    [Collection("SimulatedMonitors")]
    public class DeviceCoordinatorTests : IDisposable
    {
        private static readonly string[] Monitors = { "PS341WU 16 00FFFFFFFFFFFF01", "PS321QR 17 00FFFFFFFFFFFF02" };
        private readonly string settings = Path.GetTempFileName();

        public DeviceCoordinatorTests()
        {
            File.WriteAllLines(settings, Monitors);
            Environment.SetEnvironmentVariable("MONITOR_SETTINGS", settings);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MONITOR_SETTINGS", null);
            File.Delete(settings);
        }

        [Fact]
        public void SelectionPastAShorterListGoesBackToTheFirstMonitorAndInitializationIsReported()
        {
            DeviceCoordinator coordinator = DeviceCoordinator.GetInstance();
            // Both monitors are registered, so the registration check that each initialization
            // starts answers without a server.
            RegistryUnit.SetEDIDReg("00FFFFFFFFFFFF01");
            RegistryUnit.SetEDIDReg("00FFFFFFFFFFFF02");
            coordinator.Init();
            try
            {
                // As the window selects the second monitor, then detects the monitors again after
                // it was unplugged.
                coordinator.SelectMonitor(1);
                MonitorCtrlUnitTests.WaitFor(h => coordinator.OnInitialDone += h, h => coordinator.OnInitialDone -= h,
                    () => coordinator.ChangeMonitor(1));
                File.WriteAllLines(settings, new[] { Monitors[0] });
                MonitorCtrlUnitTests.WaitFor(h => coordinator.OnInitialDone += h, h => coordinator.OnInitialDone -= h,
                    coordinator.InitialSDK);

                Assert.Equal(0, coordinator.GetSelectMonitorIndex());
                Assert.Equal((int)MonitorDevice.SupportModels.PS341WU, coordinator.GetCurrentModel());
            }
            finally
            {
                coordinator.Dispose();
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PELRAVEL\CreatorOSD\EDID", true))
                {
                    key?.DeleteValue("00FFFFFFFFFFFF01", false);
                    key?.DeleteValue("00FFFFFFFFFFFF02", false);
                }
            }
        }

        [Fact]
        public void RequestStoredWhileTheWorkerTakesThePreviousOneIsCarriedOut()
        {
            DeviceUnit unit = new DeviceUnit();
            unit.Start();
            object slot = typeof(DeviceUnit).GetField("lockObj", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(unit);
            try
            {
                MonitorCtrlUnitTests.WaitFor(h => unit.OnInitialDone += h, h => unit.OnInitialDone -= h, () =>
                {
                    // The slot is held while the worker wakes for the release, and an initialize
                    // is stored before it can go on.
                    lock (slot)
                    {
                        unit.SettingChange(DeviceUnit.DeviceStatus.Release);
                        Thread.Sleep(300);
                        unit.SettingChange(DeviceUnit.DeviceStatus.Initial);
                    }
                });
            }
            finally
            {
                unit.Dispose();
            }
        }
    }
}
