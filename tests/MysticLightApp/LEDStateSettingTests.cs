/*
 * These tests check how `LEDStateSetting` reads and writes values under one key of the current
 * user's registry. The constructor and `Dispose` delete the whole key tree, so each test starts
 * with no values and falls back on the defaults. `ControllerFinds` writes `DeviceCommandVer` as
 * the lighting controller would. `SyncLEDNumberListData` then rebuilds `LEDNumList` from that
 * version's LED count and from any colours saved for that version.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using MonitorMysticLight;
using MysticLightLibrary;
using Xunit;

namespace Tests.MysticLightApp
{
    // The lighting window's state in the registry (Mono keeps it in a file store), as the window,
    // the lighting controller and the OSD program share it.
    public class LEDStateSettingTests : IDisposable
    {
        const string Path = @"Software\PELRAVEL\CreatorMysticLight";

        // Each test starts from a clean key and leaves none.
        public LEDStateSettingTests() { Registry.CurrentUser.DeleteSubKeyTree(Path, false); }

        /// <summary>
        /// The `false` argument makes a missing key no error, which covers a test that never wrote
        /// to it.
        /// </summary>
        public void Dispose() { Registry.CurrentUser.DeleteSubKeyTree(Path, false); }

        /// <summary>
        /// Only the device version is written; the other values stay missing, so they keep their
        /// defaults.
        /// </summary>
        static void ControllerFinds(string ver)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(Path))
                key.SetValue("DeviceCommandVer", ver);
        }

        [Fact]
        public void ModeIsStoredWhereTheOSDProgramReadsIt()
        {
            // With an empty key the mode is `Static`; `Rainblow` is stored as 5 under `LEDMode`.
            Assert.Equal((int)LEDMsg.CmdMode.Static, LEDStateSetting.GetMode());
            LEDStateSetting.SetMode((int)LEDMsg.CmdMode.Rainblow);
            using (var key = Registry.CurrentUser.OpenSubKey(Path))
                Assert.Equal(5, Convert.ToInt32(key.GetValue("LEDMode")));
            Assert.Equal((int)LEDMsg.CmdMode.Rainblow, LEDStateSetting.GetMode());
        }

        [Fact]
        public void BeforeTheControllerWritesThereIsNoDevice()
        {
            // With nothing written, the version reads as "Default", the count and index as 0,
            // select-all as true and the LED number as 1; syncing for that version leaves the list
            // empty.
            Assert.Equal("Default", LEDStateSetting.GetDeviceCommandVer());
            Assert.Equal(0, Convert.ToInt32(LEDStateSetting.GetDeviceCount()));
            Assert.Equal(0, Convert.ToInt32(LEDStateSetting.GetCurrentDeviceIndex()));
            Assert.True(LEDStateSetting.GetColorSelectAll());
            Assert.Equal(1, LEDStateSetting.GetLedNum());
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Empty(LEDStateSetting.LEDNumList);
        }

        [Fact]
        public void ColourListHasOneDefaultEntryPerLEDOfTheDevice()
        {
            // V2 gives seven keys, "1" to "7", each set to the default red "#FFFF0000".
            ControllerFinds("V2");
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, LEDStateSetting.LEDNumList.Keys.ToArray());
            Assert.All(LEDStateSetting.LEDNumList.Values, c => Assert.Equal("#FFFF0000", c));
        }

        [Fact]
        public void SavedColoursComeBackForTheirDeviceVersionOnly()
        {
            // The colour saved for V1 comes back on the next sync and overwrites the unsaved
            // change; V1 has nine LEDs, and V3, which has no saved colours, gets red again.
            ControllerFinds("V1");
            LEDStateSetting.SyncLEDNumberListData();
            LEDStateSetting.LEDNumList["3"] = "#FF00FF00";
            LEDStateSetting.SaveLEDNumList("V1");
            LEDStateSetting.LEDNumList["3"] = "#FF0000FF";
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Equal("#FF00FF00", LEDStateSetting.LEDNumList["3"]);
            Assert.Equal(9, LEDStateSetting.LEDNumList.Count);

            ControllerFinds("V3");
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Equal("#FFFF0000", LEDStateSetting.LEDNumList["3"]);
        }

        [Fact]
        public void RestoreDefaultColourDropsTheSavedColours()
        {
            ControllerFinds("V1");
            LEDStateSetting.SyncLEDNumberListData();
            LEDStateSetting.LEDNumList["1"] = "#FF00FF00";
            LEDStateSetting.SaveLEDNumList("V1");
            // Restoring resets the list in memory, and the following sync shows the saved V1
            // colour is gone as well.
            LEDStateSetting.RestoreDefaultColor();
            Assert.Equal("#FFFF0000", LEDStateSetting.LEDNumList["1"]);
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Equal("#FFFF0000", LEDStateSetting.LEDNumList["1"]);
        }
    }
}
