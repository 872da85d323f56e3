/*
 * Supplies the PS341WU model's configuration to the rest of the application by overriding
 * BaseMonitorFunctions. Most members are read-only properties that return command lists, localized
 * menu strings, hotkey tables and position tables held in instance fields. A property that returns
 * a stored field gives back the same object on every call, so a change a caller makes to it
 * persists on this instance. The profile methods all start from CreateProfileInfo, which pairs a
 * mode type with the inherited _model. CreateDefaultModeTemplate then fills in per-mode defaults,
 * while SwitchProfileInfo copies a source profile into a fresh one by reflection.
 * CommandTypeConverter and SyncPIPMaxLocationValue turn generic command types and a PIP size into
 * this model's commands and limits.
 */
using GamingMonitor.Interface;
using GamingMonitor.MutilLanguage;
using GamingMonitor.SettingPage;
using GamingMonitor.SettingPage.Control;
using GamingMonitor.TabPage;
using GamingMonitor.TabPage.Control.Custom;
using GamingMonitor.TabPage.Control.Standard;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands;
using GamingMonitor.Monitor.FunctionKey.Model;
using GamingMonitor.Monitor.IconOnScreen;
using static GamingMonitor.TabPage.PageFactory;
using GamingMonitor.TabPage.Profile;
using MonitorControlLibrary;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.Model
{
    /// <summary>
    /// Model-specific implementation for the PS341WU. SupportModels names that model as the only
    /// one it serves.
    /// </summary>
    public class PS341WU : BaseMonitorFunctions
    {
        #region 巨集變數

        /// <summary>
        /// Gaming-tab commands. AllGetCommandsList holds eleven entries. GetCommandsList is a
        /// five-entry subset of it (DV_MODE, GetInputSource, OSDTime, LedIndicator, Contrast), so a
        /// command added only to the narrower list falls outside the wider one.
        /// </summary>
        private BaseItem _gamingitem = new BaseItem()
        {
            AllGetCommandsList = new List<CommandType>()
                {
                    CommandType.DV_MODE,
                    CommandType.UsbCType_Power,
                    CommandType.GetInputSource,//輸入來源 Source
                    CommandType.OSDTime,//OSD時間關閉
                    CommandType.OSDLanguage,//使用語系
                    CommandType.LedIndicatorfreq,//監視器的power鍵led 燈號狀態
                    CommandType.LedMute,//關閉LED 電源指示燈 MC007 指令
                    CommandType.LedOn,//開啟LED 電源指示燈 MC007 指令
                    CommandType.LedOff,//關閉LED 電源指示燈 MC007 指令
                    CommandType.LedIndicator,
                    CommandType.Contrast//對比
                },
            GetCommandsList = new List<CommandType>()
                {
                    CommandType.DV_MODE,
                    CommandType.GetInputSource,//輸入來源 Source
                    CommandType.OSDTime,//OSD時間關閉
                    CommandType.LedIndicator,
                    CommandType.Contrast//對比
                }

        };

        /// <summary>
        /// Professional-tab commands. Both lists hold the same two entries, so a change to one list
        /// must be mirrored in the other to keep them equal.
        /// </summary>
        private BaseItem _professionalitemcommands = new BaseItem()
        {
            AllGetCommandsList = new List<CommandType>()
                {
                    CommandType.SwitchMode, //專業模式
                    CommandType.AdjustWhiteBlancePro2, //自訂色溫R
                },
            GetCommandsList = new List<CommandType>()
                {
                    CommandType.SwitchMode, //專業模式
                    CommandType.AdjustWhiteBlancePro2, //自訂色溫R
                }
        };

        /// <summary>
        /// Image-tab commands. The two lists are identical, eighteen entries each in the same
        /// order, so an addition or removal has to be made in both.
        /// </summary>
        private BaseItem _imageitemcommands = new BaseItem()
        {
            AllGetCommandsList = new List<CommandType>()
            {
                CommandType.Brightness, //亮度
                CommandType.AdjustSharpness, //影像模式銳利度
                CommandType.AdjustSaturation,
                CommandType.AdjustHue,
                CommandType.ColorTemperature,//色溫
                CommandType.AdjustGamma,//Gamma

                CommandType.AdjustWhiteBlancePro, //自訂色溫R
                CommandType.AdjustWhiteBlancePro1, //自訂色溫G
                CommandType.AdjustWhiteBlance, //自訂色溫B

                CommandType.AdjustBrightnessLevel, //影像模式色彩效果亮度
                CommandType.AdjustContrastLevel,
                CommandType.AdjustWhiteLevel,
                CommandType.AdjustBlackLevel,

                CommandType.BlueLight, //藍光模式
                CommandType.AdjustRGB,         //RGB色飽和
                CommandType.AdjustCMY,         //CMY色飽和     MC007 指令
                CommandType.AdjustHmin,
                CommandType.AdjustHmax,
            },
            GetCommandsList = new List<CommandType>()
            {
                CommandType.Brightness, //亮度
                CommandType.AdjustSharpness, //影像模式銳利度
                CommandType.AdjustSaturation,
                CommandType.AdjustHue,
                CommandType.ColorTemperature,//色溫
                CommandType.AdjustGamma,//Gamma

                CommandType.AdjustWhiteBlancePro, //自訂色溫R
                CommandType.AdjustWhiteBlancePro1, //自訂色溫G
                CommandType.AdjustWhiteBlance, //自訂色溫B

                CommandType.AdjustBrightnessLevel, //影像模式色彩效果亮度
                CommandType.AdjustContrastLevel,
                CommandType.AdjustWhiteLevel,
                CommandType.AdjustBlackLevel,

                CommandType.BlueLight, //藍光模式
                CommandType.AdjustRGB,         //RGB色飽和
                CommandType.AdjustCMY,         //CMY色飽和     MC007 指令
                CommandType.AdjustHmin,
                CommandType.AdjustHmax,
            }

        };

        /// <summary>
        /// PIP/PBP commands. Only GetCommandsList is assigned here, so AllGetCommandsList keeps
        /// whatever value BaseItem gives it by default.
        /// </summary>
        private BaseItem _pippbpitemcommands = new BaseItem()
        {
            GetCommandsList = new List<CommandType>()
                {
                    CommandType.PIPBP,
                    CommandType.ClearScreenPIP,
                    CommandType.PIPPBPSize,
                    CommandType.PIPInputSource,
                    CommandType.PIPLocation
                }
        };

        /// <summary>
        /// Global-setting commands. As with the PIP/PBP item, only GetCommandsList is filled. It
        /// holds nine entries, ending with the two firmware-version commands.
        /// </summary>
        private BaseItem _globalsettingcomands = new BaseItem()
        {
            GetCommandsList = new List<CommandType>()
                {
                    CommandType.KVMInputLock,//KVM來源鎖定
                    CommandType.InputSource,
                    CommandType.ClearScreen,//開關LOGO

                    CommandType.DDCCI,//全域設定 高品質認證 開關DDCCI
                    CommandType.AutoDetectInput,

                    CommandType.InformationTimeoutSelect,
                    CommandType.AutoDetectRefreshRate,
                    CommandType.FirmWareVersionMajar,
                    CommandType.FirmWareVersionSub
                }
        };

        /// <summary>
        /// Profile commands. InputSource appears in AllCommandsList but not in GetCommandsList, so
        /// it is the one entry of the three that the narrower list leaves out.
        /// </summary>
        private ProfileCommands _profilecommander = new ProfileCommands()
        {
            AllCommandsList = new List<CommandType>{
                CommandType.OnStartUp,
                CommandType.PowerOnSource,
                CommandType.InputSource},
            GetCommandsList = new List<CommandType>{
                    CommandType.OnStartUp,
                    CommandType.PowerOnSource},
        };

        /// <summary>
        /// Ten standard modes. Their order matches the CmdValue indices 0 to 9 that
        /// CreateDefaultModeTemplate assigns: User is 0, AdobeRGB is 1, and so on up to EyeCare at
        /// 9. The Calibration1 to 3 types are not listed here, although that method still gives
        /// them indices 10 to 12.
        /// </summary>
        private List<CreatorModeType> _standardmodetypeslist = new List<CreatorModeType>()
        {
                GamingMonitor.TabPage.PageFactory.CreatorModeType.User,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.AdobeRGB,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.DCIP3,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.sRGB,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.HDR,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.Cinema,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.Reader,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.BlackWhite,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.DICOM,
                GamingMonitor.TabPage.PageFactory.CreatorModeType.EyeCare
        };

        /// <summary>
        /// Input sources for the settings UI. Tag carries the position as a string, "0" to "3". The
        /// first three labels are localized, while "Type-C" is a fixed literal, the same order used
        /// by _common_microkey_inputsourcelist.
        /// </summary>
        private List<BaseSetting> _inputsourcelist = new List<BaseSetting>()
        {
            new BaseSetting()
            {
                Tag = "0",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI1),
            },

            new BaseSetting()
            {
                Tag = "1",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI2),
            },

            new BaseSetting()
            {
                Tag = "2",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.DisplayPort),
            },
            new BaseSetting()
            {
                Tag = "3",
                Content = "Type-C",
            },
        };

        /// <summary>
        /// MicroKey data with KeyAct set to Foreground, returned unchanged by the MicroKeyData
        /// property.
        /// </summary>
        private MicroKeyData _microKeydata = new MicroKeyData() { KeyAct = MicroKeyUnit.FuncActive.Foreground };

        private bool _issupportmicrokey = true;

        /// <summary>
        /// Refers to the PS341WU class in the FunctionItems.MicroKey namespace, a separate type
        /// with the same name as this class.
        /// </summary>
        private BaseFunction _microkeyfunction = new FunctionItems.MicroKey.PS341WU();

        /// <summary>
        /// Plain-string counterpart of _inputsourcelist, in the same order. The strings come from
        /// LanguageProvider.FindString once, when this instance is built, so they stay in the
        /// language that was active at that moment.
        /// </summary>
        private List<string> _common_microkey_inputsourcelist = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI1),
            LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI2),
            LanguageProvider.FindString(LanguageProvider.ResourceType.DisplayPort),
            "Type-C"
        };

        /// <summary>
        /// Fully qualified because the OSD behavior class has the same name as this class.
        /// </summary>
        private IBehavior _osdbehaviorinstance = new FunctionItems.OSDBehavior.Model.PS341WU.PS341WU();

        /// <summary>
        /// Lists the same three position commands that _positioninfolist carries coordinates for,
        /// so the two fields need to stay in step.
        /// </summary>
        private SupportPosInfo _iconpositioninfo = new SupportPosInfo(0,
            new List<CommandType>()
            {
                CommandType.OSDIconLocationHPos,
                CommandType.PIPHorizontalPos,
                CommandType.PIPVerticalPos
            });

        /// <summary>
        /// Holds one coordinate pair per position command. The PIPVerticalPos pair (3328, 1404)
        /// equals what SyncPIPMaxLocationValue writes into MaximumPosX/MaximumPosY for PIP size 0.
        /// </summary>
        private List<PositionInfo> _positioninfolist = new List<PositionInfo>()
        {
            new PositionInfo(CommandType.OSDIconLocationHPos, 1824, 984),
            new PositionInfo(CommandType.PIPHorizontalPos,2936, 1224),
            new PositionInfo(CommandType.PIPVerticalPos, 3328, 1404)
        };

        /// <summary>
        /// Returned unchanged by ScreenAssistanceMiddlePosX. The Y field below is returned by
        /// ScreenAssistanceMiddlePosY.
        /// </summary>
        private int _screenassistancemiddleposx = 1672;
        private int _screenassistancemiddleposy = 675;

        //太卡 CHAT 拿掉一些
        private List<CommandType> _syncmonitorstatusList = new List<CommandType>()
        {
            CommandType.OnStartUp,
            CommandType.SwitchMode,  //專業模式
            CommandType.AdjustBrightnessLevel,
            CommandType.AdjustHmax,
            CommandType.PIPBP,              //畫中畫模式
        };

        /// <summary>
        /// Resolved when this instance is constructed, so Application.Current.MainWindow must
        /// already exist. FindResource throws if the "PS34MainPanelBg" key is not found, and the
        /// cast throws if the resource is not an ImageBrush.
        /// </summary>
        private ImageBrush _standardpagebackground = (ImageBrush)Application.Current.MainWindow.FindResource("PS34MainPanelBg"); //標準模式背景

        /// <summary>
        /// Commands whose headers the setting page shows for this model.
        /// </summary>
        private List<CommandType> _settingpagesupportcommandlist = new List<CommandType>()
        {
            CommandType.Apple,
            CommandType.ClearScreenSetting,
            CommandType.OSDLogo
        };//設定畫面支援header列表

        /// <summary>
        /// Nine localized choices for the built-in navigation key. Like the other string lists,
        /// they are fixed at construction in the language active then.
        /// </summary>
        private List<string> _navikeyitemsupportlist = new List<string>()
        {
                                LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),       //此顯示器內建快速鍵的可調功能，可調項目：OFF、亮度、專業模式、螢幕助理、鬧鐘、輸入源、畫中畫/子母畫面模式、畫面比例調整、功能說明
                                LanguageProvider.FindString(LanguageProvider.ResourceType.Brightness),
                                LanguageProvider.FindString(LanguageProvider.ResourceType.ProModeSwitch),
                                LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance),
                                LanguageProvider.FindString(LanguageProvider.ResourceType.AlarmClock),
                                LanguageProvider.FindString(LanguageProvider.ResourceType.InputSourceSwitch),
                                LanguageProvider.FindString(LanguageProvider.ResourceType.PIPPBPMode),
                                LanguageProvider.FindString(LanguageProvider.ResourceType.ZoomIn),
                                LanguageProvider.FindString(LanguageProvider.ResourceType.Information)
        };

        /// <summary>
        /// Twelve hotkey entries. HotkeyID values are not contiguous (0, 2, 5, 8, 10, 12, 14, then
        /// 15 to 19). Entries 0 and 2 both target Brightness, and the five creator-profile entries
        /// all target CreatorProfile. Within each group, entries differ only by HotkeyID and
        /// FunctionName, so a lookup by OSDFunction alone cannot tell them apart.
        /// </summary>
        private List<BaseHotkeySetting> _hotkeyfuncionlist = new List<BaseHotkeySetting>()
        {
            new BaseHotkeySetting()
            {
                HotkeyID=0,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.AddBrightness),
                OSDFunction = CommandType.Brightness
            },

            new BaseHotkeySetting()
            {
                HotkeyID=2,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.SubtractBrightness),
                OSDFunction = CommandType.Brightness
            },

            new BaseHotkeySetting()
            {
                HotkeyID=5,
                FunctionName =  LanguageProvider.FindString(LanguageProvider.ResourceType.InputSource),
                OSDFunction = CommandType.InputSource
            },

            new BaseHotkeySetting()
            {
                HotkeyID=8,
                FunctionName =LanguageProvider.FindString(LanguageProvider.ResourceType.EndAlarmClock),
                OSDFunction = CommandType.OSDTime
            },

            new BaseHotkeySetting()
            {
                HotkeyID=10,
                FunctionName =  LanguageProvider.FindString(LanguageProvider.ResourceType.StartAlarmClock),
                OSDFunction = CommandType.LedIndicatorfreq
            },

            new BaseHotkeySetting()
            {
                HotkeyID=12,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance),
                OSDFunction = CommandType.DV_MODE
            },

            new BaseHotkeySetting()
            {
                HotkeyID=14,
                FunctionName =  LanguageProvider.FindString(LanguageProvider.ResourceType.ProModeSwitch),
                OSDFunction = CommandType.SwitchMode
            },

             new BaseHotkeySetting()
            {
                HotkeyID=15,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile1),
                OSDFunction = CommandType.CreatorProfile
            },

             new BaseHotkeySetting()
            {
                HotkeyID=16,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile2),
                OSDFunction = CommandType.CreatorProfile
            },

             new BaseHotkeySetting()
            {
                HotkeyID=17,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile3),
                OSDFunction = CommandType.CreatorProfile
            },

             new BaseHotkeySetting()
            {
                HotkeyID=18,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile4),
                OSDFunction = CommandType.CreatorProfile
            },

             new BaseHotkeySetting()
            {
                HotkeyID=19,
                FunctionName = LanguageProvider.FindString(LanguageProvider.ResourceType.CreatorProfile5),
                OSDFunction = CommandType.CreatorProfile
            },
        };

        /// <summary>
        /// Five aspect-ratio choices. Only the first is localized, and the ratios are fixed
        /// literals.
        /// </summary>
        private List<string> _screensizelist = new List<string>()
        {
                {LanguageProvider.FindString(LanguageProvider.ResourceType.Auto)},
                {"4:3"},
                {"16:9"},
                {"21:9"},
                {"1:1"}
        };

        /// <summary>
        /// Five zoom anchor positions, all localized.
        /// </summary>
        private List<string> _zoominvaluelist = new List<string>()
        {
                LanguageProvider.FindString(LanguageProvider.ResourceType.Center),
                LanguageProvider.FindString(LanguageProvider.ResourceType.LeftTop),
                LanguageProvider.FindString(LanguageProvider.ResourceType.RightTop),
                LanguageProvider.FindString(LanguageProvider.ResourceType.LeftBottom),
                LanguageProvider.FindString(LanguageProvider.ResourceType.RightBottom)
        };

        /// <summary>
        /// Three commands for the PIP/PBP check. OnStartUp and SwitchMode also appear in
        /// _checkmonitorcommandlist.
        /// </summary>
        private List<CommandType> _pippbpcheckcommandlist = new List<CommandType>
        {
            CommandType.OnStartUp,
            CommandType.SwitchMode,
            CommandType.InputSource
        };

        private List<CommandType> _checkmonitorcommandlist = new List<CommandType>()
        {
            CommandType.OnStartUp,
            CommandType.SwitchMode,
            CommandType.VersionInfo2
        };

        private bool _issupportMysticLight = false;

        private bool _issupportFirmwareUpdate = false;

        #endregion

        #region 產生方法

        /// <summary>
        /// Unlike the other list properties, this one builds a new list on every call, so a caller
        /// that edits the result does not change what later calls return.
        /// </summary>
        public override List<MonitorDevice.SupportModels> SupportModels
        {
            get
            {
                return new List<MonitorDevice.SupportModels>() { MonitorDevice.SupportModels.PS341WU };
            }
        }

        /// <summary>
        /// Returns the stored field itself, so a caller editing its lists edits this instance's
        /// configuration. The same holds for the other field-backed properties below.
        /// </summary>
        public override BaseItem GamingItemCommands
        {
            get
            {
                return _gamingitem;
            }
        }

        public override BaseItem ProfessionalItemCommands
        {
            get
            {
                return _professionalitemcommands;
            }
        }

        public override BaseItem ImageItemCommands
        {
            get
            {
                return _imageitemcommands;
            }
        }

        public override BaseItem PIPPBPItemCommands
        {
            get
            {
                return _pippbpitemcommands;
            }
        }

        public override BaseItem GlobalSettingComands
        {
            get
            {
                return _globalsettingcomands;
            }
        }

        public override ProfileCommands ProfileCommander
        {
            get
            {
                return _profilecommander;
            }
        }

        public override List<CreatorModeType> StandardModeTypesList
        {
            get
            {
                return _standardmodetypeslist;
            }
        }

        public override List<BaseSetting> InputSourceList
        {
            get
            {
                return _inputsourcelist;
            }
        }

        public override MicroKeyData MicroKeyData
        {
            get
            {
                return _microKeydata;
            }
        }

        public override bool IsSupportMicroKey
        {
            get
            {
                return _issupportmicrokey;
            }
        }

        public override BaseFunction MicroKeyFunction
        {
            get
            {
                return _microkeyfunction;
            }
        }

        public override List<string> Common_MicroKey_InputSourceList
        {
            get
            {
                return _common_microkey_inputsourcelist;
            }
        }

        public override IBehavior OSDBehaviorInstance
        {
            get
            {
                return _osdbehaviorinstance;
            }
        }

        public override SupportPosInfo IconPositionInfo
        {
            get
            {
                return _iconpositioninfo;
            }
        }

        public override List<PositionInfo> PositionInfoList
        {
            get
            {
                return _positioninfolist;
            }
        }

        public override int ScreenAssistanceMiddlePosX
        {
            get
            {
                return _screenassistancemiddleposx;
            }
        }

        public override int ScreenAssistanceMiddlePosY
        {
            get
            {
                return _screenassistancemiddleposy;
            }
        }

        public override List<CommandType> SyncMonitorStatusList
        {
            get
            {
                return _syncmonitorstatusList;
            }
        }

        public override ImageBrush StandardPageBackground
        {
            get
            {
                return _standardpagebackground;
            }
        }

        public override List<CommandType> SettingPageSupportCommandList
        {
            get
            {
                return _settingpagesupportcommandlist;
            }
        }

        public override List<string> NaviKeyItemSupportList
        {
            get
            {
                return _navikeyitemsupportlist;
            }
        }

        public override List<BaseHotkeySetting> HotKeyFunctionList
        {
            get
            {
                return _hotkeyfuncionlist;
            }
        }

        public override List<string> ScreenSizeList
        {
            get
            {
                return _screensizelist;
            }
        }

        public override List<string> ZoomInValueList
        {
            get
            {
                return _zoominvaluelist;
            }
        }

        public override List<CommandType> PIPPBPCheckCommandList
        {
            get
            {
                return _pippbpcheckcommandlist;
            }
        }

        public override List<CommandType> CheckMonitorStatusCommandList
        {
            get
            {
                return _checkmonitorcommandlist;
            }
        }

        public override bool IsSupportMysticLight
        {
            get
            {
                return _issupportMysticLight;
            }
        }

        public override bool IsSupportFirmWareUpdate
        {
            get
            {
                return _issupportFirmwareUpdate;
            }
        }

        /// <summary>
        /// Always returns null instead of an empty dictionary, so a consumer must check for null
        /// before reading it.
        /// </summary>
        public override Dictionary<CreatorModeType, string> ModifyStandardModeNameDictionary
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the maximum PIP position on the given PositionInfo in place, by PIP size. Each size
        /// step lowers X by 256 and Y by 108: 0 gives 3328/1404, 1 gives 3072/1296, 2 gives
        /// 2816/1188. Any other size leaves the object untouched. A null positionInfo throws only
        /// for sizes 0 to 2, since other sizes never touch it.
        /// </summary>
        public override void SyncPIPMaxLocationValue(PositionInfo positionInfo, int pipsize)
        {
            switch (pipsize)
            {
                case 0:
                    positionInfo.MaximumPosX = 3328;
                    positionInfo.MaximumPosY = 1404;
                    break;
                case 1:
                    positionInfo.MaximumPosX = 3072;
                    positionInfo.MaximumPosY = 1296;
                    break;
                case 2:
                    positionInfo.MaximumPosX = 2816;
                    positionInfo.MaximumPosY = 1188;
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// Builds a default profile for a mode. It starts from CreateProfileInfo(type), then sets
        /// CurMode and Perfessional.Mode to the same index, overrides a few image and professional
        /// values for that mode, and finally stamps the version, the file name and a Tag of "0".
        /// For example, HDR gets mode 4, brightness 100, contrast 60, sharpness 2, ContrastEnhance
        /// 1 and LocalDimming 1.
        /// </summary>
        public override ProfileInfo CreateDefaultModeTemplate(CreatorModeType type, string name)
        {
            ProfileInfo DefaultProfile = CreateProfileInfo(type);

            #region 標準模式
            #region 設定APP連動及顯示器最後個人化模式 User模式
            // Each case sets both mode fields to the same index, so the two always agree for a
            // recognized type. Any value a case does not set keeps what the ProfileInfo
            // constructor gave it.
            switch (type)
            {
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.User:
                    // User is the only mode with index 0 that also pins contrast, to 50.
                    DefaultProfile.CurMode.CmdValue = 0;
                    DefaultProfile.Perfessional.Mode.CmdValue = 0;
                    DefaultProfile.Image.Contrast.CmdValue = 50;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.AdobeRGB:
                    DefaultProfile.CurMode.CmdValue = 1;
                    DefaultProfile.Perfessional.Mode.CmdValue = 1;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.DCIP3:
                    DefaultProfile.CurMode.CmdValue = 2;
                    DefaultProfile.Perfessional.Mode.CmdValue = 2;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.sRGB:
                    DefaultProfile.CurMode.CmdValue = 3;
                    DefaultProfile.Perfessional.Mode.CmdValue = 3;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.HDR:
                    DefaultProfile.CurMode.CmdValue = 4;
                    DefaultProfile.Perfessional.Mode.CmdValue = 4;
                    DefaultProfile.Image.Brightness.CmdValue = 100;
                    DefaultProfile.Image.Contrast.CmdValue = 60;
                    DefaultProfile.Image.Sharpness.CmdValue = 2;
                    DefaultProfile.Perfessional.ContrastEnhance.CmdValue = 1;
                    DefaultProfile.Image.LocalDimming.CmdValue = 1;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.Cinema:
                    DefaultProfile.CurMode.CmdValue = 5;
                    DefaultProfile.Perfessional.Mode.CmdValue = 5;
                    DefaultProfile.Image.Brightness.CmdValue = 90;
                    DefaultProfile.Image.Contrast.CmdValue = 50;
                    DefaultProfile.Perfessional.ContrastEnhance.CmdValue = 1;
                    DefaultProfile.Image.LocalDimming.CmdValue = 1;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.Reader:
                    DefaultProfile.CurMode.CmdValue = 6;
                    DefaultProfile.Perfessional.Mode.CmdValue = 6;
                    DefaultProfile.Image.Brightness.CmdValue = 65;
                    DefaultProfile.Image.Contrast.CmdValue = 50;
                    DefaultProfile.Image.Sharpness.CmdValue = 3;
                    DefaultProfile.Image.ColorTemperauter.CmdValue = 1;
                    DefaultProfile.Image.LowBlueLight.CmdValue = 0;
                    break;


                case GamingMonitor.TabPage.PageFactory.CreatorModeType.BlackWhite:
                    DefaultProfile.CurMode.CmdValue = 7;
                    DefaultProfile.Perfessional.Mode.CmdValue = 7;
                    DefaultProfile.Image.Contrast.CmdValue = 50;
                    DefaultProfile.Image.Saturation_RGB.CmdValue = 0;
                    DefaultProfile.Image.Saturation_CMY.CmdValue = 0;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.DICOM:
                    DefaultProfile.CurMode.CmdValue = 8;
                    DefaultProfile.Perfessional.Mode.CmdValue = 8;
                    break;
                case GamingMonitor.TabPage.PageFactory.CreatorModeType.EyeCare:
                    DefaultProfile.CurMode.CmdValue = 9;
                    DefaultProfile.Perfessional.Mode.CmdValue = 9;
                    DefaultProfile.Image.Brightness.CmdValue = 50;
                    DefaultProfile.Image.Contrast.CmdValue = 50;
                    DefaultProfile.Image.Sharpness.CmdValue = 2;
                    DefaultProfile.Perfessional.ContrastEnhance.CmdValue = 1;
                    DefaultProfile.Image.ColorTemperauter.CmdValue = 0;//5000k
                    DefaultProfile.Image.LowBlueLight.CmdValue = 1;
                    break;
                // The three calibration modes are missing from _standardmodetypeslist but are
                // still handled here, taking indices 10 to 12 with brightness 50.
                case CreatorModeType.Calibration1:
                    DefaultProfile.CurMode.CmdValue = 10;
                    DefaultProfile.Perfessional.Mode.CmdValue = 10;
                    DefaultProfile.Image.Brightness.CmdValue = 50;
                    break;
                case CreatorModeType.Calibration2:
                    DefaultProfile.CurMode.CmdValue = 11;
                    DefaultProfile.Perfessional.Mode.CmdValue = 11;
                    DefaultProfile.Image.Brightness.CmdValue = 50;
                    break;
                case CreatorModeType.Calibration3:
                    DefaultProfile.CurMode.CmdValue = 12;
                    DefaultProfile.Perfessional.Mode.CmdValue = 12;
                    DefaultProfile.Image.Brightness.CmdValue = 50;
                    break;
                // Any type not listed leaves CurMode and Perfessional.Mode at their constructor
                // values.
                default:
                    break;
            }

            #endregion
            #endregion

            // The version comes from the inherited ProfileVersion. Tag is always "0", whatever the
            // mode type.
            DefaultProfile.Version = ProfileVersion;
            DefaultProfile.FileName = name;
            DefaultProfile.Tag = "0";
            return DefaultProfile;
        }

        /// <summary>
        /// Creates a new page control on every call: Standard maps to StandardPageControl_PS341WU
        /// and Custom maps to PageControl_PS341WU. Any other page type returns null, which the
        /// caller has to handle.
        /// </summary>
        public override UserControl CreatePageInstance(PageType pageType)
        {
            switch (pageType)
            {
                case PageType.Standard:
                    return new StandardPageControl_PS341WU();
                case PageType.Custom:
                    return new PageControl_PS341WU();
                default:
                    return null;
            }
        }

        public override void StandardProfileToValueDirector(ProfileInfo profile)
        {
        }

        /// <summary>
        /// Maps a generic command type to this model's command. Every target appears in one of this
        /// class's BaseItem lists; for example, CreatorMode becomes SwitchMode and SetPIPPBPSize
        /// becomes PIPPBPSize. Any type not listed returns None rather than the input, so a caller
        /// cannot tell an unmapped command from one that maps to None.
        /// </summary>
        public override CommandType CommandTypeConverter(CommandType commandType)
        {
            switch (commandType)
            {
                case CommandType.LowBlueLight:
                    return CommandType.DV_MODE;
                case CommandType.RGBSaturation:
                    return CommandType.UsbCType_Power;
                case CommandType.CMYSaturation:
                    return CommandType.Contrast;
                case CommandType.CreatorMode:
                    return CommandType.SwitchMode;
                case CommandType.RGBHMin:
                    return CommandType.AdjustHue;
                case CommandType.SetInformationTimeoutSelect:
                    return CommandType.InformationTimeoutSelect;
                case CommandType.SetAutoDetectRefreshRate:
                    return CommandType.AutoDetectRefreshRate;
                case CommandType.SetFirmWareVersionMajar:
                    return CommandType.FirmWareVersionMajar;
                case CommandType.SetFirmWareVersionSub:
                    return CommandType.FirmWareVersionSub;
                case CommandType.SetClearScreenPIP:
                    return CommandType.ClearScreenPIP;
                case CommandType.SetPIPPBPSize:
                    return CommandType.PIPPBPSize;
                case CommandType.GetpipInput_PS34WC://取得當前子母畫畫面輸入端 
                    return CommandType.PIPInputSource;
                case CommandType.SetPIPLocation:
                    return CommandType.PIPLocation;
                default:
                    return CommandType.None;
            }
        }

        /// <summary>
        /// Copies a source profile into a fresh User-type profile. It first copies the top-level
        /// metadata, then walks the five section objects by reflection. Plain values are assigned
        /// directly, while for BaseCmd values only CmdValue is copied into the new profile's own
        /// BaseCmd instance. Two groups are handled differently: the CreatorMode entry in the
        /// professional section is skipped, and the start-up entries in the global section are
        /// reset to 0.
        /// </summary>
        public override ProfileInfo SwitchProfileInfo(ProfileInfo SourceProfile)
        {
            ProfileInfo p = CreateProfileInfo();

            //Get all information in profile
            p.LinkAppList = SourceProfile.LinkAppList;
            // LinkAppList and these metadata values are assigned directly, not deep-copied.
            p.Version = SourceProfile.Version;
            p.FreeSyncStatus = SourceProfile.FreeSyncStatus;
            p.RefreshRateHz = SourceProfile.RefreshRateHz;
            p.HDRStatus = SourceProfile.HDRStatus;
            p.Type = SourceProfile.Type;

            p.CreatorModeType = SourceProfile.CreatorModeType;

            p.FileName = SourceProfile.FileName;

            p.Tag = SourceProfile.Tag;

            // Reads the value of every public property of the source profile, so a null property
            // value would throw at the GetType call below.
            foreach (PropertyInfo i in SourceProfile.GetType().GetProperties())
            {
                // Matches the exact runtime type, so only properties that are exactly BaseCmd are
                // skipped. Subclasses of BaseCmd fall through to the switch.
                if (i.GetValue(SourceProfile).GetType() == typeof(TabPage.Profile.Info.BaseCmd))
                    continue;

                // Compares names in uppercase, so only properties named Gaming, Perfessional,
                // Image, PIPPBP or Global (in any casing) are copied here. All others drop to the
                // default case and are ignored.
                switch (i.Name.ToUpperInvariant())
                {
                    case "GAMING":
                        PropertyInfo[] gaming_arrays = p.Gaming.GetType().GetProperties();
                        PropertyInfo[] sourcegaming_arrays = SourceProfile.Gaming.GetType().GetProperties();
                        for (int g = 0; g < sourcegaming_arrays.Length; ++g)
                        {
                            PropertyInfo sourceproperity = sourcegaming_arrays[g];
                            // A non-BaseCmd value is assigned by reference. Single requires
                            // exactly one property of that name on the target section, and throws
                            // otherwise.
                            if (sourceproperity.GetValue(SourceProfile.Gaming).GetType() != typeof(TabPage.Profile.Info.BaseCmd))
                                gaming_arrays.Single(x => x.Name == sourceproperity.Name).SetValue(p.Gaming, sourceproperity.GetValue(SourceProfile.Gaming));
                            else
                            {
                                // Copying only CmdValue keeps the target's own BaseCmd object and
                                // its other members. This assumes that object is not null.
                                TabPage.Profile.Info.BaseCmd _sourcebasecmd = (TabPage.Profile.Info.BaseCmd)sourceproperity.GetValue(SourceProfile.Gaming);

                                ((TabPage.Profile.Info.BaseCmd)gaming_arrays.Single(x => x.Name == sourceproperity.Name).GetValue(p.Gaming)).CmdValue = _sourcebasecmd.CmdValue;
                            }
                        }
                        break;

                    case "PERFESSIONAL":
                        PropertyInfo[] perfession_arrays = p.Perfessional.GetType().GetProperties();
                        PropertyInfo[] sourceperfession_arrays = SourceProfile.Perfessional.GetType().GetProperties();
                        for (int g = 0; g < sourceperfession_arrays.Length; ++g)
                        {
                            PropertyInfo sourceproperity = sourceperfession_arrays[g];
                            // Uses the same exact-type test as the gaming section, so subclasses
                            // of BaseCmd are assigned by reference.
                            if (sourceproperity.GetValue(SourceProfile.Perfessional).GetType() != typeof(TabPage.Profile.Info.BaseCmd))
                                perfession_arrays.Single(x => x.Name == sourceproperity.Name).SetValue(p.Perfessional, sourceproperity.GetValue(SourceProfile.Perfessional));
                            else
                            {
                                TabPage.Profile.Info.BaseCmd _sourcebasecmd = (TabPage.Profile.Info.BaseCmd)sourceproperity.GetValue(SourceProfile.Perfessional);

                                // Skipping here leaves the new profile's CreatorMode value at what
                                // CreateProfileInfo set.
                                if (_sourcebasecmd.CmdType == CommandType.CreatorMode)//先排除 當模式為CreatorMode
                                    continue;

                                ((TabPage.Profile.Info.BaseCmd)perfession_arrays.Single(x => x.Name == sourceproperity.Name).GetValue(p.Perfessional)).CmdValue = _sourcebasecmd.CmdValue;
                            }

                        }
                        break;

                    case "IMAGE":
                        PropertyInfo[] image_arrays = p.Image.GetType().GetProperties();
                        PropertyInfo[] sourceimage_arrays = SourceProfile.Image.GetType().GetProperties();
                        for (int g = 0; g < sourceimage_arrays.Length; ++g)
                        {
                            PropertyInfo sourceproperity = sourceimage_arrays[g];
                            // Same pattern as the gaming section: plain values are assigned, and
                            // BaseCmd values pass over only their CmdValue.
                            if (sourceproperity.GetValue(SourceProfile.Image).GetType() != typeof(TabPage.Profile.Info.BaseCmd))
                                image_arrays.Single(x => x.Name == sourceproperity.Name).SetValue(p.Image, sourceproperity.GetValue(SourceProfile.Image));
                            else
                            {
                                TabPage.Profile.Info.BaseCmd _sourcebasecmd = (TabPage.Profile.Info.BaseCmd)sourceproperity.GetValue(SourceProfile.Image);

                                ((TabPage.Profile.Info.BaseCmd)image_arrays.Single(x => x.Name == sourceproperity.Name).GetValue(p.Image)).CmdValue = _sourcebasecmd.CmdValue;
                            }

                        }
                        break;

                    case "PIPPBP":
                        PropertyInfo[] pippbp_arrays = p.PIPPBP.GetType().GetProperties();
                        PropertyInfo[] sourcepippbp_arrays = SourceProfile.PIPPBP.GetType().GetProperties();
                        for (int g = 0; g < sourcepippbp_arrays.Length; ++g)
                        {
                            PropertyInfo sourceproperity = sourcepippbp_arrays[g];
                            // Same pattern again: any property missing from the target section
                            // makes Single throw.
                            if (sourceproperity.GetValue(SourceProfile.PIPPBP).GetType() != typeof(TabPage.Profile.Info.BaseCmd))
                                pippbp_arrays.Single(x => x.Name == sourceproperity.Name).SetValue(p.PIPPBP, sourceproperity.GetValue(SourceProfile.PIPPBP));
                            else
                            {
                                TabPage.Profile.Info.BaseCmd _sourcebasecmd = (TabPage.Profile.Info.BaseCmd)sourceproperity.GetValue(SourceProfile.PIPPBP);

                                ((TabPage.Profile.Info.BaseCmd)pippbp_arrays.Single(x => x.Name == sourceproperity.Name).GetValue(p.PIPPBP)).CmdValue = _sourcebasecmd.CmdValue;
                            }

                        }
                        break;

                    case "GLOBAL":
                        PropertyInfo[] global_arrays = p.Global.GetType().GetProperties();
                        PropertyInfo[] sourceglobal_arrays = SourceProfile.Global.GetType().GetProperties();
                        for (int g = 0; g < sourceglobal_arrays.Length; ++g)
                        {
                            PropertyInfo sourceproperity = sourceglobal_arrays[g];
                            if (sourceproperity.GetValue(SourceProfile.Global).GetType() != typeof(TabPage.Profile.Info.BaseCmd))
                                global_arrays.Single(x => x.Name == sourceproperity.Name).SetValue(p.Global, sourceproperity.GetValue(SourceProfile.Global));
                            else
                            {
                                TabPage.Profile.Info.BaseCmd _sourcebasecmd = (TabPage.Profile.Info.BaseCmd)sourceproperity.GetValue(SourceProfile.Global);
                                var _basecmd = ((TabPage.Profile.Info.BaseCmd)global_arrays.Single(x => x.Name == sourceproperity.Name).GetValue(p.Global));

                                // StartUpMode and PowerOnInputSource always become 0 in the copy,
                                // whatever the source held. All other global commands keep the
                                // source's CmdValue.
                                if (_sourcebasecmd.CmdType == CommandType.StartUpMode || _sourcebasecmd.CmdType == CommandType.PowerOnInputSource)
                                    _basecmd.CmdValue = 0;  //關閉、上次調整
                                else
                                    _basecmd.CmdValue = _sourcebasecmd.CmdValue;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }

            return p;
        }

        /// <summary>
        /// The parameterless overload always uses the User mode type. Both overloads pair the type
        /// with the inherited _model.
        /// </summary>
        public override ProfileInfo CreateProfileInfo()
        {
            return new ProfileInfo(CreatorModeType.User, _model);
        }

        public override ProfileInfo CreateProfileInfo(CreatorModeType type)
        {
            return new ProfileInfo(type, _model);
        }
        #endregion
    }
}
