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
    public class LEDStateSettingTests
    {
        const string Path = @"Software\PELRAVEL\CreatorMysticLight";

        // The LED counts come from the library's table of command builders, built from the
        // assemblies loaded at its first use; under Mono the WPF assemblies that tests load can't
        // list their types. So each test runs in a fresh domain that builds the table before the
        // window's assembly is loaded, from a clean key. A failure comes back as its text.
        static void InOwnDomain(CrossAppDomainDelegate test)
        {
            AppDomain domain = AppDomain.CreateDomain("CreatorMysticLight", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("test", test);
                domain.DoCallBack(RunTest);
            }
            finally { AppDomain.Unload(domain); }
        }

        static void RunTest()
        {
            MysticLightLibrary.Command.NuvotonCmdUtil.GetNuvCommand(0);
            Registry.CurrentUser.DeleteSubKeyTree(Path, false);
            try { ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("test"))(); }
            catch (Exception e) { throw new Exception(e.ToString()); }
            finally { Registry.CurrentUser.DeleteSubKeyTree(Path, false); }
        }

        static void ControllerFinds(string ver)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(Path))
                key.SetValue("DeviceCommandVer", ver);
        }

        [Fact]
        public void ModeIsStoredWhereTheOSDProgramReadsIt() => InOwnDomain(() =>
        {
            Assert.Equal((int)LEDMsg.CmdMode.Static, LEDStateSetting.GetMode());
            LEDStateSetting.SetMode((int)LEDMsg.CmdMode.Rainblow);
            using (var key = Registry.CurrentUser.OpenSubKey(Path))
                Assert.Equal(5, Convert.ToInt32(key.GetValue("LEDMode")));
            Assert.Equal((int)LEDMsg.CmdMode.Rainblow, LEDStateSetting.GetMode());
        });

        [Fact]
        public void BeforeTheControllerWritesThereIsNoDevice() => InOwnDomain(() =>
        {
            Assert.Equal("Default", LEDStateSetting.GetDeviceCommandVer());
            Assert.Equal(0, Convert.ToInt32(LEDStateSetting.GetDeviceCount()));
            Assert.Equal(0, Convert.ToInt32(LEDStateSetting.GetCurrentDeviceIndex()));
            Assert.True(LEDStateSetting.GetColorSelectAll());
            Assert.Equal(1, LEDStateSetting.GetLedNum());
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Empty(LEDStateSetting.LEDNumList);
        });

        [Fact]
        public void ColourListHasOneDefaultEntryPerLEDOfTheDevice() => InOwnDomain(() =>
        {
            ControllerFinds("V2");
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, LEDStateSetting.LEDNumList.Keys.ToArray());
            Assert.All(LEDStateSetting.LEDNumList.Values, c => Assert.Equal("#FFFF0000", c));
        });

        [Fact]
        public void SavedColoursComeBackForTheirDeviceVersionOnly() => InOwnDomain(() =>
        {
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
        });

        [Fact]
        public void RestoreDefaultColourDropsTheSavedColours() => InOwnDomain(() =>
        {
            ControllerFinds("V1");
            LEDStateSetting.SyncLEDNumberListData();
            LEDStateSetting.LEDNumList["1"] = "#FF00FF00";
            LEDStateSetting.SaveLEDNumList("V1");
            LEDStateSetting.RestoreDefaultColor();
            Assert.Equal("#FFFF0000", LEDStateSetting.LEDNumList["1"]);
            LEDStateSetting.SyncLEDNumberListData();
            Assert.Equal("#FFFF0000", LEDStateSetting.LEDNumList["1"]);
        });
    }
}
