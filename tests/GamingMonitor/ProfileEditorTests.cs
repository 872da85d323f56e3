using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using GamingMonitor;
using GamingMonitor.TabPage;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using Xunit;
using static MonitorControlLibrary.MonitorDevice;

namespace Tests.GamingMonitor
{
    // The profile jobs as the window runs them: the tabs go to ProfileManager.SetProfiles, the
    // editor saves them (on the save timer or on exit) and a new start loads them from the files
    // under AppSetting.SettingFolder.
    public class ProfileEditorTests : IDisposable
    {
        readonly string folder = Path.Combine(AppSetting.SettingFolder, "Profile");

        // The profile folder is machine-wide, so test runs on one machine take turns.
        readonly FileStream turn;

        public ProfileEditorTests()
        {
            turn = MachineTurn.Take("profile-tests");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            ProfileEditor.GetInstance().CurrentModel = (int)SupportModels.PS341WU;
            ProfileEditor.GetInstance().LoadProfiles();
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            turn.Dispose();
        }

        [Fact]
        public void SavedProfilesComeBackAfterANewLoad()
        {
            TabInfo standard = new TabInfo(true, PageFactory.PageType.Standard, new ProfileInfo(PageFactory.CreatorModeType.User, SupportModels.PS341WU) { FileName = "Standard" }, "0");
            Tabs.SaveTabs(standard, Tabs.Custom("Game", PageFactory.CreatorModeType.sRGB, 70, @"C:\Games\a.exe", @"C:\Games\b.exe"), Tabs.Custom("Photo", PageFactory.CreatorModeType.AdobeRGB, 30));

            ProfileInfo[] loaded = ProfileEditor.GetInstance().LoadProfiles();

            Assert.Equal(new[] { "Game", "Photo" }, loaded.Select(x => x.FileName));
            Assert.Equal(PageFactory.CreatorModeType.sRGB, loaded[0].CreatorModeType);
            Assert.Equal(new[] { 70, 30 }, loaded.Select(x => x.Image.Brightness.CmdValue));
            Assert.False(loaded[0].PIPPBP.PIPEnabled);
            Assert.Equal(new[] { "AddBtn", @"C:\Games\a.exe", @"C:\Games\b.exe" }, loaded[0].LinkAppList.Select(x => x.Path));
            Assert.Equal(new string[] { null, "Game", "Game" }, loaded[0].LinkAppList.Select(x => x.FileName));
            Assert.Equal(new[] { "AddBtn" }, loaded[1].LinkAppList.Select(x => x.Path));
            // The standard tab is no custom profile; it is kept in its own file.
            Assert.Equal("Standard", ProfileEditor.GetInstance().LoadStandardProfile().FileName);
        }

        [Fact]
        public void DeletedProfileStaysDeleted()
        {
            TabInfo game = Tabs.Custom("Game", PageFactory.CreatorModeType.sRGB, 70);
            Tabs.SaveTabs(game, Tabs.Custom("Photo", PageFactory.CreatorModeType.AdobeRGB, 30));
            Tabs.SaveTabs(game);

            Assert.Equal(new[] { "Game" }, ProfileEditor.GetInstance().LoadProfiles().Select(x => x.FileName));
        }

        [Fact]
        public void WithNoSavedFilesNoProfileIsLoaded()
        {
            // No standard profile sends PageUnit to the model's default template.
            Assert.Null(ProfileEditor.GetInstance().LoadStandardProfile());
            Assert.Empty(ProfileEditor.GetInstance().LoadProfiles());
        }

        [Fact]
        public void ActionListsComeBackFromTheirFiles()
        {
            ProfileManager.GetInstance().SetActionListFiles(new List<int> { 2, 0, 1 });
            ProfileManager.GetInstance().SetActionFiles(new ObservableCollection<SecondScreenLibrary.SplitWindowAction.ActionInfo>
            {
                new SecondScreenLibrary.SplitWindowAction.ActionInfo(),
                new SecondScreenLibrary.SplitWindowAction.ActionInfo()
            });

            Assert.Equal(new List<int> { 2, 0, 1 }, ProfileManager.GetInstance().LoadActionList());
            Assert.Equal(2, ProfileManager.GetInstance().LoadActionFile().Count);
        }

        // The profile classes stay out of the test class's own members: a test assembly that lists
        // them loads the WPF program before the lighting table is built (see TestSetup).
        static class Tabs
        {
            internal static TabInfo Custom(string name, PageFactory.CreatorModeType type, int brightness, params string[] apps)
            {
                ProfileInfo info = new ProfileInfo(type, SupportModels.PS341WU) { FileName = name };
                info.Image.Brightness.CmdValue = brightness;
                info.PIPPBP.PIPEnabled = false;
                foreach (string app in apps)
                    info.LinkAppList.Add(new LinkAppInfo(app) { FileName = name, Index = info.LinkAppList.Count + 1 });
                return new TabInfo(false, PageFactory.PageType.Custom, info, "0");
            }

            internal static void SaveTabs(params TabInfo[] tabs)
            {
                ProfileManager.GetInstance().SetProfiles(new ObservableCollection<TabInfo>(tabs));
                ProfileEditor.GetInstance().Save();
            }
        }
    }
}
