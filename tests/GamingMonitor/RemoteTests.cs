/*
 * These tests drive the remote-control `Package` parser with TCP and UDP byte messages, and read
 * the status string that `ProfileConvert` builds from the current profile tabs. The first two
 * tests need no setup: they feed UTF-8 byte arrays straight into a `Package`, then check its
 * `Cur…` properties and the command types it returns. The third test first brings up the monitor
 * library, the device coordinator, the profile converter and the profile collection, in that
 * order, and only then reads `GetStandardUserData`. The monitor list comes from a temporary file
 * named by `MONITOR_SETTINGS`.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using GamingMonitor;
using GamingMonitor.Monitor.Remote;
using GamingMonitor.TabPage;
using GamingMonitor.TabPage.Profile;
using MonitorControlLibrary;
using Xunit;

namespace Tests.GamingMonitor
{
    // The phone remote's protocol: a message is newline-separated fields (app version, UART
    // version, device name, PIN, connect type, command type, value), "@FF" standing for "no
    // change"; the OSD program answers with the status string of its profiles and monitors.
    public class RemoteTests
    {
        /// <summary>
        /// UTF-8 turns each ASCII character of a field into one byte, so the parser sees exactly
        /// the text written here.
        /// </summary>
        static byte[] Bytes(string text) => Encoding.UTF8.GetBytes(text);

        [Fact]
        public void MessageFieldsAreKeptAndAtFFLeavesTheLastValue()
        {
            // One `Package` takes both messages, which is what lets the second message's "@FF"
            // fields fall back to the values the first one set.
            Package package = new Package();
            package.AnalysisMessage_TCP(Bytes("15\n16\nPhone\n123456\n3\n7\n42"));
            package.AnalysisMessage_TCP(Bytes("@FF\n@FF\n@FF\n@FF\n7\n@FF\n43"));

            // After the second message, the "@FF" fields keep the first message's values ("15",
            // "Phone", "123456", command type "7"), while the connect type goes from 3 to 7 and
            // the value from 42 to 43.
            Assert.Equal("15", package.CurAppVersion);
            Assert.Equal("Phone", package.CurDeviceName);
            Assert.Equal("123456", package.CurPinCode);
            Assert.Equal("7", package.CurConnectType);
            Assert.Equal("7", package.CurCommandType);
            Assert.Equal("43", package.CurCommandValue);
        }

        [Fact]
        public void ConnectTypeAndSearchNumberAreReadAndMalformedMessagesGiveNone()
        {
            Package package = new Package();
            // The fifth field, "11", is returned as the connect type, and here it equals
            // `ClientAliveAck`; a message cut off after three fields gives 0.
            Assert.Equal((int)Package.ConnectType.ClientAliveAck, package.AnalysisCommandType_TCP(Bytes("15\n16\nPhone\n123456\n11\n@FF\n@FF")));
            Assert.Equal(0, package.AnalysisCommandType_TCP(Bytes("15\n16\nPhone")));

            // Over UDP, "1" followed by a name gives `ClientSearch`, and `rdata` keeps the text
            // with each newline turned into a space, "1 Phone "; a first field that is not a
            // number gives 0.
            Assert.Equal((int)Package.ConnectType.ClientSearch, package.AnalysisMessage_UDP(Bytes("1\nPhone\n")));
            Assert.Equal("1 Phone ", package.rdata);
            Assert.Equal(0, package.AnalysisMessage_UDP(Bytes("search\n")));
        }

        [Fact]
        public void StatusStringGivesTheSelectedCustomProfileTheHighestIndexAndTheMonitors()
        {
            // Each of the two lines gives one monitor as a model name, a number and a hex string.
            string settings = Path.GetTempFileName();
            File.WriteAllLines(settings, new[] { "PS341WU 16 00FFFFFFFFFFFF01", "PS321QR 16 00FFFFFFFFFFFF02" });
            Environment.SetEnvironmentVariable("MONITOR_SETTINGS", settings);
            try
            {
                // The library finds the two monitors before the coordinator listens to it, so no
                // registration check starts; any later one goes to this machine.
                global::GamingMonitor.Properties.Settings.Default["RegisterServer"] = "http://127.0.0.1:9";
                MonitorUnit.GetInstance().Initialize();
                DeviceCoordinator.GetInstance().Init();
                ProfileConvert convert = ProfileConvert.GetInstance();
                convert.Init();

                // The standard profile's `CmdValue` of 2 is the value the "02" fields in the
                // expected strings are checked against.
                ProfileInfo standard = new ProfileInfo(PageFactory.CreatorModeType.User, MonitorDevice.SupportModels.PS341WU);
                standard.CurMode.CmdValue = 2;
                MonitorCtrlUnit.GetInstance().InitProfileCollection(new ObservableCollection<TabInfo>
                {
                    new TabInfo(false, PageFactory.PageType.Standard, standard, "0"),
                    new TabInfo(true, PageFactory.PageType.Custom, new ProfileInfo(PageFactory.CreatorModeType.User, MonitorDevice.SupportModels.PS341WU), "1"),
                    new TabInfo(false, PageFactory.PageType.Custom, new ProfileInfo(PageFactory.CreatorModeType.User, MonitorDevice.SupportModels.PS341WU), "2"),
                });
                // With the custom tab at index 1 selected, the string starts with "81"; the other
                // fields come from the profiles and end with the newline.
                Assert.Equal("81" + "02" + "02" + "00" + "FFFFF\n", convert.GetStandardUserData(MonitorDevice.SupportModels.PS341WU));

                // The selection is changed on the live profiles that `GetCurProfiles` returns, and
                // the next call reads it without any new `Init`.
                MonitorCtrlUnit.GetInstance().GetCurProfiles()[0].TabSelected = true;
                MonitorCtrlUnit.GetInstance().GetCurProfiles()[1].TabSelected = false;
                // With the standard tab at index 0 selected, the first field becomes "02" and the
                // rest of the string stays the same.
                Assert.Equal("02" + "02" + "02" + "00" + "FFFFF\n", convert.GetStandardUserData(MonitorDevice.SupportModels.PS341WU));
            }
            finally
            {
                // This runs even when an assertion fails, so the variable is cleared and the
                // temporary file removed in every case.
                Environment.SetEnvironmentVariable("MONITOR_SETTINGS", null);
                File.Delete(settings);
            }
        }
    }
}
