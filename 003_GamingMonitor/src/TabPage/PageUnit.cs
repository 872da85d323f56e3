/*
 * Builds the list of profile tabs for the UI: a selected standard tab first, then one unselected
 * tab for each saved custom profile. A static counter supplies each tab's Tag as a running index
 * and is reset to zero whenever the standard tab is built. Profile templates come from PageFactory
 * for the model reported by DeviceCoordinator.
 */
using GamingMonitor.MutilLanguage;
using GamingMonitor.TabPage.Profile;
using System.Collections.ObjectModel;

namespace GamingMonitor.TabPage
{
    public class PageUnit
    {
        private static PageUnit instance;

        private ProfileEditor editor = ProfileEditor.GetInstance();
        private DeviceCoordinator devCoordinator = DeviceCoordinator.GetInstance();

        /// <summary>
        /// Shared across calls and with CreateTabInfo; after LoadTabList with two custom profiles
        /// it holds 3, and the tags are "0", "1" and "2".
        /// </summary>
        private static int count;

        public static PageUnit GetInstance()
        {
            if (instance == null)
            {
                instance = new PageUnit();
            }
            return instance;
        }

        private void Init()
        {

        }

        private TabInfo GetDefaultInfo()
        {
            count = 0;
            // Set before loading so the editor loads the standard profile for the current model.
            editor.CurrentModel = devCoordinator.GetCurrentModel();

            ProfileInfo info = editor.LoadStandardProfile();
            TabInfo tabInfo;
            if (info != null)
            {
                tabInfo = new TabInfo(true, PageFactory.PageType.Standard, info, count.ToString());
            }
            else
            {
                // With no saved standard profile, falls back to the model's default User creator
                // template, named with the localized "Standard" text.
                tabInfo = new TabInfo(true, PageFactory.PageType.Standard,
                    GetProfileInfo(PageFactory.CreatorModeType.User, LanguageProvider.FindString(LanguageProvider.ResourceType.Standard)),
                    count.ToString());
            }
            count++;
            return tabInfo;
        }

        public ObservableCollection<TabInfo> LoadTabList()
        {
            ObservableCollection<TabInfo> list = new ObservableCollection<TabInfo>();
            list.Add(GetDefaultInfo());
            
            ProfileInfo[] infoArray = editor.LoadProfiles();
            
            foreach (var info in infoArray)
            {
                list.Add(new TabInfo(false, PageFactory.PageType.Custom, info, count.ToString()));
                count++;
            }
            return list;
        }

        public static TabInfo CreateTabInfo(PageFactory.PageType pageType, ProfileInfo info, int index)
        {
            // The tag comes from the caller's index rather than from count, but count still
            // advances.
            TabInfo tabInfo = new TabInfo(true, pageType, info, index.ToString());
            count++;
            return tabInfo;
        }

        public ProfileInfo GetProfileInfo(PageFactory.ModeType type, string name)
        {
            return PageFactory.GetModeTemplate(type, name, (MonitorControlLibrary.MonitorDevice.SupportModels)devCoordinator.GetCurrentModel());
        }

        public ProfileInfo GetProfileInfo(PageFactory.CreatorModeType type, string name)
        {
            return PageFactory.GetDefaultModeTemplate(type, name, (MonitorControlLibrary.MonitorDevice.SupportModels)devCoordinator.GetCurrentModel());
        }
    }
}
