/*
 * Supplies the PS321QR-specific configuration that shared monitor code reads through the
 * BaseMonitorFunctions overrides. It covers which VCP and pro commands each settings area reads,
 * the lists shown to the user (input source, hotkeys, navigation keys, zoom) and icon positions,
 * overlay sizes and feature flags. All of these are instance fields filled by initializers at
 * construction, so localized strings and the page background brush are looked up once at that
 * moment. CreateProfileInfo makes an empty PS321QR_ProfileInfo, CreateDefaultModeTemplate fills
 * one with per-mode defaults, and SwitchProfileInfo copies another profile into a fresh one by
 * reflection. Other methods map shared command types to this model's commands, pick the page
 * control and set PIP position limits.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.FunctionKey.Model;
using GamingMonitor.Monitor.IconOnScreen;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321QR;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.MicroKey;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321QR;
using GamingMonitor.MutilLanguage;
using GamingMonitor.SettingPage;
using GamingMonitor.SettingPage.Control;
using GamingMonitor.TabPage.Control.Custom;
using GamingMonitor.TabPage.Control.Standard;
using static GamingMonitor.TabPage.PageFactory;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using MonitorInformation = MonitorControlLibrary.MonitorInformation;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.Model
{
    /// <summary>
    /// Each override except SupportModels returns a backing field created once per instance.
    /// Callers therefore get the same list or object on every call, and changes made through it
    /// last for the lifetime of this instance.
    /// </summary>
    public class PS321QR : BaseMonitorFunctions
    {
        /// <summary>
        /// ShowScreenInformation Size
        /// </summary>
        protected const int AlarmClockWidth = 204;
        protected const int AlarmClockHeight = 72;

        /// <summary>
        /// Refresh-rate overlay size, in the same units as the alarm clock size above. Both
        /// overlays are 72 high and differ only in width, 204 against 132.
        /// </summary>
        protected const int RefreshRateWidth = 132;
        protected const int RefreshRateHeight = 72;

        /// <summary>
        /// ScreenAssistance Size
        /// </summary>
        protected const int ScreenAssistanceWidth = 2353;
        /// <summary>
        /// Screen assistance overlay size, 2353 by 1364. Like the other size constants it is
        /// protected, so classes derived from this model can read it.
        /// </summary>
        protected const int ScreenAssistanceHeight = 1364;

        /// <summary>
        /// PIP/PBP Size
        /// </summary>
        protected const int PIPSmallWidth = 640;
        protected const int PIPSmallHeight = 360;
        /// <summary>
        /// The small (640x360) and large (1280x720) sizes are both exactly 16:9. The medium size is
        /// close to that ratio but not equal, since 870/504 is about 1.73 rather than 1.78.
        /// </summary>
        protected const int PIPMediumWidth = 870;
        protected const int PIPMediumHeight = 504;
        protected const int PIPLargeWidth = 1280;
        protected const int PIPLargeHeight = 720;

        /// <summary>
        /// PIPWidth and PIPHeight alias the small size, so they evaluate to 640 and 360. Changing
        /// the small constants changes these too.
        /// </summary>
        protected const int PIPWidth = PIPSmallWidth;
        protected const int PIPHeight = PIPSmallHeight;
        /// <summary>
        /// Builds a new one-element list on every get, unlike the other list properties. Mutating
        /// the returned list does not change what the next call returns.
        /// </summary>
        public override List<MonitorDevice.SupportModels> SupportModels
        {
            get
            {
                return new List<MonitorDevice.SupportModels>() { MonitorDevice.SupportModels.PS321QR };
            }
        }
        public override BaseItem GamingItemCommands { get { return _gamingitem; } }
        /// <summary>
        /// Commands for the gaming area. GetCommandsList holds 8 of the 15 commands in
        /// AllGetCommandsList. Firmware version, color mode name, horizontal and vertical position
        /// and the three RGB gains appear only in the full list.
        /// </summary>
        private BaseItem _gamingitem = new BaseItem()
        {
            AllGetCommandsList = new List<CommandType>() {CommandType.VCP_GETFirmWareVersion,
                                                          CommandType.VCP_GETColorMode,
                                                          CommandType.VCP_GETColorModeName,
                                                          CommandType.VCP_ModeSetting_Bright,
                                                          CommandType.VCP_ModeSetting_Contrast,
                                                          CommandType.VCP_ModeSetting_Horz_Frequency,
                                                          CommandType.VCP_ModeSetting_Vert_Frequency,
                                                          CommandType.VCP_ModeSetting_Horz_Position,
                                                          CommandType.VCP_ModeSetting_Vert_Position,
                                                          CommandType.VCP_ModeSetting_Gain_Red,
                                                          CommandType.VCP_ModeSetting_Gain_Green,
                                                          CommandType.VCP_ModeSetting_Gain_Blue,
                                                          CommandType.VCP_ModeSetting_Width,
                                                          CommandType.VCP_GETFreeSyncStatus,
                                                          CommandType.VCP_GETAlarmClockCountDown},
            GetCommandsList = new List<CommandType>() {CommandType.VCP_GETColorMode,
                                                         CommandType.VCP_ModeSetting_Bright,
                                                         CommandType.VCP_ModeSetting_Contrast,
                                                         CommandType.VCP_ModeSetting_Horz_Frequency,
                                                         CommandType.VCP_ModeSetting_Vert_Frequency,
                                                         CommandType.VCP_ModeSetting_Width,
                                                         CommandType.VCP_GETFreeSyncStatus,
                                                         CommandType.VCP_GETAlarmClockCountDown}
        };
        public override BaseItem ProfessionalItemCommands { get { return _professionalitemcommands; } }
        /// <summary>
        /// Professional-area commands. Both lists hold the same three entries: the pro mode read
        /// plus the pro input brightness and contrast reads.
        /// </summary>
        private BaseItem _professionalitemcommands = new BaseItem()
        {
            AllGetCommandsList = new List<CommandType>() {CommandType.VCP_GETProMode,
                                                          CommandType.Pro_GETInputBrightness,
                                                          CommandType.Pro_GETInputContrast},
            GetCommandsList = new List<CommandType>() {CommandType.VCP_GETProMode,
                                                         CommandType.Pro_GETInputBrightness,
                                                         CommandType.Pro_GETInputContrast},
        };
        public override BaseItem ImageItemCommands { get { return _imageitemcommands; } }
        /// <summary>
        /// Image-area commands. The two lists carry the same 16 commands in the same order, so for
        /// this area the full set and the read set do not differ.
        /// </summary>
        private BaseItem _imageitemcommands = new BaseItem()
        {
            AllGetCommandsList = new List<CommandType>() {CommandType.VCP_GETBrightness,
                                                          CommandType.VCP_GETExpert,
                                                          CommandType.VCP_GETRespondTime,
                                                          CommandType.VCP_GETRefreshRateDivider,
                                                          CommandType.VCP_GETServiceStatistics,
                                                          CommandType.VCP_GETGreenHilight,
                                                          CommandType.VCP_GETContrast,
                                                          CommandType.VCP_GETVolume,
                                                          CommandType.VCP_GETBrightness_Level,
                                                          CommandType.VCP_GETSharpness,
                                                          CommandType.VCP_GETColorTemperature,
                                                          CommandType.VCP_GETSaturationRGB,
                                                          CommandType.VCP_GETSaturationCMY,
                                                          CommandType.VCP_GETMuteStatus,
                                                          CommandType.VCP_GETHue,
                                                          CommandType.VCP_GETGamma},
            GetCommandsList = new List<CommandType>() {CommandType.VCP_GETBrightness,
                                                         CommandType.VCP_GETExpert,
                                                         CommandType.VCP_GETRespondTime,
                                                         CommandType.VCP_GETRefreshRateDivider,
                                                         CommandType.VCP_GETServiceStatistics,
                                                         CommandType.VCP_GETGreenHilight,
                                                         CommandType.VCP_GETContrast,
                                                         CommandType.VCP_GETVolume,
                                                         CommandType.VCP_GETBrightness_Level,
                                                         CommandType.VCP_GETSharpness,
                                                         CommandType.VCP_GETColorTemperature,
                                                         CommandType.VCP_GETSaturationRGB,
                                                         CommandType.VCP_GETSaturationCMY,
                                                         CommandType.VCP_GETMuteStatus,
                                                         CommandType.VCP_GETHue,
                                                         CommandType.VCP_GETGamma},
        };
        public override BaseItem PIPPBPItemCommands { get { return _pippbpitemcommands; } }
        /// <summary>
        /// The PIP/PBP area sets only GetCommandsList, with mode, source and size.
        /// AllGetCommandsList keeps whatever default the BaseItem initializer leaves it with.
        /// </summary>
        private BaseItem _pippbpitemcommands = new BaseItem() { GetCommandsList = new List<CommandType>() { CommandType.VCP_GETPIPPBPMode, CommandType.VCP_GETPIPPBPSource, CommandType.VCP_GETPIPPBPSize } };
        public override BaseItem GlobalSettingComands { get { return _globalsettingcomands; } }
        /// <summary>
        /// Global-setting reads, 14 commands in all. They cover language, input source and its
        /// status, OSD display time and transparency, the four navigation-key directions, power
        /// saving, mute and volume key options, on/off time and auto power-off. Only
        /// GetCommandsList is set.
        /// </summary>
        private BaseItem _globalsettingcomands = new BaseItem() { GetCommandsList = new List<CommandType>() { CommandType.VCP_GETLanguage, CommandType.VCP_GETInputSource, CommandType.VCP_GETInputSourceStatus,
                                                                                                              CommandType.VCP_GETDisplayTime, CommandType.VCP_GETOSDTransparency, CommandType.VCP_GETNaviKeyUp,
                                                                                                              CommandType.VCP_GETNaviKeyDown, CommandType.VCP_GETNaviKeyLeft, CommandType.VCP_GETNaviKeyRight,
                                                                                                              CommandType.VCP_GETPowerSavingMode, CommandType.VCP_GETMuteKeyAdjustMonitor, CommandType.VCP_GETOnOffTime,
                                                                                                              CommandType.VCP_GETAutoPowerOffSetting, CommandType.VCP_GETVolumeKeyAdjustMonitor} };
        public override ProfileCommands ProfileCommander { get { return _profilecommander; } }
        /// <summary>
        /// GetCommandsList repeats AllCommandsList minus VCP_GETInputSource. Input source is
        /// therefore in the full set of five but not in the four-command read list.
        /// </summary>
        private ProfileCommands _profilecommander = new ProfileCommands() { AllCommandsList = new List<CommandType>() { CommandType.VCP_GETProfileStorage, CommandType.VCP_GETAlarmClockCountDown,
                                                                                                                        CommandType.VCP_GETCurrentMode, CommandType.VCP_GETProfileBrightness, CommandType.VCP_GETInputSource},
                                                                            GetCommandsList = new List<CommandType>() { CommandType.VCP_GETProfileStorage, CommandType.VCP_GETAlarmClockCountDown,
                                                                                                                        CommandType.VCP_GETCurrentMode, CommandType.VCP_GETProfileBrightness} };
        public override List<CreatorModeType> StandardModeTypesList { get { return _standardmodetypeslist; } }
        /// <summary>
        /// Nine standard creator modes. HDR and Calibration1 to Calibration3 are absent here, even
        /// though CreateDefaultModeTemplate has cases for them.
        /// </summary>
        private List<CreatorModeType> _standardmodetypeslist = new List<CreatorModeType>() { CreatorModeType.User, CreatorModeType.AdobeRGB, CreatorModeType.DCIP3, CreatorModeType.sRGB,
                                                                                             CreatorModeType.Cinema, CreatorModeType.Reader, CreatorModeType.BlackWhite, CreatorModeType.DICOM, CreatorModeType.EyeCare};
        public override List<BaseSetting> InputSourceList { get { return _inputsourceList; } }
        /// <summary>
        /// Input sources with tags "0" to "3" in list order. The first three names come from
        /// LanguageProvider, while "Type-C" is a fixed literal that is the same in every language.
        /// </summary>
        private List<BaseSetting> _inputsourceList = new List<BaseSetting>() { new BaseSetting() { Tag = "0", Content = LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI1) },
                                                                                new BaseSetting() { Tag = "1", Content = LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI2) },
                                                                                new BaseSetting() { Tag = "2", Content = LanguageProvider.FindString(LanguageProvider.ResourceType.DisplayPort) },
                                                                                new BaseSetting() { Tag = "3", Content = "Type-C" } };
        public override MicroKeyData MicroKeyData { get { return _microKeyData; } }
        /// <summary>
        /// The micro key acts with FuncActive.Foreground; IsSupportMicroKey below is true, so this
        /// data is in use for this model.
        /// </summary>
        private MicroKeyData _microKeyData = new MicroKeyData() { KeyAct = MicroKeyUnit.FuncActive.Foreground };
        public override bool IsSupportMicroKey { get { return _issupportmicrokey; } }
        private bool _issupportmicrokey = true;
        public override BaseFunction MicroKeyFunction { get { return _microkeyfunction; } }
        /// <summary>
        /// A FunctionItems.MicroKey.PS341WU instance, created anew for each PS321QR object rather
        /// than shared between instances.
        /// </summary>
        private BaseFunction _microkeyfunction = new FunctionItems.MicroKey.PS341WU();
        public override List<string> Common_MicroKey_InputSourceList { get { return _common_microkey_inputsourcelist; } }
        /// <summary>
        /// The same four names in the same order as InputSourceList, but as bare strings without
        /// tags. Index 0 to 3 here lines up with tag "0" to "3" there.
        /// </summary>
        private List<string> _common_microkey_inputsourcelist = new List<string>() { LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI1),
                                                                                             LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI2),
                                                                                             LanguageProvider.FindString(LanguageProvider.ResourceType.DisplayPort),
                                                                                             "Type-C"};
        public override IBehavior OSDBehaviorInstance { get { return _osdbehaviorinstance; } }
        /// <summary>
        /// Written with the full namespace because inside this class the simple name PS321QR refers
        /// to this class itself, not to the OSD behavior class of the same name.
        /// </summary>
        private IBehavior _osdbehaviorinstance = new FunctionItems.OSDBehavior.Model.PS321QR.PS321QR();
        public override SupportPosInfo IconPositionInfo { get { return _iconpositioninfo; } }
        /// <summary>
        /// Version 0 position support for four command types. PositionInfoList below gives one
        /// PositionInfo for each of these four, in the same order.
        /// </summary>
        private SupportPosInfo _iconpositioninfo = new SupportPosInfo(_version: 0, _posType: new List<CommandType>() { CommandType.VCP_ModeSetting_Options1, CommandType.VCP_ModeSetting_Options4,
                                                                                                                                        CommandType.VCP_ModeSetting_Options5, CommandType.VCP_CommonSetting_InputSource});
        public override List<PositionInfo> PositionInfoList { get { return _positioninfolist; } }
        /// <summary>
        /// The input-source entry's 67 and 38 are the same two numbers summed for
        /// ScreenAssistanceMiddlePosX below. The Options5 entry at 960 by 1080 is far larger than
        /// the other three.
        /// </summary>
        private List<PositionInfo> _positioninfolist = new List<PositionInfo>() { new PositionInfo(_type: CommandType.VCP_ModeSetting_Options1, _mx: 207, _my: 76),
                                                                                       new PositionInfo(_type: CommandType.VCP_ModeSetting_Options4, _mx: 65, _my: 38),
                                                                                       new PositionInfo(_type: CommandType.VCP_ModeSetting_Options5, _mx: 960, _my: 1080),
                                                                                       new PositionInfo(_type: CommandType.VCP_CommonSetting_InputSource, _mx: 67, _my: 38)};
        public override int ScreenAssistanceMiddlePosX { get { return _screenassistancemiddleposx; } }
        /// <summary>
        /// Evaluates to 105 (67 + 38). The Y value of 38 matches the input-source icon's my value.
        /// </summary>
        private int _screenassistancemiddleposx = 67 + 38;
        public override int ScreenAssistanceMiddlePosY { get { return _screenassistancemiddleposy; } }
        private int _screenassistancemiddleposy = 38;
        public override List<CommandType> SyncMonitorStatusList { get { return _syncmonitorstatusList; } }
        /// <summary>
        /// Nine commands drawn from several areas. Several also appear in those areas' lists above:
        /// VCP_GETProMode in the professional list, VCP_GETGamma in the image list,
        /// VCP_GETPIPPBPMode in the PIP/PBP list and the alarm countdown in the gaming list.
        /// </summary>
        private List<CommandType> _syncmonitorstatusList = new List<CommandType>() { CommandType.VCP_GETProfileStorage, CommandType.VCP_GETProMode, CommandType.VCP_GETCurrentMode,
                                                                                       CommandType.VCP_GETAlarmClockCountDown, CommandType.Pro_GETInputContrast, CommandType.VCP_GETVolume,
                                                                                       CommandType.VCP_GETGamma, CommandType.VCP_GETPIPPBPMode, CommandType.VCP_GETMuteStatus};
        public override ImageBrush StandardPageBackground { get { return _standardpagebackground; } }
        /// <summary>
        /// Resolved in the field initializer, so constructing this class needs
        /// Application.Current.MainWindow to be set. FindResource throws if the MainPanelBg key
        /// cannot be found, and the hard cast throws if that resource is not an ImageBrush.
        /// </summary>
        private ImageBrush _standardpagebackground = ((ImageBrush)(System.Windows.Application.Current.MainWindow.FindResource("MainPanelBg")));
        public override List<CommandType> SettingPageSupportCommandList { get { return _settingpagesupportcommandlist; } }
        /// <summary>
        /// All five commands also appear in the global-setting GetCommandsList above, so the
        /// settings page reads a subset of that area.
        /// </summary>
        private List<CommandType> _settingpagesupportcommandlist = new List<CommandType>() { CommandType.VCP_GETOnOffTime, CommandType.VCP_GETVolumeKeyAdjustMonitor, CommandType.VCP_GETMuteKeyAdjustMonitor,
                                                                                               CommandType.VCP_GETPowerSavingMode, CommandType.VCP_GETAutoPowerOffSetting };
        public override List<string> NaviKeyItemSupportList { get { return _navikeyitemsupportlist; } }
        /// <summary>
        /// Nine navigation-key choices, starting with OFF. Each string is looked up through
        /// LanguageProvider once, when the instance is constructed.
        /// </summary>
        private List<string> _navikeyitemsupportlist = new List<string>() { LanguageProvider.FindString(LanguageProvider.ResourceType.OFF), LanguageProvider.FindString(LanguageProvider.ResourceType.Brightness),
                                                                              LanguageProvider.FindString(LanguageProvider.ResourceType.ProModeSwitch), LanguageProvider.FindString(LanguageProvider.ResourceType.DesignAssistance),
                                                                              LanguageProvider.FindString(LanguageProvider.ResourceType.AlarmClock), LanguageProvider.FindString(LanguageProvider.ResourceType.InputSourceSwitch),
                                                                              LanguageProvider.FindString(LanguageProvider.ResourceType.PIPPBPMode), LanguageProvider.FindString(LanguageProvider.ResourceType.ZoomIn),
                                                                              LanguageProvider.FindString(LanguageProvider.ResourceType.Information) };
        public override List<BaseHotkeySetting> HotKeyFunctionList { get { return _hotkeyfuncionlist; } }
        /// <summary>
        /// Each entry pairs a hotkey id with a localized name and the OSD command tied to it. The
        /// ids are not contiguous: 0, 2, 5, 8, 10, 12 and 14, then 15 to 19 for the five creator
        /// profiles.
        /// </summary>
        private List<BaseHotkeySetting> _hotkeyfuncionlist = new List<BaseHotkeySetting>(){ new BaseHotkeySetting() { HotkeyID = 0, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.AddBrightness), OSDFunction = CommandType.VCP_GETBrightness},
                                                                                                new BaseHotkeySetting() { HotkeyID = 2, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.SubtractBrightness), OSDFunction = CommandType.VCP_GETBrightness},
                                                                                                new BaseHotkeySetting() { HotkeyID = 5, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.InputSource), OSDFunction = CommandType.VCP_GETInputSource},
                                                                                                new BaseHotkeySetting() { HotkeyID = 8, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.EndAlarmClock), OSDFunction = CommandType.VCP_ModeSetting_Vert_Frequency},
                                                                                                new BaseHotkeySetting() { HotkeyID = 10, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.StartAlarmClock), OSDFunction = CommandType.VCP_ModeSetting_Vert_Position},
                                                                                                new BaseHotkeySetting() { HotkeyID = 12, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance), OSDFunction = CommandType.VCP_GETColorMode},
                                                                                                new BaseHotkeySetting() { HotkeyID = 14, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.ProModeSwitch), OSDFunction = CommandType.VCP_GETProMode},
                                                                                                new BaseHotkeySetting() { HotkeyID = 15, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile1), OSDFunction = CommandType.VCP_ModeSetting_Pro_Profile1},
                                                                                                new BaseHotkeySetting() { HotkeyID = 16, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile2), OSDFunction = CommandType.VCP_ModeSetting_Pro_Profile1},
                                                                                                new BaseHotkeySetting() { HotkeyID = 17, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile3), OSDFunction = CommandType.VCP_ModeSetting_Pro_Profile1},
                                                                                                new BaseHotkeySetting() { HotkeyID = 18, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile4), OSDFunction = CommandType.VCP_ModeSetting_Pro_Profile1},
                                                                                                new BaseHotkeySetting() { HotkeyID = 19, FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile5), OSDFunction = CommandType.VCP_ModeSetting_Pro_Profile1} };
        public override List<string> ScreenSizeList { get { return _screensizelist; } }
        /// <summary>
        /// The first choice is the localized Auto and the rest are literal ratio strings. The
        /// trailing comma adds no element, so the list has four entries.
        /// </summary>
        private List<string> _screensizelist = new List<string>() { LanguageProvider.FindString(LanguageProvider.ResourceType.Auto), "4:3", "16:9", "1:1", };

        public override List<string> ZoomInValueList { get { return _zoominvaluelist; } }
        /// <summary>
        /// Six zoom choices: OFF, then center and the four corners, all looked up through
        /// LanguageProvider.
        /// </summary>
        private List<string> _zoominvaluelist = new List<string>() { LanguageProvider.FindString(LanguageProvider.ResourceType.OFF), LanguageProvider.FindString(LanguageProvider.ResourceType.Center), LanguageProvider.FindString(LanguageProvider.ResourceType.LeftTop),
                                                                       LanguageProvider.FindString(LanguageProvider.ResourceType.RightTop), LanguageProvider.FindString(LanguageProvider.ResourceType.LeftBottom), LanguageProvider.FindString(LanguageProvider.ResourceType.RightBottom)};
        public override List<CommandType> PIPPBPCheckCommandList { get { return _pippbpcheckcommandlist; } }
        /// <summary>
        /// Three commands. VCP_GETProfileStorage and VCP_GETProMode also appear in
        /// CheckMonitorStatusCommandList; VCP_GETInputSource does not.
        /// </summary>
        private List<CommandType> _pippbpcheckcommandlist = new List<CommandType>() { CommandType.VCP_GETProfileStorage, CommandType.VCP_GETProMode, CommandType.VCP_GETInputSource };
        public override List<CommandType> CheckMonitorStatusCommandList { get { return _checkmonitorcommandlist; } }
        /// <summary>
        /// Four commands. The model-name read appears in no other list in this class.
        /// </summary>
        private List<CommandType> _checkmonitorcommandlist = new List<CommandType>() { CommandType.VCP_GETProfileStorage, CommandType.VCP_GETProMode, CommandType.VCP_GETCurrentMode, CommandType.VCP_GETModelName };
        public override bool IsSupportMysticLight { get { return _issupportMysticLight; } }
        private bool _issupportMysticLight = true;
        public override System.Collections.Generic.Dictionary<CreatorModeType, string> ModifyStandardModeNameDictionary { get { return _modifystandardmodenamedictionary; } }
        /// <summary>
        /// Display names that replace the standard ones for three creator modes: Cinema shows as
        /// Movie, Reader as Office and EyeCare as AntiBlue. The other six modes of
        /// StandardModeTypesList have no entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<CreatorModeType, string> _modifystandardmodenamedictionary = new System.Collections.Generic.Dictionary<CreatorModeType, string>()
        {
            {CreatorModeType.Cinema, LanguageProvider.FindString(LanguageProvider.ResourceType.Movie)},
            {CreatorModeType.Reader, LanguageProvider.FindString(LanguageProvider.ResourceType.Office)},
            {CreatorModeType.EyeCare, LanguageProvider.FindString(LanguageProvider.ResourceType.AntiBlue)}
        };
        public override bool IsSupportFirmWareUpdate { get { return _issupportFirmwareUpdate; } }
        /// <summary>
        /// Like the Mystic Light and micro key flags, this is a plain field set to true with no
        /// other assignment in this class.
        /// </summary>
        private bool _issupportFirmwareUpdate = true;
        /// <summary>
        /// Create Default Mode Template
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="name">Name</param>
        /// <returns>ProfileInfo</returns>
        public override ProfileInfo CreateDefaultModeTemplate(CreatorModeType type, string name)
        {
            // Starts from a PS321QR_ProfileInfo built for the requested type. Any field a case
            // below leaves alone keeps that constructor's default.
            ProfileInfo profile = CreateProfileInfo(type);

            // Each case writes one mode value to both CurMode and Perfessional.Mode, then
            // overrides only the image and professional fields that differ for that mode. A type
            // with no case keeps the constructor's mode values and reaches the common settings
            // after the switch unchanged.
            switch (type)
            {
                // User, AdobeRGB, DCIP3 and sRGB follow one pattern: the mode value plus contrast
                // 50. Brightness and the other image values keep their defaults.
                case CreatorModeType.User:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.USER;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.USER;
                    profile.Image.Contrast.CmdValue = 50;
                    break;
                case CreatorModeType.AdobeRGB:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.AdobeRGB;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.AdobeRGB;
                    profile.Image.Contrast.CmdValue = 50;
                    break;
                case CreatorModeType.DCIP3:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.DCIP3;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.DCIP3;
                    profile.Image.Contrast.CmdValue = 50;
                    break;
                // The sRGB creator type maps to the NAT mode value, while the Reader case below
                // uses the sRGB mode value.
                case CreatorModeType.sRGB:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.NAT;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.NAT;
                    profile.Image.Contrast.CmdValue = 50;
                    break;
                // HDR is not in StandardModeTypesList, so this case runs only when a caller passes
                // HDR directly. It and Cinema are the two cases that select the HDR mode value and
                // set local dimming to Auto.
                case CreatorModeType.HDR:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.HDR;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.HDR;
                    profile.Image.Brightness.CmdValue = 100;
                    profile.Image.Contrast.CmdValue = 60;
                    profile.Image.Sharpness.CmdValue = 2;
                    //Normal
                    profile.Perfessional.ContrastEnhance.CmdValue = (int)PS321QR_ProfileInfo.ProInputValue.Normal;
                    profile.Image.LocalDimming.CmdValue = (int)PS321QR_ProfileInfo.ImageInputValue.Auto;
                    break;

                // Cinema reuses the HDR mode value. It differs from the HDR case by brightness 90
                // instead of 100 and contrast 50 instead of 60, and it leaves sharpness at its
                // default.
                case CreatorModeType.Cinema:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.HDR;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.HDR;
                    profile.Image.Brightness.CmdValue = 90;
                    profile.Image.Contrast.CmdValue = 50;
                    //Normal
                    profile.Perfessional.ContrastEnhance.CmdValue = (int)PS321QR_ProfileInfo.ProInputValue.Normal;
                    profile.Image.LocalDimming.CmdValue = (int)PS321QR_ProfileInfo.ImageInputValue.Auto;
                    break;

                case CreatorModeType.Reader:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.sRGB;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.sRGB;
                    profile.Image.Brightness.CmdValue = 65;
                    profile.Image.Contrast.CmdValue = 50;
                    profile.Image.Sharpness.CmdValue = 3;
                    // Reader is one of two cases that set color temperature: here T6500K, and User
                    // in DICOM below.
                    profile.Image.ColorTemperauter.CmdValue = (int)PS321QR_ProfileInfo.TempratureInputValue.T6500K;
                    break;

                case CreatorModeType.BlackWhite:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.BlackWhiteMode;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.BlackWhiteMode;
                    profile.Image.Contrast.CmdValue = 50;
                    // BlackWhite is the only case that writes the saturation controls, setting
                    // both RGB and CMY saturation to 0 along with contrast 50.
                    profile.Image.Saturation_RGB.CmdValue = 0;
                    profile.Image.Saturation_CMY.CmdValue = 0;
                    break;

                case CreatorModeType.DICOM:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.DICOM;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.DICOM;
                    // DICOM sets color temperature to the User value instead of a fixed
                    // temperature, plus contrast 50.
                    profile.Image.ColorTemperauter.CmdValue = (int)PS321QR_ProfileInfo.TempratureInputValue.User;
                    profile.Image.Contrast.CmdValue = 50;
                    break;

                case CreatorModeType.EyeCare:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.EyeCare;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.EyeCare;
                    profile.Image.Brightness.CmdValue = 50;
                    profile.Image.Contrast.CmdValue = 50;
                    profile.Image.Sharpness.CmdValue = 2;
                    //Normal
                    profile.Perfessional.ContrastEnhance.CmdValue = (int)PS321QR_ProfileInfo.ProInputValue.Normal;
                    // EyeCare is the only case that sets LowBlueLight, using the Text1 value. Like
                    // HDR, it also sets normal contrast enhance and a specific sharpness.
                    profile.Image.LowBlueLight.CmdValue = (int)PS321QR_ProfileInfo.ImageLLBLInputValue.Text1;
                    break;
                // The three calibration cases differ only in the mode value. Each sets brightness
                // to 50 and none sets contrast.
                case CreatorModeType.Calibration1:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.Calibration1;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.Calibration1;
                    profile.Image.Brightness.CmdValue = 50;
                    break;
                case CreatorModeType.Calibration2:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.Calibration2;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.Calibration2;
                    profile.Image.Brightness.CmdValue = 50;
                    break;
                case CreatorModeType.Calibration3:
                    profile.CurMode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.Calibration3;
                    profile.Perfessional.Mode.CmdValue = (int)PS321QR_ProfileInfo.ProModeItemValue.Calibration3;
                    profile.Image.Brightness.CmdValue = 50;
                    break;
            }
            // Runs for every type, including ones with no case. Screen assistance color becomes
            // Red, Version becomes this model's ProfileVersion, FileName becomes the caller's name
            // and Tag becomes "0".
            profile.Gaming.ScreenAssistanceColor.CmdValue = (int)PS321QR_ProfileInfo.ScreenAssistanceColor.Red;
            profile.Version = ProfileVersion;
            profile.FileName = name;
            profile.Tag = "0";
            return profile;
        }
        /// <summary>
        ///建立page根據Type
        /// </summary>
        /// <param name="pageType"></param>
        /// <returns></returns>
        public override UserControl CreatePageInstance(PageType pageType)
        {
            // Standard and Custom pages use PS321 series controls, and each call creates a new
            // control. Any other page type returns null.
            switch (pageType)
            {
                case PageType.Standard:
                    return new StandardPageControl_PS321_Series();
                case PageType.Custom:
                    return new PageControl_PS321_Series();
                default:
                    return null;
            }
        }
        /// <summary>
        /// StandardProfileToValueDirector
        /// </summary>
        /// <param name="profile">profile</param>
        public override void StandardProfileToValueDirector(ProfileInfo profile)
        {
            // Maps a gaming profile's ModeType onto this model's Gaming.Mode value; RPG maps to
            // HardCore, and any other type leaves Gaming.Mode unchanged. For example, a profile
            // with Type FPS ends with Gaming.Mode.CmdValue equal to
            // (int)PS321QR_ProfileInfo.ModeItemValue.FPS.
            switch (profile.Type)
            {
                case ModeType.FPS:
                    profile.Gaming.Mode.CmdValue = (int)PS321QR_ProfileInfo.ModeItemValue.FPS;
                    break;
                case ModeType.Racing:
                    profile.Gaming.Mode.CmdValue = (int)PS321QR_ProfileInfo.ModeItemValue.Racing;
                    break;
                case ModeType.RTS:
                    profile.Gaming.Mode.CmdValue = (int)PS321QR_ProfileInfo.ModeItemValue.RTS;
                    break;
                case ModeType.RPG:
                    profile.Gaming.Mode.CmdValue = (int)PS321QR_ProfileInfo.ModeItemValue.HardCore;
                    break;
            }
        }
        /// <summary>
        /// 透過其他的Model的Command轉成Model自己Support的Command
        /// </summary>
        /// <param name="commandType">CommandType</param>
        /// <returns>Command</returns>
        public override CommandType CommandTypeConverter(CommandType commandType)
        {
            // Translates a shared command into this model's equivalent; anything without a case
            // returns VCP_NONE. For example, VCP_Common_GETUserKey3 returns VCP_GETUserKey3.
            // VCP_GETColorMode, being already model-specific and not a case, returns VCP_NONE.
            switch (commandType)
            {
                case CommandType.VCP_Common_GETColorMode:
                    return CommandType.VCP_GETColorMode;
                case CommandType.VCP_Common_GETColorModeName:
                    return CommandType.VCP_GETColorModeName;
                case CommandType.VCP_Common_GETFreeSyncStatus:
                    return CommandType.VCP_GETFreeSyncStatus;
                // On this model black-white is a pro mode value (ProModeItemValue.BlackWhiteMode
                // in CreateDefaultModeTemplate), so this request maps to the pro mode read.
                case CommandType.VCP_ModeSetting_BlackWhiteMode:
                    return CommandType.VCP_GETProMode;
                case CommandType.VCP_Common_GETRefreshRateDivider:
                    return CommandType.VCP_GETRefreshRateDivider;
                case CommandType.VCP_Common_GETNaviKeyUp:
                    return CommandType.VCP_GETNaviKeyUp;
                case CommandType.VCP_Common_GETNaviKeyDown:
                    return CommandType.VCP_GETNaviKeyDown;
                case CommandType.VCP_Common_GETNaviKeyLeft:
                    return CommandType.VCP_GETNaviKeyLeft;
                case CommandType.VCP_Common_GETNaviKeyRight:
                    return CommandType.VCP_GETNaviKeyRight;
                case CommandType.VCP_Common_GETUserKey1:
                    return CommandType.VCP_GETUserKey1;
                case CommandType.VCP_Common_GETUserKey2:
                    return CommandType.VCP_GETUserKey2;
                case CommandType.VCP_Common_GETUserKey3:
                    return CommandType.VCP_GETUserKey3;
                case CommandType.VCP_Common_GETUserKey4:
                    return CommandType.VCP_GETUserKey4;
                default:
                    return CommandType.VCP_NONE;
            }
        }
        /// <summary>
        /// SwitchProfileInfo
        /// </summary>
        /// <param name="SourceProfile">ProfileInfo</param>
        /// <returns>ProfileInfo</returns>
        public override ProfileInfo SwitchProfileInfo(ProfileInfo SourceProfile)
        {
            // Starts from a fresh User-type profile from CreateProfileInfo, so the sections of the
            // result are whatever PS321QR_ProfileInfo creates. Values from the source are then
            // copied onto it.
            ProfileInfo cloneProfile = CreateProfileInfo();

            // Top-level values are assigned one by one before the reflective pass. CreatorModeType
            // is overwritten here, so the User type passed at construction does not survive.
            cloneProfile.LinkAppList         = SourceProfile.LinkAppList;
            cloneProfile.Version             = SourceProfile.Version;
            cloneProfile.FreeSyncStatus      = SourceProfile.FreeSyncStatus;
            cloneProfile.RefreshRateHz       = SourceProfile.RefreshRateHz;
            cloneProfile.HDRStatus           = SourceProfile.HDRStatus;
            cloneProfile.Type                = SourceProfile.Type;
            cloneProfile.CreatorModeType     = SourceProfile.CreatorModeType;
            cloneProfile.FileName            = SourceProfile.FileName;
            cloneProfile.Tag                 = SourceProfile.Tag;

            // Walks the source's runtime properties; each value must be non-null, since GetType is
            // called on it. A value that is exactly BaseCmd is skipped at this level. Of the rest,
            // only Gaming, Perfessional, Image, PIPPBP and Global are copied, matched
            // case-insensitively through ToUpperInvariant.
            foreach (var property in SourceProfile.GetType().GetProperties())
            {
                if (property.GetValue(SourceProfile).GetType() != typeof(BaseCmd))
                {
                    switch (property.Name.ToUpperInvariant())
                    {
                        case "GAMING":
                            var targetgamingproperties = cloneProfile.Gaming.GetType().GetProperties();
                            var sourcegamingProperties = SourceProfile.Gaming.GetType().GetProperties();

                            // Values that are not exactly BaseCmd are assigned to the clone as
                            // they are. For BaseCmd values only CmdValue is copied into the
                            // clone's existing BaseCmd, which keeps its own command type. Single
                            // requires exactly one same-named property on the clone's section and
                            // throws otherwise.
                            for (int i = 0; i < sourcegamingProperties.Length; i++)
                            {
                                var sourcegpropertity = sourcegamingProperties[i];
                                // The check compares the exact runtime type, so an instance of a
                                // class derived from BaseCmd takes this branch and is assigned as
                                // a whole instead of having only CmdValue copied.
                                if (sourcegpropertity.GetValue(SourceProfile.Gaming).GetType() != typeof(BaseCmd))
                                {
                                    targetgamingproperties.
                                        Single(x => x.Name == sourcegpropertity.Name).
                                        SetValue(cloneProfile.Gaming, sourcegpropertity.GetValue(SourceProfile.Gaming));
                                }
                                else
                                {
                                    // Example: a source Gaming property holding a BaseCmd with
                                    // CmdValue 3 leaves the clone's same-named BaseCmd with
                                    // CmdValue 3 and its own CmdType.
                                    BaseCmd basecmd = (BaseCmd)sourcegpropertity.GetValue(SourceProfile.Gaming);
                                    ((BaseCmd)targetgamingproperties.Single(x => x.Name == sourcegpropertity.Name).GetValue(cloneProfile.Gaming)).CmdValue = basecmd.CmdValue;
                                }
                            }
                            break;

                        case "PERFESSIONAL":
                            var targetperfessionalproperties = cloneProfile.Perfessional.GetType().GetProperties();
                            var sourceperfessionalProperties = SourceProfile.Perfessional.GetType().GetProperties();
                            for (int i = 0; i < sourceperfessionalProperties.Length; i++)
                            {
                                var sourcepropertity = sourceperfessionalProperties[i];
                                if (sourcepropertity.GetValue(SourceProfile.Perfessional).GetType() != typeof(BaseCmd))
                                {
                                    targetperfessionalproperties.
                                        Single(x => x.Name == sourcepropertity.Name).
                                        SetValue(cloneProfile.Perfessional, sourcepropertity.GetValue(SourceProfile.Perfessional));
                                }
                                else
                                {
                                    BaseCmd basecmd = (BaseCmd)sourcepropertity.GetValue(SourceProfile.Perfessional);
                                    // Professional BaseCmd entries whose command type is
                                    // VCP_ModeSetting_BlackWhiteMode are not copied, so the clone
                                    // keeps its default value for that entry. Every other
                                    // professional BaseCmd copies CmdValue as in the gaming
                                    // section.
                                    if (basecmd.CmdType != CommandType.VCP_ModeSetting_BlackWhiteMode)
                                        ((BaseCmd)targetperfessionalproperties.Single(x => x.Name == sourcepropertity.Name).GetValue(cloneProfile.Perfessional)).CmdValue = basecmd.CmdValue;
                                }
                            }
                            break;

                        // Image, PIPPBP and Global follow the same copy rule as Gaming, with no
                        // exclusions.
                        case "IMAGE":
                            var targetimageproperties = cloneProfile.Image.GetType().GetProperties();
                            var sourceimageproperties = SourceProfile.Image.GetType().GetProperties();
                            for (int i = 0; i < sourceimageproperties.Length; i++)
                            {
                                var sourcepropertity = sourceimageproperties[i];
                                if (sourcepropertity.GetValue(SourceProfile.Image).GetType() != typeof(BaseCmd))
                                {
                                    targetimageproperties.
                                        Single(x => x.Name == sourcepropertity.Name).
                                        SetValue(cloneProfile.Image, sourcepropertity.GetValue(SourceProfile.Image));
                                }
                                else
                                {
                                    BaseCmd basecmd = (BaseCmd)sourcepropertity.GetValue(SourceProfile.Image);
                                    ((BaseCmd)targetimageproperties.Single(x => x.Name == sourcepropertity.Name).GetValue(cloneProfile.Image)).CmdValue = basecmd.CmdValue;
                                }
                            }
                            break;

                        case "PIPPBP":
                            var targetpippbpproperties = cloneProfile.PIPPBP.GetType().GetProperties();
                            var sourcepippbpproperties = SourceProfile.PIPPBP.GetType().GetProperties();
                            for (int i = 0; i < sourcepippbpproperties.Length; i++)
                            {
                                var sourcepropertity = sourcepippbpproperties[i];
                                if (sourcepropertity.GetValue(SourceProfile.PIPPBP).GetType() != typeof(BaseCmd))
                                {
                                    targetpippbpproperties.
                                        Single(x => x.Name == sourcepropertity.Name).
                                        SetValue(cloneProfile.PIPPBP, sourcepropertity.GetValue(SourceProfile.PIPPBP));
                                }
                                else
                                {
                                    BaseCmd basecmd = (BaseCmd)sourcepropertity.GetValue(SourceProfile.PIPPBP);
                                    ((BaseCmd)targetpippbpproperties.Single(x => x.Name == sourcepropertity.Name).GetValue(cloneProfile.PIPPBP)).CmdValue = basecmd.CmdValue;
                                }
                            }
                            break;
                        case "GLOBAL":
                            var targetglobalproperties = cloneProfile.Global.GetType().GetProperties();
                            var sourceglobalproperties = SourceProfile.Global.GetType().GetProperties();
                            for (int i = 0; i < sourceglobalproperties.Length; i++)
                            {
                                var sourcepropertity = sourceglobalproperties[i];
                                if (sourcepropertity.GetValue(SourceProfile.Global).GetType() != typeof(BaseCmd))
                                {
                                    targetglobalproperties.
                                        Single(x => x.Name == sourcepropertity.Name).
                                        SetValue(cloneProfile.Global, sourcepropertity.GetValue(SourceProfile.Global));
                                }
                                else
                                {
                                    BaseCmd basecmd = (BaseCmd)sourcepropertity.GetValue(SourceProfile.Global);
                                    ((BaseCmd)targetglobalproperties.Single(x => x.Name == sourcepropertity.Name).GetValue(cloneProfile.Global)).CmdValue = basecmd.CmdValue;
                                }
                            }
                            break;
                    }
                }
            }

            // Sections with any other name are not touched and keep the defaults of the newly
            // created profile.
            return cloneProfile;
        }
        /// <summary>
        /// CreateProfileInfo
        /// </summary>
        /// <returns>ProfileInfo</returns>
        public override ProfileInfo CreateProfileInfo()
        {
            // Builds an empty profile with the User creator type, passing _model from the base
            // class. SwitchProfileInfo starts from this overload.
            return new PS321QR_ProfileInfo(CreatorModeType.User, _model);
        }
        /// <summary>
        /// CreateProfileInfo
        /// </summary>
        /// <param name="type">CreatorModeType</param>
        /// <returns>ProfileInfo</returns>
        public override ProfileInfo CreateProfileInfo(CreatorModeType type)
        {
            // Same as above but with the caller's creator type. CreateDefaultModeTemplate starts
            // from this overload before applying its per-mode values.
            return new PS321QR_ProfileInfo(type, _model);
        }
        /// <summary>
        /// 根據input size 來換算resize icon OnScreen相對位置，給ScreenAssistance套用
        /// </summary>
        /// <param name="positionInfo">PositionInfo</param>
        /// <param name="pipsize">PIPSize</param>
        public override void SyncPIPMaxLocationValue(PositionInfo positionInfo, int pipsize)
        {
            // Sets the maximum icon position for the given PIP size. SMALL gives 960 by the base
            // class's FHDHeight, MEDIUM gives 845 by 936, and LARGE gives 640 by PIPLargeHeight,
            // which is 720. Any other value leaves MaximumPosX and MaximumPosY unchanged.
            switch (pipsize)
            {
                // The cases compare against the int value of MonitorInformation.PIPSize, so
                // pipsize must carry that enum's numeric value to match a case.
                case (int)MonitorInformation.PIPSize.SMALL:
                    positionInfo.MaximumPosX = 960;
                    positionInfo.MaximumPosY = FHDHeight;
                    break;
                case (int)MonitorInformation.PIPSize.MEDIUM:
                    positionInfo.MaximumPosX = 845;
                    positionInfo.MaximumPosY = 936;
                    break;
                case (int)MonitorInformation.PIPSize.LARGE:
                    positionInfo.MaximumPosX = 640;
                    positionInfo.MaximumPosY = PIPLargeHeight;
                    break;
            }
        }
    }

}
