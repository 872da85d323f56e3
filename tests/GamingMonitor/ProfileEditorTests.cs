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
        readonly ProfileEditor editor = ProfileEditor.GetInstance();
        readonly ProfileManager manager = new ProfileManager();

        // The profile folder is machine-wide, so test runs on one machine take turns.
        readonly FileStream turn;

        public ProfileEditorTests()
        {
            turn = new FileStream(Path.Combine(Path.GetTempPath(), "profile-tests.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            while (true)
                try { turn.Lock(0, 1); break; }
                catch (IOException) { Thread.Sleep(200); }
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            editor.CurrentModel = (int)SupportModels.PS341WU;
            editor.LoadProfiles();
        }

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            turn.Dispose();
        }

        static TabInfo Custom(string name, PageFactory.CreatorModeType type, int brightness, params string[] apps)
        {
            ProfileInfo info = new ProfileInfo(type, SupportModels.PS341WU) { FileName = name };
            info.Image.Brightness.CmdValue = brightness;
            info.PIPPBP.PIPEnabled = false;
            foreach (string app in apps)
                info.LinkAppList.Add(new LinkAppInfo(app) { FileName = name, Index = info.LinkAppList.Count + 1 });
            return new TabInfo(false, PageFactory.PageType.Custom, info, "0");
        }

        void SaveTabs(params TabInfo[] tabs)
        {
            manager.SetProfiles(new ObservableCollection<TabInfo>(tabs));
            editor.Save();
        }

        [Fact]
        public void SavedProfilesComeBackAfterANewLoad()
        {
            TabInfo standard = new TabInfo(true, PageFactory.PageType.Standard, new ProfileInfo(PageFactory.CreatorModeType.User, SupportModels.PS341WU) { FileName = "Standard" }, "0");
            SaveTabs(standard, Custom("Game", PageFactory.CreatorModeType.sRGB, 70, @"C:\Games\a.exe", @"C:\Games\b.exe"), Custom("Photo", PageFactory.CreatorModeType.AdobeRGB, 30));

            ProfileInfo[] loaded = editor.LoadProfiles();

            Assert.Equal(new[] { "Game", "Photo" }, loaded.Select(x => x.FileName));
            Assert.Equal(PageFactory.CreatorModeType.sRGB, loaded[0].CreatorModeType);
            Assert.Equal(new[] { 70, 30 }, loaded.Select(x => x.Image.Brightness.CmdValue));
            Assert.False(loaded[0].PIPPBP.PIPEnabled);
            Assert.Equal(new[] { "AddBtn", @"C:\Games\a.exe", @"C:\Games\b.exe" }, loaded[0].LinkAppList.Select(x => x.Path));
            Assert.Equal(new string[] { null, "Game", "Game" }, loaded[0].LinkAppList.Select(x => x.FileName));
            Assert.Equal(new[] { "AddBtn" }, loaded[1].LinkAppList.Select(x => x.Path));
            // The standard tab is no custom profile, and none is kept for it.
            Assert.Null(editor.LoadStandardProfile());
        }

        [Fact]
        public void DeletedProfileStaysDeleted()
        {
            TabInfo game = Custom("Game", PageFactory.CreatorModeType.sRGB, 70);
            SaveTabs(game, Custom("Photo", PageFactory.CreatorModeType.AdobeRGB, 30));
            SaveTabs(game);

            Assert.Equal(new[] { "Game" }, editor.LoadProfiles().Select(x => x.FileName));
        }

        [Fact]
        public void WithNoSavedFilesNoProfileIsLoaded()
        {
            // No standard profile sends PageUnit to the model's default template.
            Assert.Null(editor.LoadStandardProfile());
            Assert.Empty(editor.LoadProfiles());
        }

        [Fact]
        public void ActionListsComeBackFromTheirFiles()
        {
            manager.SetActionListFiles(new List<int> { 2, 0, 1 });
            manager.SetActionFiles(new ObservableCollection<SecondScreenLibrary.SplitWindowAction.ActionInfo>
            {
                new SecondScreenLibrary.SplitWindowAction.ActionInfo(),
                new SecondScreenLibrary.SplitWindowAction.ActionInfo()
            });

            Assert.Equal(new List<int> { 2, 0, 1 }, manager.LoadActionList());
            Assert.Equal(2, manager.LoadActionFile().Count);
        }
    }
}
