/*
 * Drives the program's MonitorCtrlUnit singleton against two simulated monitors and reads results
 * back through its events. SimulatedMonitors writes a settings file, names it in MONITOR_SETTINGS
 * and initialises MonitorUnit. The tests then queue command batches and wait on completion events
 * through WaitFor, and GetStatus reads a value back the same way. The tests cover per-monitor
 * routing, the order of queued checks and sends, holding a setting back while ECO mode is on, and
 * the profile, app-link and icon-position bookkeeping. The class belongs to the SimulatedMonitors
 * collection, so xUnit does not run it in parallel with other classes that share the singletons.
 */
using GamingMonitor;
using GamingMonitor.TabPage;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests.GamingMonitor
{
    /// <summary>
    /// MonitorCtrlUnit against two simulated monitors of the stand-in library.
    /// </summary>
    [Collection("SimulatedMonitors")]
    public class MonitorCtrlUnitTests : IDisposable
    {
        /// <summary>
        /// CtrlUnit rewrites the settings file and re-initialises MonitorUnit for each test
        /// instance, but it hands back the same singleton every time.
        /// </summary>
        private readonly MonitorCtrlUnit unit = SimulatedMonitors.CtrlUnit();

        public void Dispose()
        {
            // Clears the variable so code that runs later in the process does not pick up the test
            // settings file.
            Environment.SetEnvironmentVariable("MONITOR_SETTINGS", null);
        }

        /// <summary>
        /// Runs act and waits for the event that subscribe hooks; returns its sender.
        /// </summary>
        internal static object WaitFor(Action<EventHandler> subscribe, Action<EventHandler> unsubscribe, Action act)
        {
            object result = null;
            // A manual-reset event stays signalled, so a raise that happens before WaitOne starts
            // is still seen. If the event is raised more than once, result keeps the last sender.
            using (ManualResetEvent raised = new ManualResetEvent(false))
            {
                EventHandler handler = (s, e) => { result = s; raised.Set(); };
                // The handler is subscribed before act runs, so a raise inside act itself is
                // caught.
                subscribe(handler);
                try
                {
                    act();
                    Assert.True(raised.WaitOne(5000), "event not raised");
                }
                finally
                {
                    // The handler is removed even after a timeout, so no handler stays on the
                    // singleton and fires during later tests.
                    unsubscribe(handler);
                }
            }
            return result;
        }

        [Fact]
        public void CommandForMonitorNReachesThatMonitorAndIsReadBack()
        {
            // The batch is sent to monitor index 1 only, and the test waits until it has been
            // applied.
            WaitFor(h => unit.OnApplySettingDone += h, h => unit.OnApplySettingDone -= h,
                () => unit.SendCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.Brightness, CmdValue = 37 }), 1));

            List<BaseCmd> status = SimulatedMonitors.GetStatus(CommandType.Brightness, 1);
            Assert.Single(status);
            Assert.Equal(CommandType.Brightness, status[0].CmdType);
            Assert.Equal(37, status[0].CmdValue);
            // Monitor 0 must not show the value, which proves the command was routed to the one
            // monitor named.
            Assert.DoesNotContain(SimulatedMonitors.GetStatus(CommandType.Brightness, 0), c => c.CmdValue == 37);
        }

        [Fact]
        public void CheckIsAnsweredBeforeTheSendQueuedAfterIt()
        {
            // Sets known values first, input source 2 and FreeSync 0, so the check has something
            // definite to read.
            WaitFor(h => unit.OnApplySettingDone += h, h => unit.OnApplySettingDone -= h,
                () => unit.SendCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.InputSource, CmdValue = 2 },
                                         new BaseCmd { CmdType = CommandType.FreeSyncSwitch, CmdValue = 0 }), 0));

            List<string> order = new List<string>();
            List<BaseCmd> checkedStatus = null;
            EventHandler onCheck = (s, e) => { checkedStatus = (List<BaseCmd>)s; order.Add("check"); };
            EventHandler onOne = (s, e) => order.Add("sent");
            unit.OnCheckInputSource += onCheck;
            unit.OnOneSettingDone += onOne;
            try
            {
                WaitFor(h => unit.OnAfterCheckingCommandSetting += h, h => unit.OnAfterCheckingCommandSetting -= h, () =>
                {
                    // The check and the send are queued back to back. The wait ends on
                    // OnAfterCheckingCommandSetting, which the test treats as the end of the send.
                    unit.CheckInputSendCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.InputSource }, new BaseCmd { CmdType = CommandType.FreeSyncSwitch }), 0);
                    unit.AfterCheckingSendCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.FreeSyncSwitch, CmdValue = 1 }), 0);
                });
            }
            finally
            {
                unit.OnCheckInputSource -= onCheck;
                unit.OnOneSettingDone -= onOne;
            }

            // The check's event fires before the send's OnOneSettingDone, so queued jobs run in
            // the order they were queued.
            Assert.Equal(new[] { "check", "sent" }, order);
            Assert.Equal(2, checkedStatus.Find(c => c.CmdType == CommandType.InputSource).CmdValue);
            // The check read 0 even though a write of 1 was queued right after it.
            Assert.Equal(0, checkedStatus.Find(c => c.CmdType == CommandType.FreeSyncSwitch).CmdValue);
            // The queued send still lands once the check is answered.
            Assert.Equal(1, SimulatedMonitors.GetStatus(CommandType.FreeSyncSwitch, 0)[0].CmdValue);
        }

        [Fact]
        public void BatchesGoOutInTheOrderTheyWereQueued()
        {
            List<int> sent = new List<int>();
            // The sender is the program's internal BaseCmdResult.
            EventHandler onOne = (s, e) =>
            {
                // Only Contrast results are recorded. The properties are looked up by name, so
                // renaming them breaks this handler.
                if ((CommandType)s.GetType().GetProperty("CmdType").GetValue(s) == CommandType.Contrast)
                    sent.Add((int)s.GetType().GetProperty("CmdValue").GetValue(s));
            };
            unit.OnOneSettingDone += onOne;
            try
            {
                // The remote batch is queued last, so its done event means all three batches have
                // run.
                WaitFor(h => unit.OnRemoteApplySettingDone += h, h => unit.OnRemoteApplySettingDone -= h, () =>
                {
                    unit.SendCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.Contrast, CmdValue = 1 }, new BaseCmd { CmdType = CommandType.Contrast, CmdValue = 2 }), 0);
                    unit.SendCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.Contrast, CmdValue = 3 }), 0);
                    unit.SendRemoteCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.Contrast, CmdValue = 4 }), 0);
                });
            }
            finally
            {
                unit.OnOneSettingDone -= onOne;
            }

            // The order holds inside a batch (1 then 2) and across batches, including the remote
            // path.
            Assert.Equal(new[] { 1, 2, 3, 4 }, sent);
            // The monitor ends with the last value sent.
            Assert.Equal(4, SimulatedMonitors.GetStatus(CommandType.Contrast, 0)[0].CmdValue);
        }

        [Fact]
        public void SettingIsHeldBackWhileEcoModeIsOn()
        {
            // The same ECO command is used twice: once as a value to set, and later as the status
            // query that SendSettingCMD reads before it applies the setting.
            BaseCmd eco = new BaseCmd { CmdType = CommandType.ECOMode, CmdValue = 1 };
            BaseCmd proMode = new BaseCmd { CmdType = CommandType.ProMode, CmdValue = 5 };
            WaitFor(h => unit.OnApplySettingDone += h, h => unit.OnApplySettingDone -= h,
                () => unit.SendCMD(SimulatedMonitors.Batch(eco, new BaseCmd { CmdType = CommandType.ProMode, CmdValue = 0 }), 1));

            // With ECO read as 1, SendSettingCMD raises OnECOModeChangeSetting with the values it
            // read instead of applying ProMode.
            List<BaseCmd> read = (List<BaseCmd>)WaitFor(h => unit.OnECOModeChangeSetting += h, h => unit.OnECOModeChangeSetting -= h,
                () => unit.SendSettingCMD(SimulatedMonitors.Batch(eco), proMode, 1));
            Assert.Equal(1, read[0].CmdValue);
            // ProMode still holds the 0 set before, so the 5 was not applied.
            Assert.Equal(0, SimulatedMonitors.GetStatus(CommandType.ProMode, 1)[0].CmdValue);

            WaitFor(h => unit.OnApplySettingDone += h, h => unit.OnApplySettingDone -= h,
                () => unit.SendCMD(SimulatedMonitors.Batch(new BaseCmd { CmdType = CommandType.ECOMode, CmdValue = 0 }), 1));
            // With ECO now 0, the same call applies ProMode and raises OnApplySettingDone instead.
            WaitFor(h => unit.OnApplySettingDone += h, h => unit.OnApplySettingDone -= h,
                () => unit.SendSettingCMD(SimulatedMonitors.Batch(eco), proMode, 1));
            Assert.Equal(5, SimulatedMonitors.GetStatus(CommandType.ProMode, 1)[0].CmdValue);
        }
        [Fact]
        public void ProfileNamesAppLinksAndIconPositionsFollowTheProfiles()
        {
            ProfileInfo mine = new ProfileInfo(PageFactory.CreatorModeType.User, MonitorDevice.SupportModels.PS341WU) { FileName = "Mine" };
            // Same name as mine but a different object: CheckProfileNameExist is false for the
            // stored instance itself and true for this other one.
            ProfileInfo other = new ProfileInfo(PageFactory.CreatorModeType.User, MonitorDevice.SupportModels.PS341WU) { FileName = "Mine" };
            TabInfo linked = new TabInfo(false, PageFactory.PageType.Custom, new ProfileInfo(PageFactory.CreatorModeType.User, MonitorDevice.SupportModels.PS341WU) { FileName = "Imported" }, "1");
            unit.InitProfileCollection(new ObservableCollection<TabInfo> { new TabInfo(true, PageFactory.PageType.Custom, mine, "0"), linked });
            Assert.False(unit.CheckProfileNameExist(mine));
            Assert.True(unit.CheckProfileNameExist(other));
            // A lowercase "srgb" matches a default profile name, while a user profile name such as
            // "Mine" does not.
            Assert.True(unit.CheckDefaultProfileNameExist("srgb"));
            Assert.False(unit.CheckDefaultProfileNameExist("Mine"));

            // An app links to one profile only: an imported profile loses the apps already linked.
            unit.AddAppLink(@"C:\Games\a.exe", "Mine");
            // a.exe is already linked to "Mine", so its entry is dropped even though its path
            // differs in case. AddBtn is kept. b.exe takes the profile's name and ends up second
            // in the list with Index 2.
            ObservableCollection<LinkAppInfo> imported = unit.ModifyAppList(new ObservableCollection<LinkAppInfo>
                { new LinkAppInfo("AddBtn"), new LinkAppInfo(@"C:\GAMES\A.EXE"), new LinkAppInfo(@"C:\Games\b.exe") }, "Imported");
            Assert.Equal(new[] { "AddBtn", @"C:\Games\b.exe" }, imported.Select(x => x.Path));
            Assert.Equal("Imported", imported[1].FileName);
            Assert.Equal(2, imported[1].Index);

            // The app that comes to the front selects its profile; any other app, the previous one.
            unit.SetPreProfile("Mine");
            // b.exe is linked to "Imported", so bringing it to the front selects that tab.
            unit.CheckAppLinkQueue(@"C:\Games\b.exe");
            Assert.True(linked.TabSelected);
            // c.exe has no link, so the previous profile "Mine" is selected and the linked tab is
            // deselected.
            unit.CheckAppLinkQueue(@"C:\Games\c.exe");
            Assert.False(linked.TabSelected);
            unit.RemoveAppLink(@"C:\Games\a.exe");
            Assert.False(unit.CheckAppExist(@"C:\Games\a.exe"));

            unit.SetIconPosX(mine, CommandType.FPSCounterLocation, 120);
            // The position data is moved to the new name before the object itself is renamed on
            // the next line.
            unit.ChangeNameWithPosData(mine, "Renamed");
            mine.FileName = "Renamed";
            Assert.Equal(120, unit.GetIconPosX(mine, CommandType.FPSCounterLocation));
            // Y was never set, so it reads back as 0.
            Assert.Equal(0, unit.GetIconPosY(mine, CommandType.FPSCounterLocation));
        }
    }

    /// <summary>
    /// Two simulated monitors from a settings file of the tests' own, and the program's
    /// MonitorCtrlUnit in front of them.
    /// </summary>
    internal static class SimulatedMonitors
    {
        /// <summary>
        /// The monitors keep their values while their lines stay the same.
        /// </summary>
        public static MonitorCtrlUnit CtrlUnit()
        {
            // The file is at a fixed temp path and its two lines are written the same way on every
            // call, one line for each simulated monitor.
            string file = Path.Combine(Path.GetTempPath(), "monitorsuite-tests-monitors.txt");
            File.WriteAllText(file, "PS341WU 16 00FFFFFFFFFFFF00\nPS321QR 17 00FFFFFFFFFFFF01\n");
            // The variable must be set before Initialize, which is where MonitorUnit reads the
            // monitors in.
            Environment.SetEnvironmentVariable("MONITOR_SETTINGS", file);
            MonitorUnit.GetInstance().Initialize();
            return MonitorCtrlUnit.GetInstance();
        }

        public static CMDs Batch(params BaseCmd[] cmds)
        {
            CMDs batch = new CMDs();
            // Copies the params array into a new list, because SetCMDs takes a List.
            batch.SetCMDs(new List<BaseCmd>(cmds));
            return batch;
        }

        public static List<BaseCmd> GetStatus(CommandType type, int monitor)
        {
            MonitorCtrlUnit unit = MonitorCtrlUnit.GetInstance();
            // Asks for one command type on one monitor and returns the list sent with
            // OnGetMonitorStatus, waiting up to five seconds.
            return (List<BaseCmd>)MonitorCtrlUnitTests.WaitFor(h => unit.OnGetMonitorStatus += h, h => unit.OnGetMonitorStatus -= h,
                () => unit.GetMonitorStatus(Batch(new BaseCmd { CmdType = type }), monitor));
        }
    }
}
