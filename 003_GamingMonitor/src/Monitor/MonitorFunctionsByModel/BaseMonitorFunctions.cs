/*
 * Defines what each monitor-model implementation must supply. A subclass names the SupportModels
 * it covers and provides command item sets, setting lists, OSD and icon layout data, and profile
 * factories. The registry in MonitorFunctionsUtil creates subclass instances through a
 * parameterless constructor, then calls SetMonitorModel, so Model reports the model each instance
 * was registered for. Subclasses share the resolution and overlay size constants declared here.
 * The only concrete profile logic maps a creator mode type to its list index.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.FunctionKey.Model;
using GamingMonitor.Monitor.IconOnScreen;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands;
using GamingMonitor.SettingPage;
using GamingMonitor.SettingPage.Control;
using static GamingMonitor.TabPage.PageFactory;
using GamingMonitor.TabPage.Profile;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using static MonitorControlLibrary.MonitorDevice.MonitorManager;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel
{
    /// <summary>
    /// Subclasses need a public parameterless constructor because the registry builds them with
    /// Activator.CreateInstance. Registration also creates several throwaway instances of each
    /// subclass before it keeps one per model.
    /// </summary>
    public abstract class BaseMonitorFunctions
    {
        /// <summary>
        /// With default numbering, Off is 0, PIP is 1, and PBPx2 through PBPx4 are 2 to 4, matching
        /// the number in each name.
        /// </summary>
        public enum PIPPBPStatus
        {
            Off,
            PIP,
            PBPx2,
            PBPx3,
            PBPx4,
        }

        public static string ProfileVersion = "0.0.0.1";

        protected const int PS_5K_Width = 5120;
        protected const int PS_5K_Height = 2160;
        protected const int PS_4K_Width = 3840;
        protected const int PS_4K_Height = 2160;
        protected const int WQHDWidth = 3440;
        protected const int WQHDHeight = 1440;
        protected const int QHDWidth = 2560;
        protected const int QHDHeight = 1440;
        protected const int FHDWidth = 1920;
        protected const int FHDHeight = 1080;

        protected const int AlarmClockWidth = 264;
        protected const int AlarmClockHeight = 126;

        protected const int RefreshRateWidth = 96;
        protected const int RefreshRateHeight = 72;

        protected const int ScreenAssistanceWidth = 96;
        protected const int ScreenAssistanceHeight = 108;

        /// <summary>
        /// PIP sizes are fixed fractions of the 5120x2160 panel: 35% for small (1792x756), 40% for
        /// medium (2048x864) and 45% for large (2304x972). Each step adds 256x108 and keeps the
        /// 64:27 aspect. PIPWidth and PIPHeight equal the small size.
        /// </summary>
        protected const int PIPSmallWidth = 1792;
        protected const int PIPSmallHeight = 756;
        protected const int PIPMediumWidth = 2048;
        protected const int PIPMediumHeight = 864;
        protected const int PIPLargeWidth = 2304;
        protected const int PIPLargeHeight = 972;
        protected const int PIPWidth = 1792;
        protected const int PIPHeight = 756;
        protected const int posLevel = 36;

        /// <summary>
        /// Returns what SetMonitorModel last stored, which is None until a model is assigned.
        /// </summary>
        public virtual SupportModels Model
        {
            get
            {
                return _model;
            }
        }


        public void SetMonitorModel(SupportModels model)
        {
            _model = model;
        }
        public abstract List<SupportModels> SupportModels { get; }

        /// <summary>
        /// The field is public and writable, so the value Model reports can also change without
        /// SetMonitorModel.
        /// </summary>
        public SupportModels _model = MonitorControlLibrary.MonitorDevice.SupportModels.None;

        /// <summary>
        /// The registry's display check searches this list for an entry containing each
        /// SupportModels name as a substring. Subclasses inherit these three entries unless they
        /// reassign the list.
        /// </summary>
        public List<string> DisplaySupportList = new List<string>() { "PELRAVEL PS341WU", "PELRAVEL PS321QR", "PELRAVEL PS321URV" };

        public abstract BaseItem GamingItemCommands { get; }
        public abstract BaseItem ProfessionalItemCommands { get; }
        public abstract BaseItem ImageItemCommands { get; }
        public abstract BaseItem PIPPBPItemCommands { get; }
        public abstract BaseItem GlobalSettingComands { get; }
        public abstract ProfileCommands ProfileCommander { get; }
        public abstract List<CreatorModeType> StandardModeTypesList { get; }
        public abstract List<BaseSetting> InputSourceList { get; }
        public abstract MicroKeyData MicroKeyData { get; }
        public abstract bool IsSupportMicroKey { get; }
        public abstract BaseFunction MicroKeyFunction { get; }
        public abstract List<string> Common_MicroKey_InputSourceList { get; }

        public abstract IBehavior OSDBehaviorInstance { get; }
        public abstract SupportPosInfo IconPositionInfo { get; }
        public abstract List<PositionInfo> PositionInfoList { get; }

        public abstract int ScreenAssistanceMiddlePosX { get; }
        public abstract int ScreenAssistanceMiddlePosY { get; }

        public abstract ImageBrush StandardPageBackground { get; }

        public abstract List<CommandType> SettingPageSupportCommandList { get; }
        public abstract List<CommandType> SyncMonitorStatusList { get; }

        public abstract List<string> NaviKeyItemSupportList { get; }

        public abstract List<BaseHotkeySetting> HotKeyFunctionList { get; }

        public abstract List<string> ScreenSizeList { get; }

        public abstract List<string> ZoomInValueList { get; }

        public abstract Dictionary<CreatorModeType, string> ModifyStandardModeNameDictionary { get; }

        public abstract List<CommandType> PIPPBPCheckCommandList { get; }

        public abstract List<CommandType> CheckMonitorStatusCommandList { get; }

        public abstract bool IsSupportMysticLight { get; }

        public abstract bool IsSupportFirmWareUpdate { get; }

        public abstract void StandardProfileToValueDirector(ProfileInfo profile);
        public abstract UserControl CreatePageInstance(PageType pageType);

        /// <summary>
        /// Does nothing unless the profile's creator mode is in StandardModeTypesList. Otherwise it
        /// writes the mode's index into both CurMode and Perfessional.Mode; for example, a list [A,
        /// B, C] with mode C sets both to 2.
        /// </summary>
        public void SwitchProfessionalModeValue(ProfileInfo profile)
        {
            if (StandardModeTypesList.Exists(x => x == profile.CreatorModeType))
            {                
                profile.CurMode.CmdValue = StandardModeTypesList.IndexOf(profile.CreatorModeType);
                profile.Perfessional.Mode.CmdValue = StandardModeTypesList.IndexOf(profile.CreatorModeType);
            }
        }

        public abstract ProfileInfo CreateDefaultModeTemplate(CreatorModeType type, string name);

        public abstract CommandType CommandTypeConverter(CommandType commandType);

        public abstract ProfileInfo SwitchProfileInfo(ProfileInfo SourceProfile);

        public abstract ProfileInfo CreateProfileInfo();

        public abstract ProfileInfo CreateProfileInfo(CreatorModeType type);

        public abstract void SyncPIPMaxLocationValue(PositionInfo positionInfo, int pipsize);
    }
}
