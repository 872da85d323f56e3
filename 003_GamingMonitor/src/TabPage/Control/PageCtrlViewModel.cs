/*
 * Turns actions on the monitor control page into monitor commands and keeps CurProfile, a
 * ProfileInfo made of BaseCmd values, in step with what the monitor reports. Commands leave by
 * three routes. Some are sent at once through the MonitorCtrlUnit singleton. Others wait in
 * one-slot local and remote queues, filled by ChangeCMD or ChangeRemoteCMD and flushed by
 * SendCommands or the CheckSending methods. The rest are status reads; the control unit's status
 * events carry read-back command lists, which the handlers here write into the profile before
 * relaying them to the view. Sent values are replayed through UpdateBehavior, which stores them in
 * the profile and hands them to the OSDCoordinator. Init must run after CurProfile is assigned and
 * before any member that touches the control unit, and Close removes the same handlers. IsApplying
 * is set by the apply methods and cleared by the completion events; while it is set, SendCMD and
 * the mode hotkey do nothing.
 */
using GamingMonitor.Helper;
using GamingMonitor.Interface;
using GamingMonitor.Monitor;
using GamingMonitor.Monitor.DeviceDetector;
using GamingMonitor.Monitor.IconOnScreen;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.MutilLanguage;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GamingMonitor.TabPage.Control
{
    /// <summary>
    /// View model for the control page. It mirrors the current profile, queues and sends monitor
    /// commands, and relays control-unit events to the view. The open page's view model is the
    /// micro key's handler for the OSD functions.
    /// </summary>
    public class PageCtrlViewModel : INotifyPropertyChanged, IMicroKey
    {
        #region page init 
        /// <summary>
        /// Tags the set waiting in a queue. A Value set is sent as it was queued, and
        /// CheckSendingCmdStatus then replays each of its commands through UpdateBehavior. A
        /// Profile set is thrown away at send time and rebuilt from the profile's BuildSpecialCMDs,
        /// with position and sensor commands put in front of it by the CheckSending methods. None
        /// marks a queue emptied by ClearCMD or ClearRemoteCMD.
        /// </summary>
        public enum ChangeCmdType
        {
            None = 0,
            Value = 1,
            Profile = 2,
        }

        /// <summary>
        /// Fetched in Init, not in the constructor, so FreeSyncEnabled, the icon position
        /// properties and every send or read method throw a null reference until Init has run.
        /// </summary>
        MonitorCtrlUnit monitorCtrlUnit;
        /// <summary>
        /// Fetched in Init; its conversion-done event rechecks the crosshair buttons.
        /// </summary>
        ProfileConverter pConvert;
        /// <summary>
        /// Set to true by GetModeSetting, ApplyModeSetting and ApplyProfileSetting. Cleared by the
        /// apply-done and after-checking-profile handlers, local and remote. While it is true,
        /// SendCMD drops its command and the mode hotkey handler does nothing. Other send paths,
        /// such as ChangeProfileValue, StartCrosshair or SetFPSCounter, ignore it.
        /// </summary>
        bool IsApplying = false;
        /// <summary>
        /// Singleton taken in the constructor; most methods ask it for the current model and UART
        /// version on every call instead of caching them.
        /// </summary>
        DeviceCoordinator deviceCoordinator;
        /// <summary>
        /// Fetched in Init; RestoreDefault asks it for the default profile matching CurProfile's
        /// creator mode type and file name.
        /// </summary>
        PageUnit pageUnit;
        /// <summary>
        /// Fetched in Init; UpdateBehavior and UpdateSendingCmds pass every replayed value to it.
        /// </summary>
        OSDCoordinator osdCoordinator;
        /// <summary>
        /// Its detection event is relayed as OnDeviceDetect between Init and Close.
        /// </summary>
        private MonitorDetector monitorDetector;
        private bool audioEnable;
        /// <summary>
        /// Set by AudioAndDisplayEnable together with the Enabled flags of the profile's
        /// AudioSwitch and DisplaySwitch commands, so the view's audio control follows the same
        /// rule as those commands.
        /// </summary>
        public bool AudioEnable
        {
            get { return audioEnable; }
            set
            {
                audioEnable = value;
                OnPropertyChanged("AudioEnable");
            }
        }


        private int standardBtnHeight = 63;
        /// <summary>
        /// Starts at 63 and changes through SetStandardBtnHeight, which goes through this setter so
        /// the view is notified.
        /// </summary>
        public int StandardBtnHeight
        {
            get { return standardBtnHeight; }
            set
            {
                standardBtnHeight = value;
                OnPropertyChanged("StandardBtnHeight");
            }
        }

        private bool hdrVisible;
        /// <summary>
        /// Changed through SetHDRVisible, which goes through this setter so the change is
        /// announced.
        /// </summary>
        public bool HDRVisible
        {
            get { return hdrVisible; }
            set
            {
                hdrVisible = value;

                OnPropertyChanged("HDRVisible");
            }
        }

        private bool pipEnabled = true;
        /// <summary>
        /// View-level flags that start as true. They are separate from the PIPEnabled and
        /// PBPEnabled flags on CurProfile.PIPPBP, which CheckPIPPBPEnabled and CheckPIPPBPSelected
        /// work with.
        /// </summary>
        public bool PIPEnabled
        {
            get
            {
                return pipEnabled;
            }
            set
            {
                pipEnabled = value;
                OnPropertyChanged("PIPEnabled");
            }
        }

        private bool pbpEnabled = true;
        public bool PBPEnabled
        {
            get
            {
                return pbpEnabled;
            }
            set
            {
                pbpEnabled = value;
                OnPropertyChanged("PBPEnabled");
            }
        }

        /// <summary>
        /// Has no backing field: the getter and the setter both go straight to MonitorCtrlUnit, so
        /// the property needs Init to have run. The setter raises the change after handing the
        /// value to the unit.
        /// </summary>
        public bool FreeSyncEnabled
        {
            get
            {
                return monitorCtrlUnit.GetFreeSyncEnabled();
            }
            set
            {
                monitorCtrlUnit.SetFreeSyncEnabled(value);
                OnPropertyChanged("FreeSyncEnabled");
            }
        }

        /// <summary>
        /// Starts as the localized Start text.
        /// </summary>
        private string crosshairBtnText = LanguageProvider.FindString(LanguageProvider.ResourceType.Start);
        public string CrosshairBtnText
        {
            get { return crosshairBtnText; }
            set
            {
                crosshairBtnText = value;
                OnPropertyChanged("CrosshairBtnText");
            }
        }

        /// <summary>
        /// Fixed choices in display order. The last entry is a literal, not a localized string, so
        /// it reads the same in every language.
        /// </summary>
        private List<string> nightvisionList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Normal),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Strong),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Strongest),
            "A.I."
        };
        public List<string> NightvisionList { get { return nightvisionList; } }

        /// <summary>
        /// Fixed choices from off to the strongest level, localized when the object is built.
        /// </summary>
        private List<string> contrastEnhanceList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Weak),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Medium),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Strong),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Strongest)
        };
        public List<string> ContrastEnhanceList { get { return contrastEnhanceList; } }

        private List<string> responseTimeList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.Normal),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Fast),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Fastest)
        };
        /// <summary>
        /// Three localized speed choices. IsSupportResponseTime tells the view whether the
        /// connected UART version offers them at all.
        /// </summary>
        public List<string> ResponseTimeList
        {
            get { return responseTimeList; }
            set
            {
                responseTimeList = value;
                OnPropertyChanged("ResponseTimeList");
            }
        }

        /// <summary>
        /// 0:Auto, 1:4:3, 2:16:9, 3:21:9, 4:1:1
        /// </summary>
        private List<string> screenSize34List = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.Auto),
            "4:3",
            "16:9",
            "21:9",
            "1:1"
        };

        /// <summary>
        /// Default choices. UpdateUI_ScreenSize replaces them with the model's own ScreenSizeList
        /// when a function table exists for CurrentModel.
        /// </summary>
        private List<string> screenSizeList = new List<string>()
        {
            "19\"",
            "24\"",
            "4:3",
            "16:9"
        };
        public List<string> ScreenSizeList
        {
            get { return screenSizeList; }
            set
            {
                screenSizeList = value;
                OnPropertyChanged("ScreenSizeList");
            }
        }

        /// <summary>
        /// Maps an aspect label to the value stored in AspectRatio. The stored values run opposite
        /// to the label order in aspectRatioList: 4:3 is stored as 1 but is at position 0.
        /// ConvertBackAspectRatio swaps them back, so a stored 1 gives position 0 and a stored 0
        /// gives position 1.
        /// </summary>
        private Dictionary<string, int> AspectRatioDictionary = new Dictionary<string, int>()
        {
            { "4:3", 1 },
            { "16:9", 0 },
        };

        /// <summary>
        /// Choices in the order the view shows them; see AspectRatioDictionary for the value each
        /// one stores.
        /// </summary>
        private List<string> aspectRatioList = new List<string>()
        {
            "4:3",
            "16:9"
        };
        public List<string> AspectRatioList
        {
            get { return aspectRatioList; }
            set
            {
                aspectRatioList = value;
                OnPropertyChanged("AspectRatioList");
            }
        }

        /// <summary>
        /// Four-entry list with Customization at index 3, the index at which SetColorTemperauter
        /// sends ColorAll instead of the temperature command. The ColorTemperatureList property
        /// returns one of the creatorosd lists, not this one.
        /// </summary>
        private List<string> colorTemperatureList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.Normal),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Cool),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Warm),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Customization)
        };

        /// <summary>
        /// Chooses the list by asking the device coordinator for the model on every access. The two
        /// DESIGNREVISIONARTIST models get the Kelvin list; every other model, including
        /// DESIGNPROARTIST, gets the Standard and Customization pair. The setter writes whichever
        /// field the current model selects.
        /// </summary>
        public List<string> ColorTemperatureList
        {
            get
            {
                switch((SupportModels)deviceCoordinator.GetCurrentModel())
                {
                    case SupportModels.Model_X41_DESIGNREVISIONARTIST:
                    case SupportModels.Model_X41X_DESIGNREVISIONARTIST:
                        {
                            return creatorosdcolorTemperatureNoStandardList;
                        }
                    case SupportModels.Model_X41_DESIGNPROARTIST:
                        {
                            return creatorosdcolorTemperatureList;
                        }
                    default:
                        return creatorosdcolorTemperatureList;
                }
                        
            }
            set
            {
                switch ((SupportModels)deviceCoordinator.GetCurrentModel())
                {
                    case SupportModels.Model_X41_DESIGNREVISIONARTIST:
                    case SupportModels.Model_X41X_DESIGNREVISIONARTIST:
                        {
                            creatorosdcolorTemperatureNoStandardList = value;
                            break;
                        }
                    case SupportModels.Model_X41_DESIGNPROARTIST:
                        {
                            creatorosdcolorTemperatureList = value;
                            break;
                        }
                    default:
                        creatorosdcolorTemperatureList = value;
                        break;
                }

                OnPropertyChanged("ColorTemperatureList");
            }
        }

        /// <summary>
        /// Two-entry list used for every model except the two DESIGNREVISIONARTIST models.
        /// </summary>
        private List<string> creatorosdcolorTemperatureList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.Standard),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Customization)
        };

        /// <summary>
        /// Model_X41_DESIGNREVISIONARTIST
        /// </summary>
        private List<string> creatorosdcolorTemperatureNoStandardList = new List<string>()
        {
            "5000K",
            "5500K",
            "6500K",
            "7500K",
            "9300K",
            "10000K",
            LanguageProvider.FindString(LanguageProvider.ResourceType.Customization)
        };

        /// <summary>
        /// Fallback choices. The ZoomInLocationList getter overwrites this field with the model's
        /// ZoomInValueList whenever a function table exists for CurrentModel.
        /// </summary>
        List<string> _zoominlocationlist = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Center),
            LanguageProvider.FindString(LanguageProvider.ResourceType.LeftTop),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RightTop),
            LanguageProvider.FindString(LanguageProvider.ResourceType.LeftBottom),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RightBottom)
        };
        /// <summary>
        /// Each read looks up the function table for CurrentModel again, so a list given to the
        /// setter survives only while the model has no table.
        /// </summary>
        public List<string> ZoomInLocationList
        {
            get
            {
                BaseMonitorFunctions basefunction = MonitorFunctionsUtil.GetModelFunctions(CurrentModel);
                if (basefunction != null)
                    _zoominlocationlist = basefunction.ZoomInValueList;
                return _zoominlocationlist;
            }
            set
            {
                _zoominlocationlist = value;
                OnPropertyChanged("ZoomInLocationList");
            }
        }

        /// <summary>
        /// Initial four corners. UpdateUI replaces the list through ChangeDifferentLocList and adds
        /// a fifth Customize entry at index 4 when IconPositionFactory supports the model. Location
        /// value 4 is the one at which the send paths add custom position commands.
        /// </summary>
        List<string> osdShowLocList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.LeftTop),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RightTop),
            LanguageProvider.FindString(LanguageProvider.ResourceType.LeftBottom),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RightBottom)
        };
        public List<string> OSDShowLocList
        {
            get { return osdShowLocList; }
            set
            {
                osdShowLocList = value;
                OnPropertyChanged("OSDShowLocList");
            }
        }

        /// <summary>
        /// UpdateUI_PIPPBPSource replaces this list with a four-entry one ending in Type-C.
        /// </summary>
        List<string> inputSourceList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI1),
            LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI2),
            LanguageProvider.FindString(LanguageProvider.ResourceType.DisplayPort)
        };
        public List<string> InputSourceList
        {
            get { return inputSourceList; }
            set
            {
                inputSourceList = value;
                OnPropertyChanged("InputSourceList");
            }
        }

        /// <summary>
        /// Icon buttons used below UART version 7. Tags run from 1 to 9 and equal the crosshair
        /// number, so UpdateUI_Crosshair checks the button at number - 1, and a Tag parsed by
        /// SetCrosshair(string) gives the number the profile stores.
        /// </summary>
        private ObservableCollection<BaseRadioBtn> crosshairList = new ObservableCollection<BaseRadioBtn>()
        {
            new BaseRadioBtn()
            {
                Tag = "1",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_2.png"))),
                ToolTipString = "Ruler on center"
            },
            new BaseRadioBtn()
            {
                Tag = "2",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_1.png"))),
                ToolTipString = "Ruler on corner"
            },
            new BaseRadioBtn()
            {
                Tag = "3",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_3.png"))),
                ToolTipString = "Scale Vertical"
            },
            new BaseRadioBtn()
            {
                Tag = "4",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_4.png"))),
                ToolTipString = "Scale Horizontal"
            },
            new BaseRadioBtn()
            {
                Tag = "5",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_6.png"))),
                ToolTipString = "Reference Line Vertical"
            },
            new BaseRadioBtn()
            {
                Tag = "6",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_5.png"))),
                ToolTipString = "Reference Line Horizontal"
            },
            new BaseRadioBtn()
            {
                Tag = "7",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_7.png"))),
                ToolTipString = "Display Grid"
            },
            new BaseRadioBtn()
            {
                Tag = "8",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_8.png"))),
                ToolTipString = "Rule of Thirds"
            },
            new BaseRadioBtn()
            {
                Tag = "9",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImages/crosshair_icon_9.png"))),
                ToolTipString = "3D Motion Sickness assistance"
            }
        };
        /// <summary>
        /// Icon buttons used from UART version 7. Tags are crosshair numbers. Tag 1 and Tag 3 are
        /// the first numbers of the pairs 1–2 and 3–4, which share the first and the second icon.
        /// Tags 5 to 12 reach icons 2 to 9 as number - 3. This is the same mapping
        /// UpdateUI_Crosshair and GetKeySubValues use, so with these ten icons crosshair numbers up
        /// to 12 have a button.
        /// </summary>
        private ObservableCollection<BaseRadioBtn> designscreenassistanceIcons = new ObservableCollection<BaseRadioBtn>()
        {
            new BaseRadioBtn()
            {
                Tag = "1",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_2.png"))),
                ToolTipString = "Ruler on center"
            },
            new BaseRadioBtn()
            {
                Tag = "3",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_1.png"))),
                ToolTipString = "Ruler on corner"
            },
            new BaseRadioBtn()
            {
                Tag = "5",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_3.png"))),
                ToolTipString = "Scale Vertical"
            },
            new BaseRadioBtn()
            {
                Tag = "6",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_4.png"))),
                ToolTipString = "Scale Horizontal"
            },
            new BaseRadioBtn()
            {
                Tag = "7",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_6.png"))),
                ToolTipString = "Reference Line Vertical"
            },
            new BaseRadioBtn()
            {
                Tag = "8",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_5.png"))),
                ToolTipString = "Reference Line Horizontal"
            },
            new BaseRadioBtn()
            {
                Tag = "9",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_7.png"))),
                ToolTipString = "Grid Line"
            },
            new BaseRadioBtn()
            {
                Tag = "10",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_10.png"))),
                ToolTipString = "Grid Point"
            },
            new BaseRadioBtn()
            {
                Tag = "11",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_8.png"))),
                ToolTipString = "Rule of Thirds"
            },
            new BaseRadioBtn()
            {
                Tag = "12",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_9.png"))),
                ToolTipString = "3D Motion Sickness assistance"
            }
        };
        /// <summary>
        /// A separate five-icon set with Tags 1 to 5. GameScreenAssistanceList exposes it;
        /// CrosshairList never returns it.
        /// </summary>
        private ObservableCollection<BaseRadioBtn> gamescreenassistanceIcons = new ObservableCollection<BaseRadioBtn>()
        {
            new BaseRadioBtn()
            {
                Tag = "1",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_game_1.png"))),
                ToolTipString = "Ruler on center"
            },
            new BaseRadioBtn()
            {
                Tag = "2",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_game_2.png"))),
                ToolTipString = "Ruler on corner"
            },
            new BaseRadioBtn()
            {
                Tag = "3",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_game_3.png"))),
                ToolTipString = "Scale Vertical"
            },
            new BaseRadioBtn()
            {
                Tag = "4",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_game_4.png"))),
                ToolTipString = "Scale Horizontal"
            },
            new BaseRadioBtn()
            {
                Tag = "5",
                Background = new ImageBrush(new BitmapImage(new Uri("pack://application:,,,/CreatorOSD;component/TabPage/Resources/Images/CreatorImagesV2/crosshair_icon_game_5.png"))),
                ToolTipString = "Reference Line Vertical"
            }
        };

        public ObservableCollection<BaseRadioBtn> GameScreenAssistanceList
        {
            get { return gamescreenassistanceIcons; }
            set
            {
                gamescreenassistanceIcons = value;
                OnPropertyChanged("GameScreenAssistanceList");
            }
        }

        /// <summary>
        /// Chooses the icon set by the UART version on every read. This keeps the list the view
        /// binds and the index rules in UpdateUI_Crosshair on the same set. The setter writes
        /// whichever field the current version selects.
        /// </summary>
        public ObservableCollection<BaseRadioBtn> CrosshairList
        {
            get
            {
                if (deviceCoordinator.GetUARTVersion() >= 7)
                {
                    return designscreenassistanceIcons;
                }
                return crosshairList;
            }
            set
            {
                if (deviceCoordinator.GetUARTVersion() >= 7)
                {
                    designscreenassistanceIcons = value;
                }
                else
                {
                    crosshairList = value;
                }
                OnPropertyChanged("CrosshairList");
            }
        }

        private ProfileInfo curProfile;
        /// <summary>
        /// Must be set before Init, which reads its FileName. Almost every method reads or writes
        /// its BaseCmd values, so assigning a new profile sends all later commands and event
        /// write-backs to the new one.
        /// </summary>
        public ProfileInfo CurProfile
        {
            get { return curProfile; }
            set
            {
                curProfile = value;
                OnPropertyChanged("CurProfile");
            }
        }

        private List<BaseRadioBtn> crosshairs;
        public List<BaseRadioBtn> Crosshairs
        {
            get { return crosshairs; }
            set
            {
                crosshairs = value;
                OnPropertyChanged("Crosshairs");
            }
        }

        List<string> pipSizeList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.SmallSize),
            LanguageProvider.FindString(LanguageProvider.ResourceType.MediumSize),
            LanguageProvider.FindString(LanguageProvider.ResourceType.LargeSize)
        };
        public List<string> PIPSizeList
        {
            get { return pipSizeList; }
            set
            {
                pipSizeList = value;
                OnPropertyChanged("PIPSizeList");
            }
        }

        private Visibility _colorpanelvisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed.
        /// </summary>
        public Visibility ColorPanelVisibility
        {
            get { return _colorpanelvisibility; }
            set
            {
                _colorpanelvisibility = value;
                OnPropertyChanged("ColorPanelVisibility");
            }
        }

        private int _colortemperaturesettingselectindex = 0;
        /// <summary>
        /// Starts at 0.
        /// </summary>
        public int ColorTemperatureSettingSelectIndex
        {
            get { return _colortemperaturesettingselectindex; }
            set
            {
                _colortemperaturesettingselectindex = value;
                OnPropertyChanged("ColorTemperatureSettingSelectIndex");
            }
        }

        /// <summary>
        /// Fixed gamma choices as display strings.
        /// </summary>
        private List<string> _gammalist = new List<string>()
        {
            "1.8",
            "2.0",
            "2.2",
            "2.4",
            "2.6"
        };
        public List<string> GammaList
        {
            get { return _gammalist; }
            set
            {
                _gammalist = value;
                OnPropertyChanged("GammaList");
            }
        }

        private Saturation_Hue_Color _saturationcolor = new Saturation_Hue_Color();
        /// <summary>
        /// Holds the component values that UpdateSatuarationHueColorValue packs into Saturation_RGB
        /// and Saturation_CMY. HueColor below plays the same part for Hue_RGB and Hue_CMY.
        /// </summary>
        public Saturation_Hue_Color SaturationColor
        {
            get { return _saturationcolor; }
            set
            {
                _saturationcolor = value;
                OnPropertyChanged("SaturationColor");
            }
        }
        private Saturation_Hue_Color _huecolor = new Saturation_Hue_Color();
        public Saturation_Hue_Color HueColor
        {
            get { return _huecolor; }
            set
            {
                _huecolor = value;
                OnPropertyChanged("HueColor");
            }
        }

        private bool _issupportresponsetime = true;
        /// <summary>
        /// UpdateUI sets it to false for UART versions 16 and 0 by writing the field directly, so
        /// that change raises no notification.
        /// </summary>
        public bool IsSupportResponseTime
        {
            get { return _issupportresponsetime; }
            set
            {
                _issupportresponsetime = value;
                OnPropertyChanged("IsSupportResponseTime");
            }
        }

        private bool onPositionSetting;
        /// <summary>
        /// SendPositionCMD sets it to true each time it sends a position.
        /// </summary>
        public bool OnPositionSetting
        {
            get { return onPositionSetting; }
            set
            {
                onPositionSetting = value;
                OnPropertyChanged("OnPositionSetting");
            }
        }

        /// <summary>
        /// Asks MonitorCtrlUnit whether the current model allows a custom position for the screen
        /// assistance icon. The two properties after it return the largest X and Y the unit
        /// accepts. The same three queries repeat below for the alarm clock, PIP and refresh rate
        /// icons.
        /// </summary>
        public bool ScreenAssistancePosEnable
        {
            get
            {
                return monitorCtrlUnit.IsCustomPositionSupport((SupportModels)deviceCoordinator.GetCurrentModel(), CommandType.ScreenAssistanceSetting);
            }
        }

        public int ScreenAssistancePosXMax
        {
            get
            {
                return monitorCtrlUnit.IconPosXMaximum(CommandType.ScreenAssistanceSetting);
            }
        }

        public int ScreenAssistancePosYMax
        {
            get
            {
                return monitorCtrlUnit.IconPosYMaximum(CommandType.ScreenAssistanceSetting);
            }
        }

        /// <summary>
        /// The getter reads the position MonitorCtrlUnit stores per profile and icon type. The
        /// setter writes that store, copies the value into the profile's Gaming settings and raises
        /// the change, so both places hold the same number. Nothing is clamped here; OnSetIconPosX
        /// does the clamping.
        /// </summary>
        public int ScreenAssistancePosX
        {
            get
            {
                return monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.ScreenAssistanceSetting);
            }
            set
            {
                monitorCtrlUnit.SetIconPosX(CurProfile, CommandType.ScreenAssistanceSetting, value);
                CurProfile.Gaming.ScreenAssistancePX = value;
                OnPropertyChanged("ScreenAssistancePosX");
            }
        }

        /// <summary>
        /// Y counterpart of ScreenAssistancePosX, mirrored into ScreenAssistancePY.
        /// </summary>
        public int ScreenAssistancePosY
        {
            get
            {
                return monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.ScreenAssistanceSetting);
            }
            set
            {
                monitorCtrlUnit.SetIconPosY(CurProfile, CommandType.ScreenAssistanceSetting, value);
                CurProfile.Gaming.ScreenAssistancePY = value;
                OnPropertyChanged("ScreenAssistancePosY");
            }
        }

        public bool AlarmClockPosEnable
        {
            get
            {
                return monitorCtrlUnit.IsCustomPositionSupport((SupportModels)deviceCoordinator.GetCurrentModel(), CommandType.GameTimerCounterLocation);
            }
        }

        public int AlarmClockPosXMax
        {
            get
            {
                return monitorCtrlUnit.IconPosXMaximum(CommandType.GameTimerCounterLocation);
            }
        }

        public int AlarmClockPosYMax
        {
            get
            {
                return monitorCtrlUnit.IconPosYMaximum(CommandType.GameTimerCounterLocation);
            }
        }

        /// <summary>
        /// Same pattern as ScreenAssistancePosX, keyed by GameTimerCounterLocation and mirrored
        /// into AlarmClockPX; AlarmClockPosY mirrors into AlarmClockPY.
        /// </summary>
        public int AlarmClockPosX
        {
            get
            {
                return monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.GameTimerCounterLocation);
            }
            set
            {
                monitorCtrlUnit.SetIconPosX(CurProfile, CommandType.GameTimerCounterLocation, value);
                CurProfile.Gaming.AlarmClockPX = value;
                OnPropertyChanged("AlarmClockPosX");
            }
        }

        public int AlarmClockPosY
        {
            get
            {
                return monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.GameTimerCounterLocation);
            }
            set
            {
                monitorCtrlUnit.SetIconPosY(CurProfile, CommandType.GameTimerCounterLocation, value);
                CurProfile.Gaming.AlarmClockPY = value;
                OnPropertyChanged("AlarmClockPosY");
            }
        }


        /// <summary>
        /// Custom PIP position support for the current model, asked of the control unit under
        /// PIP_PBPLocation.
        /// </summary>
        public bool PIPPosEnable
        {
            get
            {
                return monitorCtrlUnit.IsCustomPositionSupport((SupportModels)deviceCoordinator.GetCurrentModel(), CommandType.PIP_PBPLocation);
            }
        }

        public int PIPPosXMax
        {
            get
            {
                return monitorCtrlUnit.IconPosXMaximum(CommandType.PIP_PBPLocation);
            }
        }

        public int PIPPosYMax
        {
            get
            {
                return monitorCtrlUnit.IconPosYMaximum(CommandType.PIP_PBPLocation);
            }
        }

        /// <summary>
        /// Holds the X position before any scaling. SendPositionCMD and the DESIGNREVISIONARTIST
        /// branch of the audio and display status handler double it when they build the command;
        /// BuildPositionCMD and the DESIGNPROARTIST branch send it as it is. Mirrored into
        /// PIPPBP.PIPCustomLocationPX, and the Y property into PIPCustomLocationPY.
        /// </summary>
        public int PIPPosX
        {
            get
            {
                return monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.PIP_PBPLocation);
            }
            set
            {
                monitorCtrlUnit.SetIconPosX(CurProfile, CommandType.PIP_PBPLocation, value);
                CurProfile.PIPPBP.PIPCustomLocationPX = value;
                OnPropertyChanged("PIPPosX");
            }
        }

        public int PIPPosY
        {
            get
            {
                return monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.PIP_PBPLocation);
            }
            set
            {
                monitorCtrlUnit.SetIconPosY(CurProfile, CommandType.PIP_PBPLocation, value);
                CurProfile.PIPPBP.PIPCustomLocationPY = value;
                OnPropertyChanged("PIPPosY");
            }
        }
        /// <summary>
        /// Custom position support for the FPS counter icon, keyed by FPSCounterLocation.
        /// </summary>
        public bool RefreshRatePosEnable
        {
            get
            {
                return monitorCtrlUnit.IsCustomPositionSupport((SupportModels)deviceCoordinator.GetCurrentModel(), CommandType.FPSCounterLocation);
            }
        }

        public int RefreshRatePosXMax
        {
            get
            {
                return monitorCtrlUnit.IconPosXMaximum(CommandType.FPSCounterLocation);
            }
        }

        public int RefreshRatePosYMax
        {
            get
            {
                return monitorCtrlUnit.IconPosYMaximum(CommandType.FPSCounterLocation);
            }
        }

        /// <summary>
        /// Mirrored into Gaming.RefreshRatePX; RefreshRatePosY mirrors into RefreshRatePY.
        /// </summary>
        public int RefreshRatePosX
        {
            get
            {
                return monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.FPSCounterLocation);
            }
            set
            {
                monitorCtrlUnit.SetIconPosX(CurProfile, CommandType.FPSCounterLocation, value);
                CurProfile.Gaming.RefreshRatePX = value;
                OnPropertyChanged("RefreshRatePosX");
            }
        }

        public int RefreshRatePosY
        {
            get
            {
                return monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.FPSCounterLocation);
            }
            set
            {
                monitorCtrlUnit.SetIconPosY(CurProfile, CommandType.FPSCounterLocation, value);
                CurProfile.Gaming.RefreshRatePY = value;
                OnPropertyChanged("RefreshRatePosY");
            }
        }

        /// <summary>
        /// Snapshots of each icon's position. They are taken whenever that icon's position commands
        /// are built or sent, in the audio and display status handler for PIP, and when
        /// UpdateIconPos reloads everything. PrePIPPosX always holds the undoubled X.
        /// </summary>
        public int PreScreenAssistancePosX;
        public int PreScreenAssistancePosY;

        public int PreAlarmClockPosX;
        public int PreAlarmClockPosY;

        public int PrePIPPosX;
        public int PrePIPPosY;

        public int PreRefreshRatePosX;
        public int PreRefreshRatePosY;

        private int _screenassistance_rulercentericontemp = 0;
        /// <summary>
        /// Zero means not set. SetScreenAssistanceOfRulerVale replaces 0 with 1 for the center
        /// ruler and with 3 for the edge ruler. Those are the Tags of the first two design icons.
        /// Then it passes both values to MonitorCtrlUnit.
        /// </summary>
        public int ScreenAssistance_RulerCenterIconTemp
        {
            get { return _screenassistance_rulercentericontemp; }
            set
            {
                _screenassistance_rulercentericontemp = value;
                OnPropertyChanged("ScreenAssistance_RulerCenterIconTemp");
            }
        }
        private int _screenassistance_ruleredgeicontemp = 0;
        public int ScreenAssistance_RulerEdgeIconTemp
        {
            get { return _screenassistance_ruleredgeicontemp; }
            set
            {
                _screenassistance_ruleredgeicontemp = value;
                OnPropertyChanged("ScreenAssistance_RulerEdgeIconTemp");
            }
        }

        /// <summary>
        /// Copied from the device coordinator in UpdateUI. Most methods here ask the coordinator
        /// directly instead of reading this copy.
        /// </summary>
        public int CurrentUartVersion
        {
            get { return _currentuartversion; }

            set
            {
                _currentuartversion = value;
                OnPropertyChanged("CurrentUartVersion");
            }
        }

        private int _currentuartversion = 0;

        /// <summary>
        /// Holds the DESIGNREVISIONARTIST model until UpdateUI copies the coordinator's model. The
        /// function table lookups in UpdateUI_ScreenSize, ZoomInLocationList, CheckMonitorStatus,
        /// StartPBPX4 and AudioAndDisplayEnable use this copy, not the coordinator.
        /// </summary>
        private int _currentmodel = (int)SupportModels.Model_X41_DESIGNREVISIONARTIST;
        public int CurrentModel
        {
            get { return _currentmodel; }
            set
            {
                _currentmodel = value;
                OnPropertyChanged("CurrentModel");
            }
        }

        /// <summary>
        /// Takes only the coordinator and detector singletons. The control unit, the converter and
        /// every event subscription wait for Init.
        /// </summary>
        public PageCtrlViewModel()
        {
            deviceCoordinator = DeviceCoordinator.GetInstance();
            monitorDetector = MonitorDetector.GetInstance();
        }

        /// <summary>
        /// Events the view subscribes to. Most are raised with a null sender and null args. The
        /// status, setting-done and hotkey relays pass a payload as the sender instead, as each
        /// handler below shows.
        /// </summary>
        public event EventHandler OnApplySettingDone;
        public event EventHandler OnGetMonitorStatus;
        public event EventHandler OnOneSettingDone;

        public event EventHandler OnHotkeySwitchMode;
        public event EventHandler OnHotkeyCrosshair;
        public event EventHandler OnCheckMonitorStatus;
        public event EventHandler OnCheckInputSource;
        public event EventHandler OnSendAdaptiveSync;
        public event EventHandler OnCheckFreeSycnStatus;
        public event EventHandler OnRemoteApplySettingDone;
        public event EventHandler OnRemoteCheckMonitorStatus;
        public event EventHandler OnRemoteCheckInputSource;
        public event EventHandler OnRemoteSendAdaptiveSync;
        public event EventHandler OnRemoteCheckFreeSyncStatus;
        public event EventHandler OnCommandSent;
        public event EventHandler OnDisplayFrequencyChange;
        public event EventHandler OnMarcokeyUpdateUI;
        public event EventHandler OnAfterCheckingProfileSetting;
        public event EventHandler OnAfterCheckingCommandSetting;
        public event EventHandler OnRemoteAfterCheckingProfileSetting;
        public event EventHandler OnRemoteAfterCheckingCommandSetting;
        public event EventHandler OnECOModeChangeSetting;
        /// <summary>
        /// Delegate types for the relayed remote command (command code and value) and for device
        /// detection; dlg_OneKeyChecking, declared below, carries the finished flag of the one-key
        /// check.
        /// </summary>
        public delegate void Remote_OnRemote(int Cmd, int value);
        public delegate void dlg_OnDeviceDetect(bool isDetected);
        public event dlg_OneKeyChecking OnOneKeyChecking;
        public event Remote_OnRemote OnRemote;
        public event dlg_OnDeviceDetect OnDeviceDetect;
        public delegate void dlg_OneKeyChecking(bool isDone);
        /// <summary>
        /// Connects this object to the control unit, converter, detector and micro key unit, then
        /// fills the lists. CurProfile must already be set, because its FileName decides whether
        /// the mode hotkey is wired. Calling Init twice without Close subscribes every handler
        /// twice, so each event would be relayed twice.
        /// </summary>
        public void Init()
        {
            monitorCtrlUnit = MonitorCtrlUnit.GetInstance();
            monitorCtrlUnit.OnApplySettingDone += new System.EventHandler(monitorCtrlUnit_OnApplySettingDone);
            monitorCtrlUnit.OnOneSettingDone += new System.EventHandler(monitorCtrlUnit_OnOneSettingDone);
            
            monitorCtrlUnit.OnCheckMonitorStatus += new System.EventHandler(monitorCtrlUnit_OnCheckMonitorStatus);
            monitorCtrlUnit.OnCheckInputSource += new System.EventHandler(monitorCtrlUnit_OnCheckInputSource);
            monitorCtrlUnit.OnSendAdaptiveSync += new System.EventHandler(monitorCtrlUnit_OnSendAdaptiveSync);
            monitorCtrlUnit.OnCheckFreeSyncStatus += new System.EventHandler(monitorCtrlUnit_OnCheckFreeSyncStatus);

            monitorCtrlUnit.OnRemoteApplySettingDone += new System.EventHandler(monitorCtrlUnit_OnRemoteApplySettingDone);
            monitorCtrlUnit.OnRemoteCheckInputSource += new System.EventHandler(monitorCtrlUnit_OnRemoteCheckInputSource);
            monitorCtrlUnit.OnRemoteCheckMonitorStatus += new System.EventHandler(monitorCtrlUnit_OnRemoteCheckMonitorStatus);
            monitorCtrlUnit.OnRemoteSendAdaptiveSync += new System.EventHandler(monitorCtrlUnit_OnRemoteSendAdaptiveSync);
            monitorCtrlUnit.OnRemoteCheckFreeSyncStatus += new System.EventHandler(monitorCtrlUnit_OnRemoteCheckFreeSyncStatus);

            monitorCtrlUnit.OnRemote += new MonitorCtrlUnit.Remote_OnRemote(monitorCtrlUnit_OnRemote);
            monitorCtrlUnit.OnCommandSent += new System.EventHandler(monitorCtrlUnit_OnCommandSent);
            monitorCtrlUnit.OnAfterCheckingCommandSetting += new System.EventHandler(monitorCtrlUnit_OnAfterCheckingCommandSetting);
            monitorCtrlUnit.OnAfterCheckingProfileSetting += new System.EventHandler(monitorCtrlUnit_OnAfterCheckingProfileSetting);
            monitorCtrlUnit.OnRemoteAfterCheckingCommandSetting += new System.EventHandler(monitorCtrlUnit_OnRemoteAfterCheckingCommandSetting);
            monitorCtrlUnit.OnRemoteAfterCheckingProfileSetting += new System.EventHandler(monitorCtrlUnit_OnRemoteAfterCheckingProfileSetting);
            monitorCtrlUnit.OnCheckAudioDipslayStatus += new System.EventHandler(monitorCtrlUnit_OnCheckAudioDipslayStatus);
            monitorCtrlUnit.OnMacroKeySetPIPPBPMode += new System.EventHandler(MonitorCtrlUnit_OnMacroKeySetPIPPBPMode);
            monitorCtrlUnit.OnOneKeyChecking += new MonitorCtrlUnit.dlg_OneKeyChecking(MonitorCtrlUnit_OnOneKeyChecking);
            monitorCtrlUnit.OnECOModeChangeSetting += new EventHandler(MonitorCtrlUnit_OnECOModeChangeSetting);
            // The mode hotkey is wired only when the profile's file name equals the localized
            // Standard text.
            if (CurProfile.FileName.Equals(LanguageProvider.FindString(LanguageProvider.ResourceType.Standard)))
            {
                monitorCtrlUnit.OnHotkeySwitchMode += new System.EventHandler(monitorCtrlUnit_OnHotkeySwitchMode);
            }
            monitorCtrlUnit.OnHotkeyCrosshair += new System.EventHandler(monitorCtrlUnit_OnHotkeyCrosshair);
            monitorCtrlUnit.OnDisplayFrequencyChange += new System.EventHandler(monitorCtrlUnit_OnDisplayFrequencyChange);

            // After a profile conversion finishes, the crosshair buttons are rechecked against the
            // profile.
            pConvert = ProfileConverter.GetInstance();
            pConvert.OnConvertDone += new System.EventHandler(pConvert_OnConvertDone);

            monitorDetector.OnDetected += new MonitorDetector.dlg_Detected(MonitorDetector_OnDetected);

            // Registers this object for micro key presses. Close unregisters it, so only a page
            // between Init and Close handles them.
            MicroKeyUnit.GetInstance().AddKeyFunction(this);

            pageUnit = PageUnit.GetInstance();
            osdCoordinator = OSDCoordinator.GetInstance();

            // Copies the UART version and model and rebuilds the lists, after all handlers are in
            // place.
            UpdateUI();
        }

        /// <summary>
        /// Undoes Init in the same order. Removing a handler with a new delegate works because
        /// delegates compare equal when their target and method match. The mode hotkey removal
        /// checks FileName again, so it mirrors Init only while the profile's name is unchanged.
        /// </summary>
        public void Close()
        {
            monitorCtrlUnit.OnApplySettingDone -= new System.EventHandler(monitorCtrlUnit_OnApplySettingDone);
            monitorCtrlUnit.OnOneSettingDone -= new System.EventHandler(monitorCtrlUnit_OnOneSettingDone);

            monitorCtrlUnit.OnCheckMonitorStatus -= new System.EventHandler(monitorCtrlUnit_OnCheckMonitorStatus);
            monitorCtrlUnit.OnCheckInputSource -= new System.EventHandler(monitorCtrlUnit_OnCheckInputSource);
            monitorCtrlUnit.OnSendAdaptiveSync -= new System.EventHandler(monitorCtrlUnit_OnSendAdaptiveSync);
            monitorCtrlUnit.OnCheckFreeSyncStatus -= new System.EventHandler(monitorCtrlUnit_OnCheckFreeSyncStatus);

            monitorCtrlUnit.OnRemoteApplySettingDone -= new System.EventHandler(monitorCtrlUnit_OnRemoteApplySettingDone);
            monitorCtrlUnit.OnRemoteCheckInputSource -= new System.EventHandler(monitorCtrlUnit_OnRemoteCheckInputSource);
            monitorCtrlUnit.OnRemoteCheckMonitorStatus -= new System.EventHandler(monitorCtrlUnit_OnRemoteCheckMonitorStatus);
            monitorCtrlUnit.OnRemoteSendAdaptiveSync -= new System.EventHandler(monitorCtrlUnit_OnRemoteSendAdaptiveSync);
            monitorCtrlUnit.OnRemoteCheckFreeSyncStatus -= new System.EventHandler(monitorCtrlUnit_OnRemoteCheckFreeSyncStatus);

            monitorCtrlUnit.OnRemote -= new MonitorCtrlUnit.Remote_OnRemote(monitorCtrlUnit_OnRemote);
            monitorCtrlUnit.OnCommandSent -= new System.EventHandler(monitorCtrlUnit_OnCommandSent);
            monitorCtrlUnit.OnAfterCheckingCommandSetting -= new System.EventHandler(monitorCtrlUnit_OnAfterCheckingCommandSetting);
            monitorCtrlUnit.OnAfterCheckingProfileSetting -= new System.EventHandler(monitorCtrlUnit_OnAfterCheckingProfileSetting);
            monitorCtrlUnit.OnRemoteAfterCheckingCommandSetting -= new System.EventHandler(monitorCtrlUnit_OnRemoteAfterCheckingCommandSetting);
            monitorCtrlUnit.OnRemoteAfterCheckingProfileSetting -= new System.EventHandler(monitorCtrlUnit_OnRemoteAfterCheckingProfileSetting);
            monitorCtrlUnit.OnCheckAudioDipslayStatus -= new System.EventHandler(monitorCtrlUnit_OnCheckAudioDipslayStatus);
            monitorCtrlUnit.OnMacroKeySetPIPPBPMode -= new EventHandler(MonitorCtrlUnit_OnMacroKeySetPIPPBPMode);
            monitorCtrlUnit.OnOneKeyChecking -= new MonitorCtrlUnit.dlg_OneKeyChecking(MonitorCtrlUnit_OnOneKeyChecking);
            monitorCtrlUnit.OnECOModeChangeSetting -= new EventHandler(MonitorCtrlUnit_OnECOModeChangeSetting);
            if (CurProfile.FileName.Equals(LanguageProvider.FindString(LanguageProvider.ResourceType.Standard)))
            {
                monitorCtrlUnit.OnHotkeySwitchMode -= new System.EventHandler(monitorCtrlUnit_OnHotkeySwitchMode);
            }
            monitorCtrlUnit.OnHotkeyCrosshair -= new System.EventHandler(monitorCtrlUnit_OnHotkeyCrosshair);
            monitorCtrlUnit.OnDisplayFrequencyChange -= new EventHandler(monitorCtrlUnit_OnDisplayFrequencyChange);

            pConvert.OnConvertDone -= new System.EventHandler(pConvert_OnConvertDone);

            monitorDetector.OnDetected -= new MonitorDetector.dlg_Detected(MonitorDetector_OnDetected);

            MicroKeyUnit.GetInstance().RemoveKeyFunction(this);
        }

        /// <summary>
        /// Relays the eco mode change without a payload.
        /// </summary>
        private void MonitorCtrlUnit_OnECOModeChangeSetting(object sender, EventArgs e)
        {
            if (OnECOModeChangeSetting != null)
            {
                OnECOModeChangeSetting(null, null);
            }
        }

        /// <summary>
        /// Passes the detector's detected flag straight through.
        /// </summary>
        private void MonitorDetector_OnDetected(bool isDetected)
        {
            if (OnDeviceDetect != null)
                OnDeviceDetect(isDetected);
        }

        /// <summary>
        /// Rechecks the crosshair buttons before raising the relay, so a view reacting to it sees
        /// the selection the check produced.
        /// </summary>
        private void MonitorCtrlUnit_OnOneKeyChecking(bool isDone)
        {
            UpdateUI_Crosshair();

            if (OnOneKeyChecking != null)
            {
                OnOneKeyChecking(isDone);
            }
        }

        /// <summary>
        /// Handles the values read back after a macro key PIP or PBP change; sender is the list of
        /// read-back commands.
        /// </summary>
        private void MonitorCtrlUnit_OnMacroKeySetPIPPBPMode(object sender, EventArgs e)
        {

            List<BaseCmd> changedCmds = (List<BaseCmd>)sender;
            try
            {
                // Single throws when the list has no Source2 command or more than one, and the
                // empty catch then falls through to the full processing below. A single Source2
                // reading above zero is only replayed into the OSD state, and the handler ends
                // there.
                BaseCmd changedcommand = changedCmds.Single(s => s.CmdType == CommandType.Source2);
                if (changedcommand.CmdValue > 0)
                {
                    UpdateBehavior(changedcommand.CmdType, changedcommand.CmdValue);
                    return;
                }
            }
            catch { }
            // Writes the readings into the profile: the input source into the profile and the
            // control unit's status, and Source2 into HDRStatus. A PIPPBPOff reading replays the
            // profile's stored PIPPBPOff value, not the reading, and raises OnMarcokeyUpdateUI
            // with the command type as its sender.
            foreach (BaseCmd cmd in changedCmds)
            {
                if (cmd.CmdType == CommandType.InputSource)
                {
                    CurProfile.Global.InputSource.CmdValue = cmd.CmdValue;
                    monitorCtrlUnit.SetInputSourceStatus(cmd.CmdValue);
                }
                if (cmd.CmdType == CommandType.Source2)
                {
                    CurProfile.HDRStatus.CmdValue = cmd.CmdValue;
                }
                if (cmd.CmdType == CommandType.PIPPBPOff)
                {
                    UpdateBehavior(CurProfile.PIPPBP.PIPPBPOff.CmdType, CurProfile.PIPPBP.PIPPBPOff.CmdValue);
                    OnMarcokeyUpdateUI(CurProfile.PIPPBP.PIPPBPOff.CmdType, null);
                }
            }
            // After the model's status list is replayed, an HDRStatus of 1 forces the PIP/PBP mode
            // to 0, replays it and tells the view. In both branches the audio and display switch
            // flags are worked out again from the new state.
            SyncMonitorStatus();
            if (CurProfile.HDRStatus.CmdValue == 1)
            {
                CurProfile.PIPPBP.PIPPBPOff.CmdValue = 0;
                UpdateBehavior(CurProfile.PIPPBP.PIPPBPOff.CmdType, CurProfile.PIPPBP.PIPPBPOff.CmdValue);
                OnMarcokeyUpdateUI(CurProfile.PIPPBP.PIPPBPOff.CmdType, null);

                AudioAndDisplayEnable();
            }
            else
            {
                AudioAndDisplayEnable();
            }
        }

        /// <summary>
        /// Handles the read-back list passed as sender. It copies the input source and Source2
        /// readings the same way the macro key handler does. Then it either gives up PIP/PBP when
        /// HDRStatus is 1, or sends the model's PIP/PBP setup commands at once.
        /// </summary>
        private void monitorCtrlUnit_OnCheckAudioDipslayStatus(object sender, EventArgs e)
        {
            foreach (BaseCmd cmd in (List<BaseCmd>)sender)
            {
                if (cmd.CmdType == CommandType.InputSource)
                {
                    CurProfile.Global.InputSource.CmdValue = cmd.CmdValue;
                    monitorCtrlUnit.SetInputSourceStatus(cmd.CmdValue);
                }

                if (cmd.CmdType == CommandType.Source2)
                {
                    CurProfile.HDRStatus.CmdValue = cmd.CmdValue;
                }
            }
            SyncMonitorStatus();
            // HDRStatus 1: the mode is set to 0 in the profile only, no command is sent, and the
            // readings are relayed as OnCheckMonitorStatus.
            if (CurProfile.HDRStatus.CmdValue == 1)
            {
                CurProfile.PIPPBP.PIPPBPOff.CmdValue = 0;

                AudioAndDisplayEnable();

                if (OnCheckMonitorStatus != null)
                {
                    OnCheckMonitorStatus(sender, null);
                }
            }
            else
            {
                AudioAndDisplayEnable();

                // Otherwise a setup set is chosen by model and sent at once, outside the queue.
                List<BaseCmd> cmdlist = new List<BaseCmd>();
                switch ((SupportModels)deviceCoordinator.GetCurrentModel())
                {
                    case SupportModels.Model_X41_DESIGNREVISIONARTIST:
                    case SupportModels.Model_X41X_DESIGNREVISIONARTIST:
                        {
                            // The DESIGNREVISIONARTIST models take PIP X doubled: a stored 150
                            // goes out as 300. The snapshot keeps the undoubled value.
                            int FourPIPPositionX = PIPPosX * 2;
                            PrePIPPosX = PIPPosX;
                            PrePIPPosY = PIPPosY;
                            cmdlist.AddRange(CurProfile.BuildPIPPositionCMD(FourPIPPositionX, PIPPosY));
                            cmdlist.AddRange(CurProfile.BuildPBPX4SpecialCMD());
                        }
                        break;
                    case SupportModels.Model_X41_DESIGNPROARTIST:
                        {
                            PrePIPPosX = PIPPosX;
                            PrePIPPosY = PIPPosY;
                            cmdlist.AddRange(CurProfile.BuildPIPPositionCMD(PIPPosX, PIPPosY));
                            cmdlist.AddRange(CurProfile.BuildPBPX4SpecialCMD());
                            break;
                        }
                    default:
                        {
                            //PIP 會有BUG所以強制自動在天頂開啟Auto
                            if(CurProfile.Image.ScreenSize.CmdValue < 2)
                            {
                                // A ScreenSize below 2 is raised to 3 and sent ahead of the PIP
                                // commands; 2 and above are left as they are.
                                CurProfile.Image.ScreenSize.CmdValue = 3;
                                cmdlist.Add(CurProfile.Image.ScreenSize);
                            }
                            
                            cmdlist.AddRange(CurProfile.BuildPIPSpecialCMD());
                            break;
                        }
                }

                // The chosen commands go out in one set through SendCMD on the control unit, which
                // IsApplying does not block.
                CMDs cmds = new CMDs();
                cmds.SetCMDs(cmdlist);
                monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
            }
        }

        /// <summary>
        /// Clears IsApplying before relaying, so handlers of the relayed event can send again.
        /// </summary>
        private void monitorCtrlUnit_OnRemoteAfterCheckingProfileSetting(object sender, EventArgs e)
        {
            IsApplying = false;
            if (OnRemoteAfterCheckingProfileSetting != null)
            {
                OnRemoteAfterCheckingProfileSetting(null, null);
            }
            IsApplying = false;
        }

        /// <summary>
        /// Relays without a payload and leaves IsApplying alone.
        /// </summary>
        private void monitorCtrlUnit_OnRemoteAfterCheckingCommandSetting(object sender, EventArgs e)
        {
            if (OnRemoteAfterCheckingCommandSetting != null)
            {
                OnRemoteAfterCheckingCommandSetting(null, null);
            }
        }

        /// <summary>
        /// Local counterpart of the remote after-checking-profile handler; IsApplying is cleared
        /// before the relay.
        /// </summary>
        private void monitorCtrlUnit_OnAfterCheckingProfileSetting(object sender, EventArgs e)
        {
            IsApplying = false;
            if (OnAfterCheckingProfileSetting != null)
            {
                OnAfterCheckingProfileSetting(null, null);
            }
            IsApplying = false;
        }

        /// <summary>
        /// Relays without a payload and leaves IsApplying alone.
        /// </summary>
        private void monitorCtrlUnit_OnAfterCheckingCommandSetting(object sender, EventArgs e)
        {
            if (OnAfterCheckingCommandSetting != null)
            {
                OnAfterCheckingCommandSetting(null, null);
            }
        }

        /// <summary>
        /// Relays with the control unit's sender, the readings, passed on.
        /// </summary>
        private void monitorCtrlUnit_OnRemoteCheckFreeSyncStatus(object sender, EventArgs e)
        {
            if (OnRemoteCheckFreeSyncStatus != null)
            {
                OnRemoteCheckFreeSyncStatus(sender, null);
            }
        }

        private void monitorCtrlUnit_OnCheckFreeSyncStatus(object sender, EventArgs e)
        {
            if (OnCheckFreeSycnStatus != null)
            {
                OnCheckFreeSycnStatus(sender, null);
            }
        }

        /// <summary>
        /// Relays without a payload.
        /// </summary>
        void monitorCtrlUnit_OnDisplayFrequencyChange(object sender, EventArgs e)
        {
            if (OnDisplayFrequencyChange != null)
            {
                OnDisplayFrequencyChange(null, null);
            }
        }

        /// <summary>
        /// Passes the page's init status to and from the control unit, which keeps the only copy.
        /// </summary>
        public void ChangeDeviceStatus(MonitorCtrlUnit.PageInitStatus status)
        {
            monitorCtrlUnit.ChangeInitStatus(status);
        }

        public MonitorCtrlUnit.PageInitStatus CheckDeviceStatus()
        {
            return monitorCtrlUnit.CheckInitStatus();
        }

        /// <summary>
        /// Relays without a payload.
        /// </summary>
        private void monitorCtrlUnit_OnCommandSent(object sender, EventArgs e)
        {
            if (OnCommandSent != null)
            {
                OnCommandSent(null, null);
            }
        }

        private void monitorCtrlUnit_OnRemoteSendAdaptiveSync(object sender, EventArgs e)
        {

            if (OnRemoteSendAdaptiveSync != null)
            {
                OnRemoteSendAdaptiveSync(null, null);
            }
        }

        /// <summary>
        /// Copies each reading into the command of the same type from BuildAllCMD, stopping at the
        /// first match, then relays the readings as the sender. BuildAllCMD is called again for
        /// every reading, and a reading whose type matches nothing is dropped.
        /// </summary>
        private void monitorCtrlUnit_OnRemoteCheckMonitorStatus(object sender, EventArgs e)
        {

            foreach (BaseCmd cmd in (sender as List<BaseCmd>))
            {
                foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                {
                    if (cmd.CmdType == usecmd.CmdType)
                    {
                        usecmd.CmdValue = cmd.CmdValue;
                        break;
                    }
                }
            }
            if (OnRemoteCheckMonitorStatus != null)
            {
                OnRemoteCheckMonitorStatus(sender, null);
            }
        }

        /// <summary>
        /// Same copy-then-relay as the remote monitor status handler.
        /// </summary>
        private void monitorCtrlUnit_OnRemoteCheckInputSource(object sender, EventArgs e)
        {

            foreach (BaseCmd cmd in (sender as List<BaseCmd>))
            {
                foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                {
                    if (cmd.CmdType == usecmd.CmdType)
                    {
                        usecmd.CmdValue = cmd.CmdValue;
                        break;
                    }
                }
            }
            if (OnRemoteCheckInputSource != null)
            {
                OnRemoteCheckInputSource(sender, null);
            }
        }

        /// <summary>
        /// Relays before clearing IsApplying, so SendCMD calls made by the relayed handlers are
        /// still dropped.
        /// </summary>
        private void monitorCtrlUnit_OnRemoteApplySettingDone(object sender, EventArgs e)
        {
            if (OnRemoteApplySettingDone != null)
            {
                OnRemoteApplySettingDone(null, null);
            }
            IsApplying = false;
        }

        /// <summary>
        /// Passes the remote command code and value through unchanged.
        /// </summary>
        private void monitorCtrlUnit_OnRemote(int Cmd, int value)
        {
            if (OnRemote != null)
            {
                OnRemote(Cmd, value);
            }
        }

        private void monitorCtrlUnit_OnSendAdaptiveSync(object sender, EventArgs e)
        {
            if (OnSendAdaptiveSync != null)
            {
                OnSendAdaptiveSync(null, null);
            }
        }

        /// <summary>
        /// Local form of the input source write-back and relay.
        /// </summary>
        private void monitorCtrlUnit_OnCheckInputSource(object sender, EventArgs e)
        {

            foreach (BaseCmd cmd in (sender as List<BaseCmd>))
            {
                foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                {
                    if (cmd.CmdType == usecmd.CmdType)
                    {
                        usecmd.CmdValue = cmd.CmdValue;
                        break;
                    }
                }
            }
            if (OnCheckInputSource != null)
            {
                OnCheckInputSource(sender, null);
            }
        }

        /// <summary>
        /// Copies readings into the profile like the other status handlers, but treats Crosshair
        /// and CreatorFunctionMode differently.
        /// </summary>
        private void monitorCtrlUnit_OnCheckMonitorStatus(object sender, EventArgs e)
        {

            foreach (BaseCmd cmd in (sender as List<BaseCmd>))
            {
                foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                {
                    // A Crosshair or CreatorFunctionMode reading that differs from the profile
                    // sets isProModeChange and is never copied. An equal reading is copied only
                    // for the Standard profile, which changes nothing. So this handler leaves
                    // those two values as they were.
                    if (usecmd.CmdType == CommandType.Crosshair && cmd.CmdType == CommandType.Crosshair || usecmd.CmdType == CommandType.CreatorFunctionMode && cmd.CmdType == CommandType.CreatorFunctionMode)
                    {
                        if (usecmd.CmdValue != cmd.CmdValue)
                        {
                            // Only set here; this handler does not clear it.
                            isProModeChange = true;
                            continue;
                        }
                    }
                    if ((usecmd.CmdType == CommandType.Crosshair && CurProfile.FileName != "Standard") || (usecmd.CmdType == CommandType.CreatorFunctionMode && CurProfile.FileName != "Standard"))
                    {
                        continue;
                    }
                    if (cmd.CmdType == usecmd.CmdType)
                    {
                        usecmd.CmdValue = cmd.CmdValue;
                        break;
                    }
                }
            }
            // The readings are relayed only after the profile has been updated.
            if (OnCheckMonitorStatus != null)
            {
                OnCheckMonitorStatus(sender, null);
            }
        }

        /// <summary>
        /// Passes the profile's CrosshairEnable value, boxed, as the sender.
        /// </summary>
        private void monitorCtrlUnit_OnHotkeyCrosshair(object sender, EventArgs e)
        {

            if (OnHotkeyCrosshair != null)
            {
                OnHotkeyCrosshair(CurProfile.Gaming.CrosshairEnable.CmdValue, null);
            }
        }

        /// <summary>
        /// Steps the mode index: 11 becomes 12, and 12, equal to ModeCount, wraps to 0. The new
        /// index goes out as the sender; the profile's CurMode is not changed here, and nothing
        /// happens while IsApplying is set.
        /// </summary>
        private void monitorCtrlUnit_OnHotkeySwitchMode(object sender, EventArgs e)
        {

            if (!IsApplying)
            {
                int index = CurProfile.CurMode.CmdValue;

                if (index == ModeCount)
                {
                    index = 0;
                }
                else
                {
                    index += 1;
                }

                if (OnHotkeySwitchMode != null)
                {
                    OnHotkeySwitchMode(index, null);
                }
            }
        }

        /// <summary>
        /// Relays with the control unit's sender passed on.
        /// </summary>
        private void monitorCtrlUnit_OnOneSettingDone(object sender, EventArgs e)
        {

            if (OnOneSettingDone != null)
            {
                OnOneSettingDone(sender, null);
            }
        }

        private void monitorCtrlUnit_OnGetMonitorStatus(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rechecks the crosshair buttons after a profile conversion.
        /// </summary>
        private void pConvert_OnConvertDone(object sender, EventArgs e)
        {

            UpdateUI_Crosshair();
        }

        /// <summary>
        /// Relays before clearing IsApplying, so SendCMD calls made by the relayed handlers are
        /// still dropped.
        /// </summary>
        private void monitorCtrlUnit_OnApplySettingDone(object sender, EventArgs e)
        {
            if (OnApplySettingDone != null)
            {
                OnApplySettingDone(null, null);
            }
            IsApplying = false;
        }

        /// <summary>
        /// update 
        /// </summary>
        private void UpdateUI()
        {
            // UART versions 16 and 0 lose the response time option. The field is written directly,
            // so no change notification is raised.
            if (deviceCoordinator.GetUARTVersion() == 16
                || deviceCoordinator.GetUARTVersion() == 0)
            {
                _issupportresponsetime = false;
            }
            // The model is copied before the helpers run, because UpdateUI_ScreenSize looks up the
            // function table by CurrentModel.
            CurrentUartVersion = deviceCoordinator.GetUARTVersion();
            CurrentModel = deviceCoordinator.GetCurrentModel();

            UpdateTimeList();
            UpdateUI_Crosshair();
            UpdateUI_ScreenSize();
            UpdateUI_PIPPBPSource();
            UpdateUI_OSDLocation();
        }

        private void UpdateUI_OSDLocation()
        {
            // Uses the coordinator's model, not the CurrentModel copy.
            ChangeDifferentLocList((SupportModels)deviceCoordinator.GetCurrentModel());
        }

        /// <summary>
        /// Gives five entries with Customize last when IconPositionFactory supports the model at
        /// this UART version, and four otherwise. With five entries, position 4 selects a custom
        /// position, which is the value the send paths test before adding position commands.
        /// </summary>
        private void ChangeDifferentLocList(SupportModels model)
        {
            if (IconPositionFactory.IsSupported(model, deviceCoordinator.GetUARTVersion()))
            {
                OSDShowLocList = new List<string>()
                    {
                       LanguageProvider.FindString(LanguageProvider.ResourceType.LeftTop),
                       LanguageProvider.FindString(LanguageProvider.ResourceType.RightTop),
                       LanguageProvider.FindString(LanguageProvider.ResourceType.LeftBottom),
                       LanguageProvider.FindString(LanguageProvider.ResourceType.RightBottom),
                       LanguageProvider.FindString(LanguageProvider.ResourceType.Customize)
                    };

            }
            else
            {
                OSDShowLocList = new List<string>() {
                    LanguageProvider.FindString(LanguageProvider.ResourceType.LeftTop),
                    LanguageProvider.FindString(LanguageProvider.ResourceType.RightTop),
                    LanguageProvider.FindString(LanguageProvider.ResourceType.LeftBottom),
                    LanguageProvider.FindString(LanguageProvider.ResourceType.RightBottom)
                };
            }
        }

        /// <summary>
        /// Keeps the default list when no function table exists for the model.
        /// </summary>
        private void UpdateUI_ScreenSize()
        {
            BaseMonitorFunctions basefunction = MonitorFunctionsUtil.GetModelFunctions(CurrentModel);
            if (basefunction != null)
                ScreenSizeList = basefunction.ScreenSizeList;
        }

        private void UpdateUI_PIPPBPSource()
        {
            // Replaces the initial three sources with four, adding Type-C last.
            InputSourceList = new List<string>()
            {
               LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI1),
               LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI2),
               LanguageProvider.FindString(LanguageProvider.ResourceType.DisplayPort),
               "Type-C",
            };
        }

        /// <summary>
        /// Local or remote, as the control unit reports it; ApplyModeSetting picks its send path by
        /// this.
        /// </summary>
        public MonitorCtrlUnit.ControlSource GetCurrentControlSource()
        {
            return monitorCtrlUnit.GetControlSource();
        }

        public SupportModels GetCurentModel()
        {
            return (SupportModels)deviceCoordinator.GetCurrentModel();
        }

        /// <summary>
        /// Sends one value to the monitor over the remote path. It finds the command of that type
        /// in BuildAllCMD, does nothing when the type is missing or the command is disabled, and
        /// ignores IsApplying.
        /// </summary>
        public void ChangeProfileValue(CommandType cmdType, int value)
        {
            CMDs cmds = new CMDs();
            foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
            {
                if (usecmd.CmdType == cmdType)
                {
                    if (!usecmd.Enabled)
                    {
                        break;
                    }
                    // The game timer selection also sets the profile's timer flags: 2 sets
                    // GameTimerEnabled to 1 and GameTimerSelectedIndex to 2, while 0 clears
                    // GameTimerEnabled and keeps the last index.
                    if (cmdType == CommandType.GameTimerSettingSelection)
                    {
                        if (value != 0)
                        {
                            CurProfile.Gaming.GameTimerEnabled = 1;
                            CurProfile.Gaming.GameTimerSelectedIndex = value;
                        }
                        else
                        {
                            CurProfile.Gaming.GameTimerEnabled = 0;
                        }
                    }
                    usecmd.CmdValue = value;
                    cmds.SetCMDs(usecmd);
                    break;
                }
            }

            // Nothing is sent when no enabled command matched.
            if (cmds.GetCMDs().Count != 0)
            {
                monitorCtrlUnit.SendRemoteCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
            }
        }

        /// <summary>
        /// Local counterpart of ChangeProfileValue without the Enabled check. The whole call is
        /// dropped while IsApplying is set. A type with no match still passes an empty set to the
        /// control unit.
        /// </summary>
        public void SendCMD(CommandType cmdType, int value)
        {
            if (!IsApplying)
            {
                CMDs cmds = new CMDs();
                foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                {
                    if (usecmd.CmdType == cmdType)
                    {
                        usecmd.CmdValue = value;
                        cmds.SetCMDs(usecmd);
                        break;
                    }
                }

                monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
            }
        }

        /// <summary>
        /// One-slot queues. ChangeCMD and ChangeRemoteCMD replace both the set and its type under a
        /// lock, so only the latest change waits. Neither sending nor checking clears them; only
        /// ClearCMD and ClearRemoteCMD do.
        /// </summary>
        private CMDs CurCmds = null;
        private PageCtrlViewModel.ChangeCmdType CurCmdsType = PageCtrlViewModel.ChangeCmdType.None;

        private CMDs RemoteCmds = null;
        private PageCtrlViewModel.ChangeCmdType RemoteCmdsType = PageCtrlViewModel.ChangeCmdType.None;

        private object CMDlock = new object();
        private object RemoteCMDlock = new object();

        /// <summary>
        /// Set by the monitor status handler when a Crosshair or CreatorFunctionMode reading
        /// differs from the profile.
        /// </summary>
        public bool isProModeChange = false;

        /// <summary>
        /// Sends the local queue without the checks in CheckSendingCmdStatus. For a Profile set the
        /// queue is first replaced by BuildSpecialCMDs, and the replacement is what goes out. Every
        /// sent command is then replayed, whatever the set type. Returns false only when nothing is
        /// queued, and never clears the queue.
        /// </summary>
        public bool SendCommands()
        {
            if (CurCmds != null)
            {

                if (CurCmdsType == ChangeCmdType.Profile)
                {
                    CMDs cmds = new CMDs();
                    cmds.SetCMDs(CurProfile.BuildSpecialCMDs((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()));
                    ChangeCMD(cmds, ChangeCmdType.Profile);

                }

                monitorCtrlUnit.SendCMDs(CurCmds, monitorCtrlUnit.GetMonitorIndex());
                foreach (BaseCmd cmd in CurCmds.GetCMDs())
                {
                    UpdateBehavior(cmd.CmdType, cmd.CmdValue);
                }
                return true;
            }
            else
            {
                return false;
            }
        }


        public void CheckMonitorStatus()
        {

            // With no monitor there is nothing to read, so nothing is sent.
            if (deviceCoordinator.GetMonitors() == 0)
            {
                return;
            }

            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = new List<BaseCmd>();
            BaseMonitorFunctions tempfunctions = MonitorFunctionsUtil.GetModelFunctions(CurrentModel);

            if (tempfunctions != null)
            {
                foreach (BaseCmd cmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                {
                    // Keeps, in BuildAllCMD order, only the profile commands whose type appears in
                    // the model's CheckMonitorStatusCommandList.
                    if (tempfunctions.CheckMonitorStatusCommandList.Exists(x => x == cmd.CmdType))
                    {
                        tempcommands.Add(cmd);
                    }
                }


                // At UART version 9, a Sensor read with value 0 and a 2000 delay is added when the
                // model lists Sensor.
                if (deviceCoordinator.GetUARTVersion() == 9)
                {
                    if (tempfunctions.CheckMonitorStatusCommandList.Exists(x => x == CommandType.Sensor))
                    {
                        tempcommands.Add(
                            new BaseCmd
                            {
                                CmdType = CommandType.Sensor,
                                CmdValue = 0,
                                DelayTime = 2000
                            }
                        );
                    }
                }
            }

            // When the queued set holds a FreeSyncSwitch, CrosshairEnable or GameTimer command,
            // ScreenSize is read too. This is the only step that runs when the model has no
            // function table.
            if (CurCmds != null)
            {
                if(CurCmds.GetCMDs().Exists(x => x.CmdType == CommandType.FreeSyncSwitch) || CurCmds.GetCMDs().Exists(x=>x.CmdType == CommandType.CrosshairEnable) || CurCmds.GetCMDs().Exists(x => x.CmdType == CommandType.GameTimer))
                {
                    tempcommands.Add(curProfile.Image.ScreenSize);
                }
            }


            cmds.SetCMDs(tempcommands);
            monitorCtrlUnit.CheckMonitorStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Builds the mode commands for the caller to send instead of sending them. It still sets
        /// IsApplying and stops the refresh rate display, and IsApplying keeps SendCMD blocked
        /// until an apply-done or after-checking-profile event clears it.
        /// </summary>
        public CMDs GetModeSetting()
        {
            IsApplying = true;
            List<BaseCmd> cmds = CurProfile.BuildSpecialCMDs((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion());
            CMDs modeCmds = new CMDs();
            modeCmds.SetCMDs(cmds);
            monitorCtrlUnit.StopShowRefreshRate();
            return modeCmds;
        }

        /// <summary>
        /// Like GetModeSetting, but sends the set itself, locally or over the remote path depending
        /// on the control source.
        /// </summary>
        public void ApplyModeSetting()
        {
            IsApplying = true;
            List<BaseCmd> cmds = CurProfile.BuildSpecialCMDs((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion());
            CMDs modeCmds = new CMDs();
            modeCmds.SetCMDs(cmds);
            monitorCtrlUnit.StopShowRefreshRate();
            if (GetCurrentControlSource() == MonitorCtrlUnit.ControlSource.Local)
            {
                monitorCtrlUnit.SendCMD(modeCmds, monitorCtrlUnit.GetMonitorIndex());
            }
            else
            {
                monitorCtrlUnit.SendRemoteCMD(modeCmds, monitorCtrlUnit.GetMonitorIndex());
            }
        }

        /// <summary>
        /// Sends every profile command, always on the local path. IsApplying stays set until an
        /// apply-done or after-checking-profile event.
        /// </summary>
        public void ApplyProfileSetting()
        {
            IsApplying = true;
            List<BaseCmd> cmds = new List<BaseCmd>();
            cmds.AddRange(CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()));
            CMDs modeCmds = new CMDs();
            modeCmds.SetCMDs(cmds);
            monitorCtrlUnit.SendCMD(modeCmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Fetches the default profile for the current creator mode type and file name and copies
        /// it in.
        /// </summary>
        public void RestoreDefault()
        {
            ProfileInfo info = pageUnit.GetProfileInfo(CurProfile.CreatorModeType, CurProfile.FileName);
            RestoreDefaultForProfile(info);
        }

        /// <summary>
        /// Copies a default profile into CurProfile by reflection over its public properties. Every
        /// property of the template must be non-null, because GetType is called on each value.
        /// </summary>
        private void RestoreDefaultForProfile(ProfileInfo tempProfile)
        {
            System.Type type = tempProfile.GetType();
            PropertyInfo[] propertyInfos = type.GetProperties();
            for (int i = 0; i < propertyInfos.Length; i++)
            {
                PropertyInfo props = propertyInfos[i];
                // Gaming, Perfessional and Image are assigned from the template as a whole. Other
                // non-command properties, such as PIPPBP and Global, are left as they are.
                if (props.GetValue(tempProfile).GetType() != typeof(BaseCmd))
                {
                    switch (props.Name.ToUpperInvariant())
                    {
                        case "GAMING":
                            CurProfile.Gaming = tempProfile.Gaming;
                            break;
                        case "PERFESSIONAL":
                            CurProfile.Perfessional = tempProfile.Perfessional;
                            break;
                        case "IMAGE":
                            CurProfile.Image = tempProfile.Image;
                            break;
                        default:
                            break;
                    }
                    continue;
                }
                // A top-level command keeps its own object in CurProfile and takes only the
                // template's value; its property is found in CurProfile by name.
                BaseCmd origincmd = (BaseCmd)props.GetValue(tempProfile);
                BaseCmd tarcmd = (BaseCmd)CurProfile.GetType().GetProperties().Single(x => x.Name == props.Name).GetValue(CurProfile);

                tarcmd.CmdValue = origincmd.CmdValue;
            }
        }


        /// <summary>
        /// Sets only the profile's AdaptiveSync flags. Below UART 19 a value of 2 enables it, and
        /// any other value forces CmdValue to 1 and disables it. From UART 19 it is enabled
        /// whatever the value.
        /// </summary>
        public void SetFreeSyncEnabled(int value)
        {
            if (deviceCoordinator.GetUARTVersion() < 19)
            {
                if (value == 2)
                {
                    CurProfile.Gaming.AdaptiveSync.Enabled = true;
                }
                else
                {
                    CurProfile.Gaming.AdaptiveSync.CmdValue = 1;
                    CurProfile.Gaming.AdaptiveSync.Enabled = false;
                }
            }
            else
            {
                CurProfile.Gaming.AdaptiveSync.Enabled = true;
            }

        }

        /// <summary>
        /// Stores the index, then queues either ColorAll (index 3) or the temperature command as a
        /// Value set and reads AdaptiveSync back. The set replaces anything already queued and goes
        /// out on the next SendCommands or CheckSending call.
        /// </summary>
        public void SetColorTemperauter(int index)
        {
            List<BaseCmd> cmds = new List<BaseCmd>();
            CurProfile.Image.ColorTemperauter.CmdValue = index;
            if (index == 3)
            {
                cmds.Add(CurProfile.Image.ColorAll);
            }
            else
            {
                cmds.Add(CurProfile.Image.ColorTemperauter);
            }

            CMDs sendcmds = new CMDs();
            sendcmds.SetCMDs(cmds);
            ChangeCMD(sendcmds, ChangeCmdType.Value);
            CheckFreeSyncStatus();
        }

        /// <summary>
        /// Packs three channels into one number in base BaseColorValue (1000): R 50, G 100, B 0
        /// gives 50*1000000 + 100*1000 + 0 = 50100000. Channels up to 999 keep the result inside
        /// int. Only a changed value is queued, and a status read follows it.
        /// </summary>
        public void SetColorValue(int R, int G, int B)
        {
            int colorValue = (int)(R * System.Math.Pow(BaseColorValue, 2) + G * System.Math.Pow(BaseColorValue, 1) + B * System.Math.Pow(BaseColorValue, 0));
            if (colorValue != CurProfile.Image.ColorAll.CmdValue)
            {
                CurProfile.Image.ColorAll.CmdValue = colorValue;
                CMDs sendcmds = new CMDs();
                sendcmds.SetCMDs(CurProfile.Image.ColorAll);
                ChangeCMD(sendcmds, ChangeCmdType.Value);
                CheckMonitorStatus();
            }
        }
        public void SetColorTemperautre()
        {
            List<BaseCmd> cmds = new List<BaseCmd>();
            // At the stored index 6, which is the Customization entry of the Kelvin list, ColorAll
            // is queued after the temperature command; any other index queues the temperature
            // command alone.
            if (CurProfile.Image.ColorTemperauter.CmdValue == 6)
            {
                cmds.Add(CurProfile.Image.ColorTemperauter);
                cmds.Add(CurProfile.Image.ColorAll);
            }
            else
            {
                cmds.Add(CurProfile.Image.ColorTemperauter);
            }
            CMDs sendcmds = new CMDs();
            sendcmds.SetCMDs(cmds);
            ChangeCMD(sendcmds, PageCtrlViewModel.ChangeCmdType.Value);
            CheckMonitorStatus();
        }
        /// <summary>
        /// Same packing as SetColorValue for C, M and Y: 10, 20, 30 gives 10020030. Only a changed
        /// value is queued and read back.
        /// </summary>
        public void SetColorCMYValue(int C, int M, int Y)
        {
            int colorValue = (int)(C * System.Math.Pow(BaseColorValue, 2) + M * System.Math.Pow(BaseColorValue, 1) + Y * System.Math.Pow(BaseColorValue, 0));
            if (colorValue != CurProfile.Image.ColorCMY.CmdValue)
            {
                CurProfile.Image.ColorCMY.CmdValue = colorValue;
                CMDs sendcmds = new CMDs();
                sendcmds.SetCMDs(CurProfile.Image.ColorCMY);
                ChangeCMD(sendcmds, ChangeCmdType.Value);
                CheckMonitorStatus();
            }
        }

        /// <summary>
        /// Recomputes ColorCMY from the profile's C, M and Y fields without queuing anything.
        /// </summary>
        public void UpdateColorCMYValue()
        {
            int colorValue = (int)(CurProfile.Image.ColorC * System.Math.Pow(BaseColorValue, 2) + CurProfile.Image.ColorM * System.Math.Pow(BaseColorValue, 1) + CurProfile.Image.ColorY * System.Math.Pow(BaseColorValue, 0));
            if (colorValue != CurProfile.Image.ColorCMY.CmdValue)
            {
                CurProfile.Image.ColorCMY.CmdValue = colorValue;
            }
        }

        /// <summary>
        /// RGB From 0:100, 0:100, 0:100
        /// CMY From 00:100, 00:100, 00:100
        /// </summary>
        /// <param name="type"></param>
        /// <param name="color"></param>
        public void SetSatuarationHueColor(CommandType type, Saturation_Hue_Color color)
        {
            // Both packed values are computed, but each case uses only the one its type needs: R
            // 100, G 0, B 100 gives 100000100.
            int RGBValue = (int)(color.Color_R * System.Math.Pow(BaseColorValue, 2) + color.Color_G * System.Math.Pow(BaseColorValue, 1) + color.Color_B * System.Math.Pow(BaseColorValue, 0));
            int CMYValue = (int)(color.Color_C * System.Math.Pow(BaseColorValue, 2) + color.Color_M * System.Math.Pow(BaseColorValue, 1) + color.Color_Y * System.Math.Pow(BaseColorValue, 0));

            CMDs sendcmds = new CMDs();
            switch (type)
            {
                case CommandType.Saturation_RGB:
                    {
                        if (curProfile.Image.Saturation_RGB.CmdValue != RGBValue)
                        {
                            CurProfile.Image.Saturation_RGB.CmdValue = RGBValue;
                            // The queued command is a new object carrying the packed value, and
                            // each case replaces the whole queue.
                            sendcmds.SetCMDs(new BaseCmd()
                            {
                                CmdType = CommandType.Saturation_RGB,
                                CmdValue = RGBValue
                            });
                            ChangeCMD(sendcmds, PageCtrlViewModel.ChangeCmdType.Value);
                        }
                    }
                    break;
                case CommandType.Saturation_CMY:
                    {
                        if (curProfile.Image.Saturation_CMY.CmdValue != CMYValue)
                        {
                            CurProfile.Image.Saturation_CMY.CmdValue = CMYValue;
                            sendcmds.SetCMDs(new BaseCmd()
                            {
                                CmdType = CommandType.Saturation_CMY,
                                CmdValue = CMYValue
                            });
                            ChangeCMD(sendcmds, PageCtrlViewModel.ChangeCmdType.Value);
                        }
                    }
                    break;
                case CommandType.Hue_RGB:
                    {
                        if (curProfile.Image.Hue_RGB.CmdValue != RGBValue)
                        {
                            CurProfile.Image.Hue_RGB.CmdValue = RGBValue;
                            sendcmds.SetCMDs(new BaseCmd()
                            {
                                CmdType = CommandType.Hue_RGB,
                                CmdValue = RGBValue
                            });
                            ChangeCMD(sendcmds, PageCtrlViewModel.ChangeCmdType.Value);
                        }
                    }
                    break;
                case CommandType.Hue_CMY:
                    {
                        if (curProfile.Image.Hue_CMY.CmdValue != CMYValue)
                        {
                            CurProfile.Image.Hue_CMY.CmdValue = CMYValue;
                            sendcmds.SetCMDs(new BaseCmd()
                            {
                                CmdType = CommandType.Hue_CMY,
                                CmdValue = CMYValue
                            });
                            ChangeCMD(sendcmds, PageCtrlViewModel.ChangeCmdType.Value);
                        }
                    }
                    break;
            }

            // Runs for every type, even when nothing was queued or the type matched no case.
            CheckMonitorStatus();
        }

        /// <summary>
        /// Packs SaturationColor and HueColor into the four profile commands in place, with the
        /// same base-1000 packing, without queuing or sending.
        /// </summary>
        public void UpdateSatuarationHueColorValue()
        {
            int RGBValue = (int)(SaturationColor.Color_R * System.Math.Pow(BaseColorValue, 2) + SaturationColor.Color_G * System.Math.Pow(BaseColorValue, 1) + SaturationColor.Color_B * System.Math.Pow(BaseColorValue, 0));
            int CMYValue = (int)(SaturationColor.Color_C * System.Math.Pow(BaseColorValue, 2) + SaturationColor.Color_M * System.Math.Pow(BaseColorValue, 1) + SaturationColor.Color_Y * System.Math.Pow(BaseColorValue, 0));
            CurProfile.Image.Saturation_RGB.CmdValue = RGBValue;
            CurProfile.Image.Saturation_CMY.CmdValue = CMYValue;

            RGBValue = (int)(HueColor.Color_R * System.Math.Pow(BaseColorValue, 2) + HueColor.Color_G * System.Math.Pow(BaseColorValue, 1) + HueColor.Color_B * System.Math.Pow(BaseColorValue, 0));
            CMYValue = (int)(HueColor.Color_C * System.Math.Pow(BaseColorValue, 2) + HueColor.Color_M * System.Math.Pow(BaseColorValue, 1) + HueColor.Color_Y * System.Math.Pow(BaseColorValue, 0));
            CurProfile.Image.Hue_RGB.CmdValue = RGBValue;
            CurProfile.Image.Hue_CMY.CmdValue = CMYValue;
        }

        /// <summary>
        /// A known label stores its value in AspectRatio and returns it. An unknown label returns 0
        /// and leaves the profile unchanged.
        /// </summary>
        public int ConvertAspectRatioValue(string key)
        {
            if (AspectRatioDictionary.ContainsKey(key))
            {
                CurProfile.Image.AspectRatio.CmdValue = AspectRatioDictionary[key];
                return AspectRatioDictionary[key];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Turns the stored value into a position in aspectRatioList: 0 gives 1, 1 gives 0, and
        /// anything else gives 0.
        /// </summary>
        public int ConvertBackAspectRatio()
        {
            if (CurProfile.Image.AspectRatio.CmdValue == 0)
            {
                return 1;
            }
            else if (CurProfile.Image.AspectRatio.CmdValue == 1)
            {
                return 0;
            }
            else return 0;
        }

        /// <summary>
        /// Same as ApplyModeSetting, including setting IsApplying.
        /// </summary>
        public void SetMode()
        {
            ApplyModeSetting();
        }

        /// <summary>
        /// Hands CurProfile to the control unit.
        /// </summary>
        public void UpdateProfile()
        {
            monitorCtrlUnit.SetProfile(CurProfile);
        }

        /// <summary>
        /// Packs minutes and seconds as minutes * BaseTimerValue + seconds: 5 min 30 s gives 530,
        /// and the largest listed time, 99:59, gives 9959. Indexes 1 to 4 update their counter, and
        /// any index, including 0, becomes the selection.
        /// </summary>
        public void SetGameTimer(int index)
        {
            int timervalue = 0;
            if (index == 1)
            {
                timervalue = CurProfile.Gaming.GameMinTime1 * BaseTimerValue + CurProfile.Gaming.GameSecTime1;
                CurProfile.Gaming.GameTimerCounter1.CmdValue = timervalue;
            }
            else if (index == 2)
            {
                timervalue = CurProfile.Gaming.GameMinTime2 * BaseTimerValue + CurProfile.Gaming.GameSecTime2;
                CurProfile.Gaming.GameTimerCounter2.CmdValue = timervalue;
            }
            else if (index == 3)
            {
                timervalue = CurProfile.Gaming.GameMinTime3 * BaseTimerValue + CurProfile.Gaming.GameSecTime3;
                CurProfile.Gaming.GameTimerCounter3.CmdValue = timervalue;
            }
            else if (index == 4)
            {
                timervalue = CurProfile.Gaming.GameMinTime4 * BaseTimerValue + CurProfile.Gaming.GameSecTime4;
                CurProfile.Gaming.GameTimerCounter4.CmdValue = timervalue;
            }
            CurProfile.Gaming.GameTimerSettingSelection.CmdValue = index;
        }

        /// <summary>
        /// Goes through SendCMD, so it does nothing while IsApplying is set.
        /// </summary>
        public void CloseGameTimer()
        {
            SendCMD(CommandType.GameTimerSettingSelection, 0);
        }

        /// <summary>
        /// Sends at once, outside the queue and IsApplying. When the location is 4, the custom
        /// position, the position commands go ahead of the counter command. The new value is then
        /// replayed.
        /// </summary>
        public void SetFPSCounter(bool isEnabled)
        {
            CurProfile.Gaming.FPSCounter.CmdValue = Convert.ToInt32(isEnabled);
            List<BaseCmd> cmds = new List<BaseCmd>();
            CMDs sendCmds = new CMDs();
            if (CurProfile.Gaming.FPSCounterLoc.CmdValue == 4)
            {
                cmds.AddRange(BuildPositionCMD(CommandType.FPSCounterLocation));
            }
            cmds.Add(CurProfile.Gaming.FPSCounter);
            sendCmds.SetCMDs(cmds);
            monitorCtrlUnit.SendCMD(sendCmds, monitorCtrlUnit.GetMonitorIndex());


            UpdateBehavior(CurProfile.Gaming.FPSCounter.CmdType, CurProfile.Gaming.FPSCounter.CmdValue);
        }

        /// <summary>
        /// Only turns the counter on; a counter that is already on is left alone.
        /// </summary>
        public void ShowRefreshRate()
        {
            if (CurProfile.Gaming.FPSCounter.CmdValue == 0)
            {
                SetFPSCounter(true);
            }
        }

        /// <summary>
        /// BaseColorValue is the radix used to pack three color channels, and BaseTimerValue the
        /// minute multiplier used to pack timer values. ModeCount is the last mode index the mode
        /// hotkey reaches before it wraps to 0.
        /// </summary>
        private int BaseColorValue = 1000;
        private int BaseTimerValue = 100;
        private int ModeCount = 12;
        private int GamingModeCount = 4;

        /// <summary>
        /// Parses the id as the crosshair number; Convert.ToInt32 throws on text that is not a
        /// number. A crosshair that is on is then turned off, and that turn-off is sent only when
        /// it was on.
        /// </summary>
        public void SetCrosshair(string id)
        {
            CurProfile.Gaming.Crosshair.CmdValue = Convert.ToInt32(id);
            StopCrosshair();
        }

        /// <summary>
        /// When unchecked, sends CrosshairEnable with its stored value unchanged. When checked,
        /// sends the crosshair number, using 1 if 0 is stored. Both go through SendCMD and are
        /// dropped while IsApplying is set.
        /// </summary>
        public void SetCrosshair(bool isChecked)
        {
            if (!isChecked)
            {
                SendCMD(CurProfile.Gaming.CrosshairEnable.CmdType, CurProfile.Gaming.CrosshairEnable.CmdValue);
            }
            else
            {
                if (CurProfile.Gaming.Crosshair.CmdValue == 0)
                {

                    if (CurProfile.Gaming.Crosshair.CmdValue == 0)
                    {
                        CurProfile.Gaming.Crosshair.CmdValue = 1;
                    }
                    SendCMD(CurProfile.Gaming.Crosshair.CmdType, CurProfile.Gaming.Crosshair.CmdValue);
                }
                else
                {
                    SendCMD(CurProfile.Gaming.Crosshair.CmdType, CurProfile.Gaming.Crosshair.CmdValue);
                }
            }
        }

        public void SetSelectedGameTimer(int index)
        {
            // Stores the index only; StartGameTimer reads it.
            CurProfile.Gaming.GameTimerSelectedIndex = index;
        }

        /// <summary>
        /// Sends the position commands (custom location only) and the timer commands at once. Then
        /// it stores the selected index as the running GameTimer value and replays it.
        /// </summary>
        public void StartGameTimer()
        {
            List<BaseCmd> cmds = new List<BaseCmd>();
            if (CurProfile.Gaming.GameTimerCounterLoc.CmdValue == 4)
            {
                cmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
            }
            cmds.AddRange(CurProfile.BuildSpecialGameTimerCMD());
            CMDs sendCmds = new CMDs();
            sendCmds.SetCMDs(cmds);
            monitorCtrlUnit.SendCMD(sendCmds, monitorCtrlUnit.GetMonitorIndex());
            CurProfile.Gaming.GameTimer.CmdValue = CurProfile.Gaming.GameTimerSelectedIndex;
            UpdateBehavior(CurProfile.Gaming.GameTimer.CmdType, CurProfile.Gaming.GameTimer.CmdValue);
        }

        /// <summary>
        /// Raises any 0:00 timer to 0:01, so a timer packed afterwards by SetGameTimer is at least
        /// 1.
        /// </summary>
        public void CheckMinizeAlarmClock()
        {
            if (CurProfile.Gaming.GameMinTime1 == 0 && CurProfile.Gaming.GameSecTime1 == 0)
            {
                CurProfile.Gaming.GameSecTime1 = 1;
            }
            if (CurProfile.Gaming.GameMinTime2 == 0 && CurProfile.Gaming.GameSecTime2 == 0)
            {
                CurProfile.Gaming.GameSecTime2 = 1;
            }
            if (CurProfile.Gaming.GameMinTime3 == 0 && CurProfile.Gaming.GameSecTime3 == 0)
            {
                CurProfile.Gaming.GameSecTime3 = 1;
            }
            if (CurProfile.Gaming.GameMinTime4 == 0 && CurProfile.Gaming.GameSecTime4 == 0)
            {
                CurProfile.Gaming.GameSecTime4 = 1;
            }
        }

        /// <summary>
        /// Tells the remote client that the server is waiting for a PIP/PBP mode change, then reads
        /// the values in the model's PIPPBPCheckCommandList through CheckAudioDisplayStatus. With
        /// no function table an empty set is read.
        /// </summary>
        public void StartPBPX4()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = new List<BaseCmd>();
            BaseMonitorFunctions tempfunctions = MonitorFunctionsUtil.GetModelFunctions(CurrentModel);

            if (tempfunctions != null)
            {
                foreach (BaseCmd cmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                {
                    if (tempfunctions.PIPPBPCheckCommandList.Exists(x => x == cmd.CmdType))
                    {
                        tempcommands.Add(cmd);
                    }
                }
            }
            SendStatusMessageToClient(Monitor.Remote.Unit.RemoteStatus.Check, Monitor.Remote.Package.ConnectType.ServerWaitPIPPBPModeChanged, CommandType.None, "");
            cmds.SetCMDs(tempcommands);
            monitorCtrlUnit.CheckAudioDisplayStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Same as StartPBPX4 but reads only HDRStatus and the input source, in that order.
        /// </summary>
        public void StartPIPPBP()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = new List<BaseCmd>();

            tempcommands.Add(CurProfile.HDRStatus);

            SendStatusMessageToClient(Monitor.Remote.Unit.RemoteStatus.Check, Monitor.Remote.Package.ConnectType.ServerWaitPIPPBPModeChanged, CommandType.None, "");

            tempcommands.Add(CurProfile.Global.InputSource);

            cmds.SetCMDs(tempcommands);
            monitorCtrlUnit.CheckAudioDisplayStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Decides whether the audio and display switch commands can be used and mirrors the answer
        /// into AudioEnable. The model's PIPPBPCheckCommandList picks the rules: if it contains
        /// PIP_PBPSource2, the multi-window rules apply; otherwise the two-mode rules apply. With
        /// no function table the two-mode rules are used.
        /// </summary>
        public void AudioAndDisplayEnable()
        {
            bool isContainsSource3 = false;
            BaseMonitorFunctions tempfunctions = MonitorFunctionsUtil.GetModelFunctions(CurrentModel);
            if (tempfunctions != null)
            {
                isContainsSource3 = tempfunctions.PIPPBPCheckCommandList.Exists(x => x == CommandType.PIP_PBPSource2);
            }

            if (isContainsSource3)
            {
                // Multi-window rules. Mode 0 or below disables. Mode 1 disables when P2Source
                // equals the input source. Modes 2 to 4 disable when every window shares P1's
                // source: mode 3 with sources 1, 1, 1 disables, and with 1, 1, 2 enables. Mode 1
                // with a different source, and modes above 4, enable.
                if (CurProfile.PIPPBP.PIPPBPOff.CmdValue > 0)
                {
                    if (CurProfile.PIPPBP.PIPPBPOff.CmdValue == 1
                    &&
                    (CurProfile.PIPPBP.P2Source.CmdValue == CurProfile.Global.InputSource.CmdValue))
                    {
                        CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                        CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                        AudioEnable = false;
                    }
                    else if (CurProfile.PIPPBP.PIPPBPOff.CmdValue >= 2)
                    {
                        CurProfile.PIPPBP.AudioSwitch.Enabled = true;
                        CurProfile.PIPPBP.DisplaySwitch.Enabled = true;
                        AudioEnable = true;
                        switch (CurProfile.PIPPBP.PIPPBPOff.CmdValue)
                        {
                            case 2:
                                if (CurProfile.PIPPBP.P1Source.CmdValue == CurProfile.PIPPBP.P2Source.CmdValue)
                                {
                                    CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                                    CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                                    AudioEnable = false;
                                }
                                break;
                            case 3:
                                if (CurProfile.PIPPBP.P1Source.CmdValue == CurProfile.PIPPBP.P2Source.CmdValue
                                    && CurProfile.PIPPBP.P1Source.CmdValue == CurProfile.PIPPBP.P3Source.CmdValue)
                                {
                                    CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                                    CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                                    AudioEnable = false;
                                }
                                break;
                            case 4:
                                if (CurProfile.PIPPBP.P1Source.CmdValue == CurProfile.PIPPBP.P2Source.CmdValue
                                    && CurProfile.PIPPBP.P1Source.CmdValue == CurProfile.PIPPBP.P3Source.CmdValue
                                    && CurProfile.PIPPBP.P1Source.CmdValue == CurProfile.PIPPBP.P4Source.CmdValue)
                                {
                                    CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                                    CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                                    AudioEnable = false;
                                }
                                break;
                        }

                    }
                    else
                    {
                        CurProfile.PIPPBP.AudioSwitch.Enabled = true;
                        CurProfile.PIPPBP.DisplaySwitch.Enabled = true;
                        AudioEnable = true;
                    }
                }
                else
                {
                    CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                    CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                    AudioEnable = false;
                }
            }
            else
            {
                // Two-mode rules. PIP (mode 1) disables when P2Source equals the input source, and
                // PBP (mode 2) when PBPSource does. Any other active mode enables, and mode 0 or
                // below disables.
                if (CurProfile.PIPPBP.PIPPBPOff.CmdValue > 0)
                {
                    if (CurProfile.PIPPBP.PIPPBPOff.CmdValue == 1
                    &&
                    (CurProfile.PIPPBP.P2Source.CmdValue == CurProfile.Global.InputSource.CmdValue))
                    {

                        CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                        CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                        AudioEnable = false;
                        System.Console.WriteLine("PIPSource same disable");
                    }
                    else if (CurProfile.PIPPBP.PIPPBPOff.CmdValue == 2
                    &&
                    (CurProfile.PIPPBP.PBPSource.CmdValue == CurProfile.Global.InputSource.CmdValue))
                    {
                        CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                        CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                        AudioEnable = false;
                        System.Console.WriteLine("PBPSource same disable");
                    }
                    else
                    {
                        CurProfile.PIPPBP.AudioSwitch.Enabled = true;
                        CurProfile.PIPPBP.DisplaySwitch.Enabled = true;
                        AudioEnable = true;
                        System.Console.WriteLine("no source same enable");
                    }
                }
                else
                {
                    CurProfile.PIPPBP.AudioSwitch.Enabled = false;
                    CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
                    AudioEnable = false;
                    System.Console.WriteLine("Stop PIPPBP disable");
                }
            }


        }
        /// <summary>
        /// Unchecks every button, then checks the one that matches the profile's crosshair number.
        /// </summary>
        public void UpdateUI_Crosshair()
        {
            try
            {
                foreach (BaseRadioBtn button in CrosshairList)
                {
                    button.IsChecked = false;
                }

                // Maps the profile value onto a button position. Below UART 7 each value has its
                // own icon, so value checks button value - 1. From UART 7 values 1..2 check
                // button 0 and 3..4 check button 1. Values of 5 and above check button value - 3,
                // so 5 gives index 2 and 12 gives index 9, the last design icon. Any index past
                // the end of the list throws, and the catch below swallows it, leaving every
                // button unchecked.
                if (CurProfile.Gaming.Crosshair.CmdValue != 0)
                {
                    if (deviceCoordinator.GetUARTVersion() < 7)
                    {
                        CrosshairList[CurProfile.Gaming.Crosshair.CmdValue - 1].IsChecked = true;
                    }
                    else if (CurProfile.Gaming.Crosshair.CmdValue > 0 && CurProfile.Gaming.Crosshair.CmdValue < 3)
                    {
                        CrosshairList[0].IsChecked = true;
                    }
                    else if (CurProfile.Gaming.Crosshair.CmdValue > 2 && CurProfile.Gaming.Crosshair.CmdValue < 5)
                    {
                        CrosshairList[1].IsChecked = true;
                    }
                    else if (CurProfile.Gaming.Crosshair.CmdValue > 4)
                    {
                        CrosshairList[CurProfile.Gaming.Crosshair.CmdValue - 3].IsChecked = true;
                    }

                }
                else
                {
                    // A stored 0 checks the first button and rewrites the profile value to 1.
                    CrosshairList[0].IsChecked = true;
                    CurProfile.Gaming.Crosshair.CmdValue = 1;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills unset ruler values with their defaults and passes both to the control unit's macro
        /// key state.
        /// </summary>
        public void SetScreenAssistanceOfRulerVale()
        {
            if (ScreenAssistance_RulerCenterIconTemp == 0)
            {
                ScreenAssistance_RulerCenterIconTemp = 1;
            }
            if (ScreenAssistance_RulerEdgeIconTemp == 0)
            {
                ScreenAssistance_RulerEdgeIconTemp = 3;
            }
            monitorCtrlUnit.SetmacrokeyofScreenAssisatnceValue(ScreenAssistance_RulerCenterIconTemp, ScreenAssistance_RulerEdgeIconTemp);
        }

        /// <summary>
        /// Toggles by CrosshairEnable: 0 starts the crosshair, and any other value stops it.
        /// </summary>
        public void ChangeCrosshair()
        {
            if (CurProfile.Gaming.CrosshairEnable.CmdValue == 0)
            {
                StartCrosshair();
            }
            else
            {
                StopCrosshair();
            }
        }

        /// <summary>
        /// Marks the crosshair enabled in the profile but sends the Crosshair number command. It is
        /// sent at once, whatever IsApplying is, and the number is then replayed into the OSD
        /// state.
        /// </summary>
        public void StartCrosshair()
        {
            CurProfile.Gaming.CrosshairEnable.CmdValue = 1;
            List<BaseCmd> cmds = new List<BaseCmd>();
            CMDs sendCmds = new CMDs();
            cmds.Add(CurProfile.Gaming.Crosshair);
            sendCmds.SetCMDs(cmds);

            monitorCtrlUnit.SendCMD(sendCmds, monitorCtrlUnit.GetMonitorIndex());


            UpdateBehavior(CurProfile.Gaming.Crosshair.CmdType, CurProfile.Gaming.Crosshair.CmdValue);
        }

        /// <summary>
        /// Sends only when the crosshair was on. The profile is set to 0 first; because the send
        /// goes through SendCMD, it can be dropped while IsApplying is set, and the profile still
        /// reads 0.
        /// </summary>
        public void StopCrosshair()
        {
            if (CurProfile.Gaming.CrosshairEnable.CmdValue != 0)
            {
                CurProfile.Gaming.CrosshairEnable.CmdValue = 0;
                SendCMD(CurProfile.Gaming.CrosshairEnable.CmdType, CurProfile.Gaming.CrosshairEnable.CmdValue);
            }
        }

        /// <summary>
        /// Changes the profile value only.
        /// </summary>
        public void SetPIPPBP(int value)
        {
            CurProfile.PIPPBP.PIPPBPOff.CmdValue = value;
        }

        /// <summary>
        /// Turns PIP/PBP off. The remote client is told first that a mode change is pending. Then
        /// both switches are disabled and the off state is replayed before anything is sent.
        /// </summary>
        public void ClosePIPPBP()
        {
            SendStatusMessageToClient(Monitor.Remote.Unit.RemoteStatus.Check, Monitor.Remote.Package.ConnectType.ServerWaitPIPPBPModeChanged, CommandType.None, "");
            CurProfile.PIPPBP.AudioSwitch.Enabled = false;
            CurProfile.PIPPBP.DisplaySwitch.Enabled = false;
            CurProfile.PIPPBP.PIPPBPOff.DelayTime = 5000;
            CurProfile.PIPPBP.PIPPBPOff.CmdValue = 0;
            UpdateBehavior(CurProfile.PIPPBP.PIPPBPOff.CmdType, CurProfile.PIPPBP.PIPPBPOff.CmdValue);
            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = new List<BaseCmd>();

            // The queued command is a new object, so the 5000 DelayTime set above stays on the
            // profile's command only. Queuing it and then calling SendCommands replaces whatever
            // was waiting and sends it at once.
            tempcommands.Add(new BaseCmd()
            {
                CmdType = CommandType.PIPPBPOff,
                CmdValue = 0
            });
            cmds.SetCMDs(tempcommands);
            ChangeCMD(cmds, ChangeCmdType.Value);
            SendCommands();

            // Pushes the new state to the control unit, then works out the switch flags again; for
            // mode 0 that disables both.
            SyncPIPPBPStatus();


            AudioAndDisplayEnable();
        }

        /// <summary>
        /// Sends a fresh DisplaySwitch with value 1 at once; SetAudioSwitch does the same for
        /// audio.
        /// </summary>
        public void SetDisplaySwitch()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = new List<BaseCmd>();

            tempcommands.Add(new BaseCmd()
            {
                CmdType = CommandType.DisplaySwitch,
                CmdValue = 1
            });
            cmds.SetCMDs(tempcommands);
            monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        public void SetAudioSwitch()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = new List<BaseCmd>();

            tempcommands.Add(new BaseCmd()
            {
                CmdType = CommandType.AudioSwitch,
                CmdValue = 1
            });
            cmds.SetCMDs(tempcommands);
            monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Sends the profile's stored AudioSwitch value instead of a fixed 1.
        /// </summary>
        public void SetFourSourceAudioSwitch()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = new List<BaseCmd>();

            tempcommands.Add(new BaseCmd()
            {
                CmdType = CommandType.AudioSwitch,
                CmdValue = CurProfile.PIPPBP.AudioSwitch.CmdValue
            });
            cmds.SetCMDs(tempcommands);
            monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
        }




        /// <summary>
        /// Any nonzero GameTimer value counts as running; CheckFPSCounterValue applies the same
        /// test to the FPS counter.
        /// </summary>
        public bool CheckGameTimerValue()
        {
            if (CurProfile.Gaming.GameTimer.CmdValue == 0)
            {

                return false;
            }
            else
            {

                return true;
            }
        }

        public bool CheckFPSCounterValue()
        {
            if (CurProfile.Gaming.FPSCounter.CmdValue == 0)
            {

                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region Min & Sec interface update
        /// <summary>
        /// Filled by UpdateTimeList; SecList below likewise.
        /// </summary>
        List<string> minList = new List<string>();
        public List<string> MinList
        {
            get { return minList; }
            set
            {
                minList = value;
                OnPropertyChanged("MinList");
            }
        }

        List<string> secList = new List<string>();
        public List<string> SecList
        {
            get { return secList; }
            set
            {
                secList = value;
                OnPropertyChanged("SecList");
            }
        }
        /// <summary>
        /// update min and sec UI
        /// </summary>
        private void UpdateTimeList()
        {
            List<string> minList = new List<string>();
            List<string> secList = new List<string>();
            string time = string.Empty;
            // Builds two-digit strings: minutes 00 to 99 and seconds 00 to 59, so 7 becomes 07.
            // The locals hide the fields of the same name and are published through the setters,
            // which raise the change notifications.
            for (int i = 0; i < 100; i++)
            {
                if (i < 10)
                {
                    time = "0" + i.ToString();
                }
                else
                {
                    time = i.ToString();
                }
                minList.Add(time);

                if (i < 60)
                {
                    secList.Add(time);
                }
            }

            MinList = minList;
            SecList = secList;
        }
        #endregion

        /// <summary>
        /// Sets the profile's PIP and PBP flags from the mode, 1 for PIP and 2 for PBP. Other modes
        /// leave both flags as they were. Returns the mode.
        /// </summary>
        public int CheckPIPPBPEnabled()
        {
            //when checking is pip, change checkbox & radio check event enabled false
            if (CurProfile.PIPPBP.PIPPBPOff.CmdValue == 1)
            {
                CurProfile.PIPPBP.PIPEnabled = true;
                CurProfile.PIPPBP.PBPEnabled = false;
            }
            else if (CurProfile.PIPPBP.PIPPBPOff.CmdValue == 2)
            {
                CurProfile.PIPPBP.PIPEnabled = false;
                CurProfile.PIPPBP.PBPEnabled = true;
            }
            return CurProfile.PIPPBP.PIPPBPOff.CmdValue;
        }

        /// <summary>
        /// Reverse of CheckPIPPBPEnabled: PIP-only flags give 1 and anything else gives 2, so both
        /// flags false also gives 2.
        /// </summary>
        public void CheckPIPPBPSelected()
        {
            if (CurProfile.PIPPBP.PIPEnabled == true && CurProfile.PIPPBP.PBPEnabled == false)
            {
                CurProfile.PIPPBP.PIPPBPOff.CmdValue = 1;
            }
            else
            {
                CurProfile.PIPPBP.PIPPBPOff.CmdValue = 2;
            }
        }

        /// <summary>
        /// Adds a link only when the control unit does not know the path yet. Indexes are 1-based
        /// and follow list order. At the 12th link the first entry's button is disabled, and
        /// RemoveAppLink enables it again once there are fewer than 12.
        /// </summary>
        public void AddAppLink(string path, string fileName)
        {
            if (!monitorCtrlUnit.CheckAppExist(path))
            {
                CurProfile.LinkAppList.Add(
                    new LinkAppInfo(path)
                    {
                        Index = CurProfile.LinkAppList.Count + 1,
                        FileName = fileName
                    }
                                          );
                monitorCtrlUnit.AddAppLink(path, CurProfile.FileName);

                if (CurProfile.LinkAppList.Count == 12)
                {
                    CurProfile.LinkAppList.First().BtnEnable = false;
                }
            }
        }

        /// <summary>
        /// index is 1-based. After the removal the remaining links are renumbered 1 to n, so
        /// removing 2 from 1, 2, 3 leaves 1, 2.
        /// </summary>
        public void RemoveAppLink(int index)
        {
            monitorCtrlUnit.RemoveAppLink(CurProfile.LinkAppList[index - 1].Path);
            CurProfile.LinkAppList.RemoveAt(index - 1);
            for (int i = 0; i < CurProfile.LinkAppList.Count; i++)
            {
                CurProfile.LinkAppList[i].Index = i + 1;
            }
            if (CurProfile.LinkAppList.Count < 12)
            {
                CurProfile.LinkAppList.First().BtnEnable = true;
            }

        }

        /// <summary>
        /// Unregisters every link that has a file name from the control unit; the profile's own
        /// list is left intact.
        /// </summary>
        public void RemoveAllAppLink()
        {
            foreach (LinkAppInfo item in CurProfile.LinkAppList)
            {
                if (!string.IsNullOrEmpty(item.FileName))
                {
                    monitorCtrlUnit.RemoveAppLink(item.Path);
                }
            }
        }

        /// <summary>
        /// Renames the profile under which the control unit keeps app links.
        /// </summary>
        public void ReNameAppLink(string newName, string oldName)
        {
            monitorCtrlUnit.UpdateProfileNameWithAppLink(newName, oldName);
        }

        public bool CheckProfileNameExist()
        {
            return monitorCtrlUnit.CheckProfileNameExist(CurProfile);
        }

        public bool CheckDefaultProfileNameExist(string name)
        {
            return monitorCtrlUnit.CheckDefaultProfileNameExist(name);
        }

        /// <summary>
        /// Reads the EDID with a one-command status read.
        /// </summary>
        public void GetEDID()
        {
            CMDs cmds = new CMDs();
            cmds.SetCMDs(new BaseCmd()
            {
                CmdType = CommandType.EDIDMonitor
            });
            monitorCtrlUnit.GetMonitorStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Reads the profile's get commands plus the model's global setting commands. The monitor
        /// index comes from the device coordinator here, not from the control unit.
        /// </summary>
        public void GetMonitorStatus()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> tempcommands = CurProfile.BuildGetCommand((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion());
            tempcommands.AddRange(CurProfile.Global.GetCmds((SupportModels)deviceCoordinator.GetCurrentModel()));
            cmds.SetCMDs(tempcommands);
            monitorCtrlUnit.GetMonitorStatus(cmds, deviceCoordinator.GetMonitorIndex());
        }

        /// <summary>
        /// True from UART 16 on.
        /// </summary>
        public bool ShowFHD_FW16Layout()
        {
            if (monitorCtrlUnit.GetUARTVersion() < 16)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remote form of SendFreeSync. It builds the same command list but puts it in the remote
        /// slot and checks it with RemoteCheckInputSourceStatus. The DESIGNPROARTIST branch still
        /// uses the local queue and the local input check.
        /// </summary>
        public void RemoteSendFreeSync()
        {
            if (GetCurentModel() == SupportModels.Model_X41_DESIGNPROARTIST)
            {
                CMDs cmds = new CMDs();
                cmds.SetCMDs(CurProfile.Gaming.AdaptiveSync);
                ChangeCMD(cmds, ChangeCmdType.Value);
                CheckInputSourceStatus();
            }
            else
            {
                List<BaseCmd> tempbasecmds = new List<BaseCmd>();

                // From UART 17 the test reads FreeSyncStatus, below it AdaptiveSync. When that
                // value is 0, a PIP/PBP-off command is added if PIP/PBP is active and a ScreenSize
                // 3 command if the size is not 3. Both go ahead of AdaptiveSync, which always
                // comes last.
                if (deviceCoordinator.GetUARTVersion() >= 17)
                {
                    if (CurProfile.FreeSyncStatus.CmdValue == 0)
                    {
                        //PIP會有BUG所以強制自動關閉PIP PBP
                        if (CurProfile.PIPPBP.PIPPBPOff.CmdValue != 0)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.PIPPBPOff,
                                CmdValue = 0
                            });
                        }
                        //PIP會有BUG所以強制自動在天頂開啟Auto
                        if (CurProfile.Image.ScreenSize.CmdValue != 3)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSize,
                                CmdValue = 3
                            });
                        }
                    }
                }
                else
                {
                    if (CurProfile.Gaming.AdaptiveSync.CmdValue == 0)
                    {
                        //PIP會有BUG所以強制自動關閉PIP PBP
                        if (CurProfile.PIPPBP.PIPPBPOff.CmdValue != 0)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.PIPPBPOff,
                                CmdValue = 0
                            });
                        }
                        //PIP會有BUG所以強制自動在天頂開啟Auto
                        if (CurProfile.Image.ScreenSize.CmdValue != 3)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSize,
                                CmdValue = 3
                            });
                        }
                    }
                }
                tempbasecmds.Add(CurProfile.Gaming.AdaptiveSync);

                CMDs sendcmds = new CMDs();
                sendcmds.SetCMDs(tempbasecmds);
                ChangeRemoteCMD(sendcmds, ChangeCmdType.Value);
                RemoteCheckInputSourceStatus();
            }
        }

        /// <summary>
        /// Queues the adaptive sync change as a Value set, then reads the input source and
        /// FreeSyncSwitch back. On DESIGNPROARTIST only AdaptiveSync is queued.
        /// </summary>
        public void SendFreeSync()
        {
            if (GetCurentModel() == SupportModels.Model_X41_DESIGNPROARTIST)
            {
                CMDs cmds = new CMDs();
                cmds.SetCMDs(CurProfile.Gaming.AdaptiveSync);
                ChangeCMD(cmds, ChangeCmdType.Value);
                CheckInputSourceStatus();
            }
            else
            {
                List<BaseCmd> tempbasecmds = new List<BaseCmd>();

                // When the state value checked here is 0, an active PIP/PBP gets an off command
                // and a ScreenSize other than 3 gets a ScreenSize 3 command, both ahead of
                // AdaptiveSync.
                if (deviceCoordinator.GetUARTVersion() >= 17)
                {
                    if (CurProfile.FreeSyncStatus.CmdValue == 0)
                    {
                        //PIP會有BUG所以強制自動關閉PIP PBP
                        if (CurProfile.PIPPBP.PIPPBPOff.CmdValue != 0)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.PIPPBPOff,
                                CmdValue = 0
                            });
                        }
                        //PIP會有BUG所以強制自動在天頂開啟Auto
                        if (CurProfile.Image.ScreenSize.CmdValue != 3)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSize,
                                CmdValue = 3
                            });
                        }
                    }
                }
                else
                {
                    if (CurProfile.Gaming.AdaptiveSync.CmdValue == 0)
                    {
                        //PIP會有BUG所以強制自動關閉PIP PBP
                        if (CurProfile.PIPPBP.PIPPBPOff.CmdValue != 0)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.PIPPBPOff,
                                CmdValue = 0
                            });
                        }
                        //PIP會有BUG所以強制自動在天頂開啟Auto
                        if (CurProfile.Image.ScreenSize.CmdValue != 3)
                        {
                            tempbasecmds.Add(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSize,
                                CmdValue = 3
                            });
                        }
                    }
                }
                tempbasecmds.Add(CurProfile.Gaming.AdaptiveSync);

                CMDs sendcmds = new CMDs();
                sendcmds.SetCMDs(tempbasecmds);
                ChangeCMD(sendcmds, ChangeCmdType.Value);
                CheckInputSourceStatus();
            }
        }

        /// <summary>
        /// Flips AdaptiveSync between 1 and 0, where anything other than 1 becomes 1, and sends it
        /// at once.
        /// </summary>
        public void SendFreeSync_FHD()
        {
            List<BaseCmd> tempbasecmds = new List<BaseCmd>();
            if (CurProfile.Gaming.AdaptiveSync.CmdValue == 1)
            {
                CurProfile.Gaming.AdaptiveSync.CmdValue = 0;
            }
            else
            {
                CurProfile.Gaming.AdaptiveSync.CmdValue = 1;
            }
            tempbasecmds.Add(CurProfile.Gaming.AdaptiveSync);

            CMDs sendcmds = new CMDs();
            sendcmds.SetCMDs(tempbasecmds);
            monitorCtrlUnit.SendCMD(sendcmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Writes the value into the first BuildAllCMD command of that type, then hands it to the
        /// OSD coordinator together with the profile, model and UART version. The coordinator call
        /// happens even when no command matched.
        /// </summary>
        public void UpdateBehavior(CommandType type, int value)
        {
            foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
            {
                if (usecmd.CmdType == type)
                {
                    usecmd.CmdValue = value;
                    break;
                }
            }

            osdCoordinator.GetDefaultSetting(type, value, CurProfile, (SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion());
        }

        /// <summary>
        /// Runs only the OSD step, for any profile passed in; no profile value is written.
        /// </summary>
        public void UpdateSendingCmds(CommandType type, int value, ProfileInfo profile)
        {
            osdCoordinator.GetDefaultSetting(type, value, profile, (SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion());
        }

        /// <summary>
        /// Reads the input source and FreeSyncSwitch over the remote path, using fresh commands
        /// that carry default values.
        /// </summary>
        public void RemoteCheckInputSourceStatus()
        {
            List<BaseCmd> cmdlist = new List<BaseCmd>();

            CMDs cmds = new CMDs();
            cmdlist.Add(
                new BaseCmd()
                {
                    CmdType = CommandType.InputSource
                }
            );
            cmdlist.Add(
                new BaseCmd()
                {
                    CmdType = CommandType.FreeSyncSwitch
                }
            );
            cmds.SetCMDs(cmdlist);
            monitorCtrlUnit.RemoteCheckInputSendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Local form of RemoteCheckInputSourceStatus.
        /// </summary>
        public void CheckInputSourceStatus()
        {
            List<BaseCmd> cmdlist = new List<BaseCmd>();

            CMDs cmds = new CMDs();
            cmdlist.Add(
                new BaseCmd()
                {
                    CmdType = CommandType.InputSource
                }
            );
            cmdlist.Add(
                new BaseCmd()
                {
                    CmdType = CommandType.FreeSyncSwitch
                }
            );
            cmds.SetCMDs(cmdlist);
            monitorCtrlUnit.CheckInputSendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// From UART 17 it reads, in this order, the input source, FreeSyncStatus (except on
        /// DESIGNPROARTIST), the refresh rate, PIP/PBP mode and ScreenSize (DESIGNPROARTIST only),
        /// and GameTimer. Below 17 it reads AdaptiveSync alone.
        /// </summary>
        public void RemoteCheckFreeSyncStatus()
        {
            CMDs cmds = new CMDs();

            if (deviceCoordinator.GetUARTVersion() >= 17)
            {
                var cmdlist = new List<BaseCmd>();

                cmdlist.Add(CurProfile.Global.InputSource);
                if ((SupportModels)deviceCoordinator.GetCurrentModel() != SupportModels.Model_X41_DESIGNPROARTIST)
                {
                    cmdlist.Add(CurProfile.FreeSyncStatus);
                }
                cmdlist.Add(CurProfile.RefreshRateHz);
                if ((SupportModels)deviceCoordinator.GetCurrentModel() == SupportModels.Model_X41_DESIGNPROARTIST)
                {
                    cmdlist.Add(CurProfile.PIPPBP.PIPPBPOff);
                    cmdlist.Add(CurProfile.Image.ScreenSize);
                }
                cmdlist.Add(CurProfile.Gaming.GameTimer);
                cmds.SetCMDs(cmdlist);
            }
            else
            {
                cmds.SetCMDs(CurProfile.Gaming.AdaptiveSync);
            }

            monitorCtrlUnit.RemoteCheckMonitorStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Reads only AdaptiveSync, on the local path.
        /// </summary>
        public void CheckFreeSyncStatus()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> cmdslist = new List<BaseCmd>();
            cmdslist.Add(curProfile.Gaming.AdaptiveSync);
            cmds.SetCMDs(cmdslist);
            monitorCtrlUnit.CheckMonitorStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// From UART 17 it asks for DisplayFreqDefault with a 5000 delay, then reads the refresh
        /// rate. Below 17 it reads AdaptiveSync.
        /// </summary>
        public void CheckFreeSyncStatusByFreeSyncSwitch()
        {
            CMDs cmds = new CMDs();

            if (deviceCoordinator.GetUARTVersion() >= 17)
            {
                var cmdlist = new List<BaseCmd>();
                cmdlist.Add(new BaseCmd()
                {
                    CmdType = CommandType.DisplayFreqDefault,
                    DelayTime = 5000
                });
                cmdlist.Add(CurProfile.RefreshRateHz);
                cmds.SetCMDs(cmdlist);
            }
            else
            {
                cmds.SetCMDs(CurProfile.Gaming.AdaptiveSync);
            }
            monitorCtrlUnit.CheckMonitorStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }


        /// <summary>
        /// Remote form of CheckFreeSyncStatusByFreeSyncSwitch.
        /// </summary>
        public void RemoteCheckFreeSyncStatusByFreeSyncSwitch()
        {
            CMDs cmds = new CMDs();
            if (deviceCoordinator.GetUARTVersion() >= 17)
            {
                var cmdlist = new List<BaseCmd>();
                cmdlist.Add(new BaseCmd()
                {
                    CmdType = CommandType.DisplayFreqDefault,
                    DelayTime = 5000
                });
                cmdlist.Add(CurProfile.RefreshRateHz);
                cmds.SetCMDs(cmdlist);
            }
            else
            {
                cmds.SetCMDs(CurProfile.Gaming.AdaptiveSync);
            }
            monitorCtrlUnit.RemoteCheckMonitorStatus(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Replaces the local queue; the lock makes the set and its type change together.
        /// </summary>
        public void ChangeCMD(CMDs cmds, PageCtrlViewModel.ChangeCmdType type)
        {
            lock (CMDlock)
            {
                CurCmds = cmds;
                CurCmdsType = type;
            }
        }

        public void ClearCMD()
        {
            lock (CMDlock)
            {
                CurCmds = null;
                CurCmdsType = PageCtrlViewModel.ChangeCmdType.None;
            }
        }

        public void ChangeRemoteCMD(CMDs cmds, PageCtrlViewModel.ChangeCmdType type)
        {
            lock (RemoteCMDlock)
            {
                RemoteCmds = cmds;
                RemoteCmdsType = type;
            }
        }

        public void ClearRemoteCMD()
        {
            lock (RemoteCMDlock)
            {
                RemoteCmds = null;
                RemoteCmdsType = PageCtrlViewModel.ChangeCmdType.None;
            }
        }

        /// <summary>
        /// Sends the local queue through AfterCheckingSendCMD and returns true. It returns false
        /// when nothing is queued or when the HDR gate below blocks the send. The queue is kept in
        /// every case.
        /// </summary>
        public bool CheckSendingCmdStatus()
        {
            if (CurCmds != null)
            {

                if (CurCmdsType == ChangeCmdType.Profile)
                {
                    CMDs cmds = new CMDs();
                    List<BaseCmd> basecmds = new List<BaseCmd>();
                    // A Profile set is rebuilt here. At UART 9, when the model lists Sensor and
                    // ECOMode is 1, a Sensor 0 command with a 2000 delay goes first and ECOMode is
                    // reset to 0 in the profile.
                    if(deviceCoordinator.GetUARTVersion() == 9)
                    {
                        BaseMonitorFunctions tempfunctions = MonitorFunctionsUtil.GetModelFunctions(CurProfile.CurrentModel);
                        if (tempfunctions.CheckMonitorStatusCommandList.Exists(x => x == CommandType.Sensor))
                        {
                            if(curProfile.Global.ECOMode.CmdValue == 1)
                            {
                                basecmds.Add(
                                            new BaseCmd()
                                            {
                                                CmdType = CommandType.Sensor,
                                                CmdValue = 0,
                                                DelayTime = 2000
                                            }
                                        );

                                curProfile.Global.ECOMode.CmdValue = 0;
                            }
                        }
                    }
                    // Custom-position commands come next. On the DESIGNREVISIONARTIST models they
                    // cover a running game timer and an enabled FPS counter at location 4; on
                    // DESIGNPROARTIST only the timer; other models add none. BuildSpecialCMDs
                    // follows them.
                    switch ((SupportModels)deviceCoordinator.GetCurrentModel())
                    {
                        case SupportModels.Model_X41_DESIGNREVISIONARTIST:
                        case SupportModels.Model_X41X_DESIGNREVISIONARTIST:
                            {
                                if (CurProfile.Gaming.GameTimerEnabled == 1
                                    && CurProfile.Gaming.GameTimerCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
                                }
                                if (CurProfile.Gaming.FPSCounter.CmdValue == 1
                                    && CurProfile.Gaming.FPSCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.FPSCounterLocation));
                                }
                            }
                            break;
                        case SupportModels.Model_X41_DESIGNPROARTIST:
                            {
                                if (CurProfile.Gaming.GameTimerEnabled == 1 && CurProfile.Gaming.GameTimerCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
                                }
                            }
                            break;
                    }
                    
                    basecmds.AddRange(CurProfile.BuildSpecialCMDs((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()));
                    cmds.SetCMDs(basecmds);
                    ChangeCMD(cmds, ChangeCmdType.Profile);
                }

                // With HDRStatus 1, a single queued command whose profile counterpart is disabled
                // stops the whole send and returns false.
                if (CurProfile.HDRStatus.CmdValue == 1)
                {


                    foreach (BaseCmd curCmd in CurCmds.GetCMDs())
                    {
                        foreach (BaseCmd usecmd in CurProfile.BuildAllCMD((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
                        {
                            if (curCmd.CmdType == usecmd.CmdType)
                            {
                                if (usecmd.Enabled == false)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                monitorCtrlUnit.AfterCheckingSendCMD(CurCmds, monitorCtrlUnit.GetMonitorIndex());
                // Only Value sets are replayed after sending; Profile sets are not.
                if (CurCmdsType == PageCtrlViewModel.ChangeCmdType.Value)
                {
                    foreach (BaseCmd cmd in CurCmds.GetCMDs())
                    {
                        UpdateBehavior(cmd.CmdType, cmd.CmdValue);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }

        }

        //for HDMI & Displayport to be not disable
        public bool CheckSendingCmdStatusWithoutHDR()
        {
            // Same as CheckSendingCmdStatus but without the HDR gate, so it returns false only
            // when the queue is empty.
            if (CurCmds != null)
            {

                if (CurCmdsType == ChangeCmdType.Profile)
                {
                    CMDs cmds = new CMDs();
                    List<BaseCmd> basecmds = new List<BaseCmd>();

                    if (deviceCoordinator.GetUARTVersion() == 9)
                    {
                        BaseMonitorFunctions tempfunctions = MonitorFunctionsUtil.GetModelFunctions(CurProfile.CurrentModel);
                        if (tempfunctions.CheckMonitorStatusCommandList.Exists(x => x == CommandType.Sensor))
                        {
                            if (curProfile.Global.ECOMode.CmdValue == 1)
                            {
                                basecmds.Add(
                                            new BaseCmd()
                                            {
                                                CmdType = CommandType.Sensor,
                                                CmdValue = 0,
                                                DelayTime = 2000
                                            }
                                        );

                                curProfile.Global.ECOMode.CmdValue = 0;
                            }
                        }
                    }
                    switch ((SupportModels)deviceCoordinator.GetCurrentModel())
                    {
                        case SupportModels.Model_X41_DESIGNREVISIONARTIST:
                        case SupportModels.Model_X41X_DESIGNREVISIONARTIST:
                            {
                                if (CurProfile.Gaming.GameTimerEnabled == 1
                                    && CurProfile.Gaming.GameTimerCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
                                }
                                if (CurProfile.Gaming.FPSCounter.CmdValue == 1
                                    && CurProfile.Gaming.FPSCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.FPSCounterLocation));
                                }
                            }
                            break;
                        case SupportModels.Model_X41_DESIGNPROARTIST:
                            {
                                if (CurProfile.Gaming.GameTimerEnabled == 1 && CurProfile.Gaming.GameTimerCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
                                }
                            }
                            break;
                    }

                    basecmds.AddRange(CurProfile.BuildSpecialCMDs((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()));
                    cmds.SetCMDs(basecmds);
                    ChangeCMD(cmds, ChangeCmdType.Profile);
                }

                monitorCtrlUnit.AfterCheckingSendCMD(CurCmds, monitorCtrlUnit.GetMonitorIndex());
                if (CurCmdsType == PageCtrlViewModel.ChangeCmdType.Value)
                {
                    foreach (BaseCmd cmd in CurCmds.GetCMDs())
                    {
                        UpdateBehavior(cmd.CmdType, cmd.CmdValue);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Remote counterpart of CheckSendingCmdStatus, with no UART 9 sensor step and no HDR gate.
        /// Every sent command is replayed, whatever the set type.
        /// </summary>
        public void CheckRemoteSendingCmdStatus()
        {
            if (RemoteCmds != null)
            {

                if (RemoteCmdsType == ChangeCmdType.Profile)
                {
                    CMDs cmds = new CMDs();
                    List<BaseCmd> basecmds = new List<BaseCmd>();
                    switch ((SupportModels)deviceCoordinator.GetCurrentModel())
                    {
                        case SupportModels.Model_X41_DESIGNREVISIONARTIST:
                        case SupportModels.Model_X41X_DESIGNREVISIONARTIST:
                            {
                                if (CurProfile.Gaming.GameTimerEnabled == 1
                                    && CurProfile.Gaming.GameTimerCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
                                }
                                if (CurProfile.Gaming.FPSCounter.CmdValue == 1
                                   && CurProfile.Gaming.FPSCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.FPSCounterLocation));
                                }
                            }
                            break;
                        case SupportModels.Model_X41_DESIGNPROARTIST:
                            {
                                if (CurProfile.Gaming.GameTimerEnabled == 1 && CurProfile.Gaming.GameTimerCounterLoc.CmdValue == 4)
                                {
                                    basecmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
                                }
                            }
                            break;
                    }

                    basecmds.AddRange(CurProfile.BuildSpecialCMDs((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()));
                    cmds.SetCMDs(basecmds);
                    ChangeRemoteCMD(cmds, ChangeCmdType.Profile);
                }
                monitorCtrlUnit.RemoteAfterCheckingSendCMD(RemoteCmds, monitorCtrlUnit.GetMonitorIndex());
                foreach (BaseCmd cmd in RemoteCmds.GetCMDs())
                {
                    UpdateBehavior(cmd.CmdType, cmd.CmdValue);
                }
            }

        }

        /// <summary>
        /// Toggles the setting. A stored 1 sends FreeSyncSwitch 0 and stores 0; any other value
        /// sends 1 and stores 1. Always returns true.
        /// </summary>
        public bool CheckSendingAdaptiveSync()
        {
            CMDs cmds = new CMDs();
            if (CurProfile.Gaming.AdaptiveSync.CmdValue == 1)
            {
                cmds.SetCMDs(new BaseCmd()
                {
                    CmdType = CommandType.FreeSyncSwitch,
                    CmdValue = 0
                });
                CurProfile.Gaming.AdaptiveSync.CmdValue = 0;
            }
            else
            {
                cmds.SetCMDs(new BaseCmd()
                {
                    CmdType = CommandType.FreeSyncSwitch,
                    CmdValue = 1
                });
                CurProfile.Gaming.AdaptiveSync.CmdValue = 1;
            }
            monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
            return true;
        }

        /// <summary>
        /// Builds the same toggle but leaves the profile unchanged. Below UART 19, on models other
        /// than DESIGNPROARTIST, it sends only when the input source value is 2 and returns false
        /// otherwise. Every other case sends and returns true.
        /// </summary>
        public bool CheckRemoteSendingAdaptiveSync()
        {
            CMDs cmds = new CMDs();
            if (GetCurentModel() == SupportModels.Model_X41_DESIGNPROARTIST)
            {
                if (CurProfile.Gaming.AdaptiveSync.CmdValue == 1)
                {
                    cmds.SetCMDs(new BaseCmd()
                    {
                        CmdType = CommandType.FreeSyncSwitch,
                        CmdValue = 0
                    });
                }
                else
                {
                    cmds.SetCMDs(new BaseCmd()
                    {
                        CmdType = CommandType.FreeSyncSwitch,
                        CmdValue = 1
                    });
                }
                monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
            }
            else
            {
                if (CurProfile.Gaming.AdaptiveSync.CmdValue == 1)
                {
                    cmds.SetCMDs(new BaseCmd()
                    {
                        CmdType = CommandType.FreeSyncSwitch,
                        CmdValue = 0
                    });
                }
                else
                {
                    cmds.SetCMDs(new BaseCmd()
                    {
                        CmdType = CommandType.FreeSyncSwitch,
                        CmdValue = 1
                    });
                }
                if (deviceCoordinator.GetUARTVersion() < 19)
                {
                    if (CurProfile.Global.InputSource.CmdValue == 2)
                    {
                        monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
                    return true;
                }
            }

            return true;
        }
        /// <summary>
        /// On DESIGNPROARTIST or from UART 17 it replays the value and returns true. Otherwise only
        /// FreeSyncSwitch is replayed, and other types return false without being touched.
        /// </summary>
        public bool CheckFreeSyncEnabled(CommandType type, int value)
        {
            if (GetCurentModel() == SupportModels.Model_X41_DESIGNPROARTIST)
            {
                UpdateBehavior(type, value);
                return true;
            }
            else if (deviceCoordinator.GetUARTVersion() >= 17)
            {
                UpdateBehavior(type, value);
                return true;
            }
            else if (type == CommandType.FreeSyncSwitch)
            {
                UpdateBehavior(type, value);
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Replays four profile values into the OSD coordinator: mode, local dimming, screen size
        /// and PIP/PBP.
        /// </summary>
        public void Init_UpdateBehaviors()
        {

            UpdateBehavior(CurProfile.Perfessional.Mode.CmdType, CurProfile.Perfessional.Mode.CmdValue);
            UpdateBehavior(CurProfile.Image.LocalDimming.CmdType, CurProfile.Image.LocalDimming.CmdValue);
            UpdateBehavior(CurProfile.Image.ScreenSize.CmdType, CurProfile.Image.ScreenSize.CmdValue);
            UpdateBehavior(CurProfile.PIPPBP.PIPPBPOff.CmdType, CurProfile.PIPPBP.PIPPBPOff.CmdValue);
        }

        /// <summary>
        /// Replays into the OSD coordinator each command type in the model's SyncMonitorStatusList,
        /// taking the value from the profile. Does nothing when there is no function table.
        /// </summary>
        public void SyncMonitorStatus()
        {
            BaseMonitorFunctions tempfunctions = MonitorFunctionsUtil.GetModelFunctions(GetCurentModel());

            if (tempfunctions != null)
            {
                PropertyInfo[] propertyInfos = CurProfile.GetType().GetProperties();
                foreach (CommandType type in tempfunctions.SyncMonitorStatusList)
                {
                    foreach (PropertyInfo props in propertyInfos)
                    {
                        // Group properties (Gaming, Perfessional, Image, PIPPBP, Global) are
                        // searched one level deep. Other non-command properties give null and the
                        // search moves on. The first hit ends the search for that type, a type
                        // found nowhere is skipped, and a property whose value is null throws.
                        if (props.GetValue(CurProfile).GetType() != typeof(BaseCmd))
                        {
                            BaseCmd basecmd = null;
                            switch (props.Name.ToUpperInvariant())
                            {
                                case "GAMING":
                                    basecmd = FindCmdTypeInProfileProperites(CurProfile.Gaming, type);
                                    break;
                                case "PERFESSIONAL":
                                    basecmd = FindCmdTypeInProfileProperites(CurProfile.Perfessional, type);
                                    break;
                                case "IMAGE":
                                    basecmd = FindCmdTypeInProfileProperites(CurProfile.Image, type);
                                    break;
                                case "PIPPBP":
                                    basecmd = FindCmdTypeInProfileProperites(CurProfile.PIPPBP, type);
                                    break;
                                case "GLOBAL":
                                    basecmd = FindCmdTypeInProfileProperites(CurProfile.Global, type);
                                    break;
                                default:
                                    break;
                            }
                            if (basecmd != null)
                            {
                                UpdateBehavior(basecmd.CmdType, basecmd.CmdValue);
                                break;
                            }
                        }
                        else
                        {
                            BaseCmd origincmd = (BaseCmd)props.GetValue(CurProfile);

                            if (origincmd.CmdType == type)
                            {
                                UpdateBehavior(origincmd.CmdType, origincmd.CmdValue);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first command-typed property of the settings object that has the given type,
        /// or null. Like its caller, it throws on a property whose value is null.
        /// </summary>
        private BaseCmd FindCmdTypeInProfileProperites(object setting, CommandType cmdType)
        {

            foreach (PropertyInfo infos in setting.GetType().GetProperties())
            {
                if (infos.GetValue(setting).GetType() != typeof(BaseCmd))
                {
                    continue;
                }

                BaseCmd cmd = (BaseCmd)infos.GetValue(setting);
                if (cmd.CmdType == cmdType)
                {
                    return cmd;
                }
            }

            return null;
        }
        /// <summary>
        /// The three listed models replay HDR, mode, local dimming, screen size and PIP/PBP. Other
        /// models replay the input source and then FreeSyncStatus from UART 17, or AdaptiveSync
        /// below it.
        /// </summary>
        public void SyncFreeSyncStatus()
        {

            switch (GetCurentModel())
            {
                case SupportModels.Model_X41_DESIGNPROARTIST:
                case SupportModels.Model_X41_DESIGNREVISIONARTIST:
                case SupportModels.Model_X41X_DESIGNREVISIONARTIST:
                    {
                        UpdateBehavior(CurProfile.HDRStatus.CmdType, CurProfile.HDRStatus.CmdValue);
                        UpdateBehavior(CurProfile.Perfessional.Mode.CmdType, CurProfile.Perfessional.Mode.CmdValue);
                        UpdateBehavior(CurProfile.Image.LocalDimming.CmdType, CurProfile.Image.LocalDimming.CmdValue);
                        UpdateBehavior(CurProfile.Image.ScreenSize.CmdType, CurProfile.Image.ScreenSize.CmdValue);
                        UpdateBehavior(CurProfile.PIPPBP.PIPPBPOff.CmdType, CurProfile.PIPPBP.PIPPBPOff.CmdValue);
                    }
                    break;
                default:
                    {
                        if (deviceCoordinator.GetUARTVersion() >= 17)
                        {
                            UpdateBehavior(CurProfile.Global.InputSource.CmdType, CurProfile.Global.InputSource.CmdValue);
                            UpdateBehavior(CurProfile.FreeSyncStatus.CmdType, CurProfile.FreeSyncStatus.CmdValue);
                        }
                        else
                        {
                            UpdateBehavior(CurProfile.Global.InputSource.CmdType, CurProfile.Global.InputSource.CmdValue);
                            UpdateBehavior(CurProfile.Gaming.AdaptiveSync.CmdType, CurProfile.Gaming.AdaptiveSync.CmdValue);
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Hands the message to the control unit for the remote client.
        /// </summary>
        public void SendMessageToClient(Monitor.Remote.Package.ConnectType connectType, CommandType commandType, string commandValue)
        {
            monitorCtrlUnit.SendMessageToClient(connectType, commandType, commandValue);
        }

        public void ChangeRemoteCheckStatus(Monitor.Remote.Unit.RemoteStatus status)
        {
            monitorCtrlUnit.ChangeRemoteCheckStatus(status);
        }

        /// <summary>
        /// Sets the remote check status before sending the message, so the status is already in
        /// place when the message goes out.
        /// </summary>
        public void SendStatusMessageToClient(Monitor.Remote.Unit.RemoteStatus status, Monitor.Remote.Package.ConnectType connectType, CommandType commandType, string commandValue)
        {
            monitorCtrlUnit.ChangeRemoteCheckStatus(status);
            monitorCtrlUnit.SendMessageToClient(connectType, commandType, commandValue);
        }

        /// <summary>
        /// The refresh rate value is stored in the control unit; GetRefreshRateValue reads it back.
        /// </summary>
        public void SetRefreshRateValue(int value)
        {
            monitorCtrlUnit.SetRefreshRateValue(value);
        }

        public int GetRefreshRateValue()
        {
            return monitorCtrlUnit.GetRefreshRateValue();
        }


        /// <summary>
        /// Changes the profile only: any nonzero value marks the crosshair enabled.
        /// </summary>
        public void SetScreenAssistanceStatus(int value)
        {
            if (value != 0)
            {
                CurProfile.Gaming.CrosshairEnable.CmdValue = 1;
            }
            else
            {
                CurProfile.Gaming.CrosshairEnable.CmdValue = 0;
            }
        }

        /// <summary>
        /// Like StopCrosshair, but sent over the remote path, which IsApplying does not block.
        /// </summary>
        public void RemoteStopCrosshair()
        {
            if (CurProfile.Gaming.CrosshairEnable.CmdValue != 0)
            {
                CurProfile.Gaming.CrosshairEnable.CmdValue = 0;
                CMDs cmds = new CMDs();
                cmds.SetCMDs(CurProfile.Gaming.CrosshairEnable);
                monitorCtrlUnit.SendRemoteCMD(cmds, monitorCtrlUnit.GetMonitorIndex());

            }
        }

        /// <summary>
        /// True from UART 17 on.
        /// </summary>
        public bool EnableOSDBehavior_FW17()
        {
            if (monitorCtrlUnit.GetUARTVersion() < 17)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clamps negative values to 0 across the get commands: -1 becomes 0, and 5 stays 5. The
        /// overload without a parameter does the same for CurProfile.
        /// </summary>
        public void CheckProfileData(ProfileInfo profile)
        {
            foreach (BaseCmd cmd in profile.BuildGetCommand((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
            {
                if (cmd.CmdValue < 0)
                {
                    cmd.CmdValue = 0;
                }
            }
        }

        public void CheckProfileData()
        {
            foreach (BaseCmd cmd in CurProfile.BuildGetCommand((SupportModels)deviceCoordinator.GetCurrentModel(), deviceCoordinator.GetUARTVersion()))
            {
                if (cmd.CmdValue < 0)
                {
                    cmd.CmdValue = 0;
                }
            }
        }

        /// <summary>
        /// Goes through the HDRVisible setter so the change is announced.
        /// </summary>
        public void SetHDRVisible(bool enable)
        {
            HDRVisible = enable;
        }


        public void SetStandardBtnHeight(int value)
        {
            StandardBtnHeight = value;
        }

        /// <summary>
        /// Works out the PIP position limits again for the current PIP size and pushes PIPPBP to
        /// the control unit together with the input source and profile name. It then notifies both
        /// max properties so bound controls read the new limits.
        /// </summary>
        public void SyncPIPPBPStatus()
        {
            IconPositionFactory.SyncPIPMaxLocationValue(GetCurentModel(), CurProfile.PIPPBP.PIPSize.CmdValue);
            monitorCtrlUnit.SetPIPPBP(CurProfile.PIPPBP, CurProfile.Global.InputSource.CmdValue, CurProfile.FileName);
            OnPropertyChanged("PIPPosXMax");
            OnPropertyChanged("PIPPosYMax");
        }

        /// <summary>
        /// Pulls the PIP/PBP state from the control unit into the profile. GetPIPPBP is called
        /// again for each value it reads.
        /// </summary>
        public void GetPIPPBPStatus()
        {

            CurProfile.PIPPBP.PIPPBPOff.CmdValue = monitorCtrlUnit.GetPIPPBP().PIPPBPOff.CmdValue;
            CurProfile.PIPPBP.PIPSource.CmdValue = monitorCtrlUnit.GetPIPPBP().PIPSource.CmdValue;
            CurProfile.PIPPBP.PBPSource.CmdValue = monitorCtrlUnit.GetPIPPBP().PBPSource.CmdValue;
            CurProfile.PIPPBP.P1Source.CmdValue = monitorCtrlUnit.GetPIPPBP().P1Source.CmdValue;
            CurProfile.PIPPBP.P2Source.CmdValue = monitorCtrlUnit.GetPIPPBP().P2Source.CmdValue;
            CurProfile.PIPPBP.P3Source.CmdValue = monitorCtrlUnit.GetPIPPBP().P3Source.CmdValue;
            CurProfile.PIPPBP.P4Source.CmdValue = monitorCtrlUnit.GetPIPPBP().P4Source.CmdValue;

            // When the stored state came from a mode other than Standard and PIP is on, differing
            // custom positions are taken over through the setters and the merged state is pushed
            // back.
            if (monitorCtrlUnit.SyncPIPPBPFromMode != "Standard")
            {
                if (CurProfile.PIPPBP.PIPPBPOff.CmdValue == 1)
                {
                    if (CurProfile.PIPPBP.PIPCustomLocationPX != monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPX)
                    {
                        PIPPosX = monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPX;
                    }
                    if (CurProfile.PIPPBP.PIPCustomLocationPY != monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPY)
                    {
                        PIPPosY = monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPY;
                    }
                    monitorCtrlUnit.SetPIPPBP(CurProfile.PIPPBP, CurProfile.Global.InputSource.CmdValue, CurProfile.FileName);
                }
            }
            else if (CurProfile.FileName != "Standard")
            {
                // For a profile other than Standard, differing PIP positions are taken over
                // without pushing back.
                if (CurProfile.PIPPBP.PIPPBPOff.CmdValue == 1)
                {
                    if (CurProfile.PIPPBP.PIPCustomLocationPX != monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPX)
                    {
                        PIPPosX = monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPX;
                    }
                    if (CurProfile.PIPPBP.PIPCustomLocationPY != monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPY)
                    {
                        PIPPosY = monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPY;
                    }
                }
            }
            else
            {
                // Here the setters run only when the values already match. Their effect is to
                // write the icon store again and raise change notifications.
                if (CurProfile.PIPPBP.PIPCustomLocationPX == monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPX)
                {
                    PIPPosX = monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPX;
                }
                if (CurProfile.PIPPBP.PIPCustomLocationPY == monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPY)
                {
                    PIPPosY = monitorCtrlUnit.GetPIPPBP().PIPCustomLocationPY;
                }
            }


            // The input source is taken from the control unit last, after the positions.
            CurProfile.Global.InputSource.CmdValue = monitorCtrlUnit.GetInputSourceStatus();
        }

        /// <summary>
        /// Hands the profile's global settings to the control unit; GetGlobalSetting reads its
        /// synced copy back.
        /// </summary>
        public void SyncGlobalSetting()
        {
            monitorCtrlUnit.TempGlobalSetting(CurProfile.Global);
        }

        public GlobalSetting GetGlobalSetting()
        {
            return monitorCtrlUnit.GetGlobalSettingForSync();
        }

        /// <summary>
        /// Asks the control unit whether a send is in progress.
        /// </summary>
        public bool GetSending()
        {
            return monitorCtrlUnit.GetSending();
        }


        /// <summary>
        /// Splits the setting's packed Saturation_RGB into digit groups, or returns null when no
        /// profile is loaded.
        /// </summary>
        private int[] UpdateSaturationHueColor(ImageSetting setting)
        {
            if (curProfile != null)
            {
                return SeparateDigits(setting.Saturation_RGB.CmdValue);
            }
            return null;
        }

        /// <summary>
        /// Splits a packed value into groups, lowest group first. From 100100100 up it splits by
        /// 1000, so 100100100 gives 100, 100, 100. From 101010 up it splits by 100, and below that
        /// by 10. Zero or a negative value gives an empty array.
        /// </summary>
        private int[] SeparateDigits(int value)
        {
            List<int> seperatevalues = new List<int>();

            while (value > 0)
            {
                if (value >= 100100100)
                {
                    while (value > 0)
                    {
                        seperatevalues.Add(value % 1000);
                        value /= 1000;
                    }
                }
                else if (value >= 101010)
                {
                    while (value > 0)
                    {
                        seperatevalues.Add(value % 100);
                        value /= 100;
                    }
                }
                else
                {
                    seperatevalues.Add(value % 10);
                    value /= 10;
                }

            }

            return seperatevalues.ToArray();
        }

        /// <summary>
        /// Hands the PIP/PBP mode to the control unit.
        /// </summary>
        public void OnSetPBPMode(int mode)
        {
            monitorCtrlUnit.SetPBPModeValue(mode);
        }

        /// <summary>
        /// Sends a location command at once. For value 4 on CrosshairLocation or
        /// GameTimerCounterLoc, the matching position commands go ahead of it. The profile is not
        /// updated here.
        /// </summary>
        public void SetLocPosition(CommandType type, int value)
        {
            List<BaseCmd> cmds = new List<BaseCmd>();

            CMDs sendcmds = new CMDs();

            switch (type)
            {
                case CommandType.CrosshairLocation:
                    if (value == 4)
                    {
                        cmds.AddRange(BuildPositionCMD(CommandType.ScreenAssistanceSetting));
                    }
                    break;
                case CommandType.GameTimerCounterLoc:
                    if (value == 4)
                    {
                        cmds.AddRange(BuildPositionCMD(CommandType.GameTimerCounterLocation));
                    }
                    break;
            }
            cmds.Add(new BaseCmd()
            {
                CmdType = type,
                CmdValue = value
            });
            sendcmds.SetCMDs(cmds);
            monitorCtrlUnit.SendCMD(sendcmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Loads and returns the per-model icon position tables that the control unit keeps.
        /// </summary>
        public void OnLoadIconPos(Dictionary<string, List<IconPosition>> datas)
        {
            monitorCtrlUnit.LoadModelIconPosData(datas);
        }

        public Dictionary<string, List<IconPosition>> OnSaveIconPos()
        {
            return monitorCtrlUnit.GetModeIconPosDatas();
        }

        /// <summary>
        /// Reloads every icon position from the control unit through the setters, which write them
        /// back to the store and the profile, then takes the Pre snapshots.
        /// </summary>
        public void UpdateIconPos()
        {
            ScreenAssistancePosX = monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.ScreenAssistanceSetting);
            ScreenAssistancePosY = monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.ScreenAssistanceSetting);
            AlarmClockPosX = monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.GameTimerCounterLocation);
            AlarmClockPosY = monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.GameTimerCounterLocation);
            PIPPosX = monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.PIP_PBPLocation);
            PIPPosY = monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.PIP_PBPLocation);
            RefreshRatePosX = monitorCtrlUnit.GetIconPosX(CurProfile, CommandType.FPSCounterLocation);
            RefreshRatePosY = monitorCtrlUnit.GetIconPosY(CurProfile, CommandType.FPSCounterLocation);

            PreScreenAssistancePosX = ScreenAssistancePosX;
            PreScreenAssistancePosY = ScreenAssistancePosY;

            PreAlarmClockPosX = AlarmClockPosX;
            PreAlarmClockPosY = AlarmClockPosY;

            PrePIPPosX = PIPPosX;
            PrePIPPosY = PIPPosY;

            PreRefreshRatePosX = RefreshRatePosX;
            PreRefreshRatePosY = RefreshRatePosY;
        }

        /// <summary>
        /// Moves an icon by a step and clamps it to 0..max: X 5 with step -10 ends at 0, and X 95
        /// with step 10 and max 100 ends at 100. Each assignment goes through the setter, so an
        /// out-of-range value reaches the store before the clamp writes over it. Unknown types do
        /// nothing.
        /// </summary>
        public void OnSetIconPosX(int _value, CommandType type)
        {
            switch (type)
            {
                case CommandType.ScreenAssistanceSetting:
                    ScreenAssistancePosX = ScreenAssistancePosX + _value;
                    if (ScreenAssistancePosX < 0)
                        ScreenAssistancePosX = 0;
                    if (ScreenAssistancePosX > ScreenAssistancePosXMax)
                        ScreenAssistancePosX = ScreenAssistancePosXMax;
                    break;
                case CommandType.GameTimerCounterLocation:
                    AlarmClockPosX = AlarmClockPosX + _value;
                    if (AlarmClockPosX < 0)
                        AlarmClockPosX = 0;
                    if (AlarmClockPosX > AlarmClockPosXMax)
                        AlarmClockPosX = AlarmClockPosXMax;
                    break;
                case CommandType.PIP_PBPLocation:
                    PIPPosX = PIPPosX + _value;
                    if (PIPPosX < 0)
                        PIPPosX = 0;
                    if (PIPPosX > PIPPosXMax)
                        PIPPosX = PIPPosXMax;
                    break;
                case CommandType.FPSCounterLocation:
                    RefreshRatePosX = RefreshRatePosX + _value;
                    if (RefreshRatePosX < 0)
                        RefreshRatePosX = 0;
                    if (RefreshRatePosX > RefreshRatePosXMax)
                        RefreshRatePosX = RefreshRatePosXMax;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Y counterpart of OnSetIconPosX, with the same clamping and the same order of writes.
        /// </summary>
        public void OnSetIconPosY(int _value, CommandType type)
        {
            switch (type)
            {
                case CommandType.ScreenAssistanceSetting:
                    ScreenAssistancePosY = ScreenAssistancePosY + _value;
                    if (ScreenAssistancePosY < 0)
                        ScreenAssistancePosY = 0;
                    if (ScreenAssistancePosY > ScreenAssistancePosYMax)
                        ScreenAssistancePosY = ScreenAssistancePosYMax;
                    break;
                case CommandType.GameTimerCounterLocation:
                    AlarmClockPosY = AlarmClockPosY + _value;
                    if (AlarmClockPosY < 0)
                        AlarmClockPosY = 0;
                    if (AlarmClockPosY > AlarmClockPosYMax)
                        AlarmClockPosY = AlarmClockPosYMax;
                    break;
                case CommandType.PIP_PBPLocation:
                    PIPPosY = PIPPosY + _value;
                    if (PIPPosY < 0)
                        PIPPosY = 0;
                    if (PIPPosY > PIPPosYMax)
                        PIPPosY = PIPPosYMax;
                    break;
                case CommandType.FPSCounterLocation:
                    RefreshRatePosY = RefreshRatePosY + _value;
                    if (RefreshRatePosY < 0)
                        RefreshRatePosY = 0;
                    if (RefreshRatePosY > RefreshRatePosYMax)
                        RefreshRatePosY = RefreshRatePosYMax;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends one icon's position at once and snapshots it. PIP X is doubled here, so a stored
        /// 120 goes out as 240. Unknown types send an empty set.
        /// </summary>
        public void SendPositionCMD(CommandType type)
        {
            OnPositionSetting = true;
            List<BaseCmd> cmds = new List<BaseCmd>();
            CMDs sendCmds;
            switch (type)
            {
                case CommandType.ScreenAssistanceSetting:
                    PreScreenAssistancePosX = ScreenAssistancePosX;
                    PreScreenAssistancePosY = ScreenAssistancePosY;

                    cmds.AddRange(CurProfile.BuildScreenAssistancePositionCMD(ScreenAssistancePosX, ScreenAssistancePosY));
                    break;
                case CommandType.PIP_PBPLocation:
                    int FourPIPPositionX = PIPPosX * 2;
                    PrePIPPosX = PIPPosX;
                    PrePIPPosY = PIPPosY;
                    cmds.AddRange(CurProfile.BuildPIPPositionCMD(FourPIPPositionX,PIPPosY));
                    break;
                case CommandType.GameTimerCounterLocation:
                    PreAlarmClockPosX = AlarmClockPosX;
                    PreAlarmClockPosY = AlarmClockPosY;
                    cmds.AddRange(CurProfile.BuildAlarmClockPositionCMD(AlarmClockPosX, AlarmClockPosY));
                    break;
                case CommandType.FPSCounterLocation:
                    PreRefreshRatePosX = RefreshRatePosX;
                    PreRefreshRatePosY = RefreshRatePosY;
                    cmds.AddRange(CurProfile.BuildRefreshRatePositionCMD(RefreshRatePosX, RefreshRatePosY));
                    break;
                default:
                    break;
            }

            sendCmds = new CMDs();
            sendCmds.SetCMDs(cmds);
            monitorCtrlUnit.SendCMD(sendCmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Returns the commands without sending them, so callers can put them in front of a larger
        /// set. Unlike SendPositionCMD, it passes PIP X undoubled and does not set
        /// OnPositionSetting.
        /// </summary>
        public List<BaseCmd> BuildPositionCMD(CommandType type)
        {
            List<BaseCmd> cmds = new List<BaseCmd>();
            switch (type)
            {
                case CommandType.ScreenAssistanceSetting:
                    PreScreenAssistancePosX = ScreenAssistancePosX;
                    PreScreenAssistancePosY = ScreenAssistancePosY;
                    cmds.AddRange(CurProfile.BuildScreenAssistancePositionCMD(ScreenAssistancePosX, ScreenAssistancePosY));
                    break;
                case CommandType.PIP_PBPLocation:
                    PrePIPPosX = PIPPosX;
                    PrePIPPosY = PIPPosY;
                    cmds.AddRange(CurProfile.BuildPIPPositionCMD(PIPPosX, PIPPosY));

                    break;
                case CommandType.GameTimerCounterLocation:
                    PreAlarmClockPosX = AlarmClockPosX;
                    PreAlarmClockPosY = AlarmClockPosY;
                    cmds.AddRange(CurProfile.BuildAlarmClockPositionCMD(AlarmClockPosX, AlarmClockPosY));
                    break;
                case CommandType.FPSCounterLocation:
                    PreRefreshRatePosX = RefreshRatePosX;
                    PreRefreshRatePosY = RefreshRatePosY;
                    cmds.AddRange(CurProfile.BuildRefreshRatePositionCMD(RefreshRatePosX, RefreshRatePosY));
                    break;
                default:
                    break;
            }

            return cmds;

        }

        /// <summary>
        /// Moves the screen assistance icon to the model's middle position and sends it.
        /// </summary>
        public void ResetScreenAssistancePos()
        {
            ScreenAssistancePosX = monitorCtrlUnit.GetMidScreenAssistancePosX(GetCurentModel());
            ScreenAssistancePosY = monitorCtrlUnit.GetMidScreenAssistancePosY(GetCurentModel());
            SendPositionCMD(CommandType.ScreenAssistanceSetting);

        }

        /// <summary>
        /// Returns false when the value is already stored. Returns true after a change, and also
        /// for unknown types, which change nothing. SetPositionYValue follows the same rule.
        /// </summary>
        public bool SetPositionXValue(CommandType type, int value)
        {
            switch (type)
            {
                case CommandType.ScreenAssistanceSetting:
                    if (ScreenAssistancePosX == value)
                        return false;
                    ScreenAssistancePosX = value;
                    break;
                case CommandType.GameTimerCounterLocation:
                    if (AlarmClockPosX == value)
                        return false;
                    AlarmClockPosX = value;
                    break;
                case CommandType.PIP_PBPLocation:
                    if (PIPPosX == value)
                        return false;
                    PIPPosX = value;
                    break;
                case CommandType.FPSCounterLocation:
                    if (RefreshRatePosX == value)
                        return false;
                    RefreshRatePosX = value;
                    break;
                default:
                    break;
            }
            return true;
        }

        public bool SetPositionYValue(CommandType type, int value)
        {
            switch (type)
            {
                case CommandType.ScreenAssistanceSetting:
                    if (ScreenAssistancePosY == value)
                        return false;
                    ScreenAssistancePosY = value;
                    break;
                case CommandType.GameTimerCounterLocation:
                    if (AlarmClockPosY == value)
                        return false;
                    AlarmClockPosY = value;
                    break;
                case CommandType.PIP_PBPLocation:
                    if (PIPPosY == value)
                        return false;
                    PIPPosY = value;
                    break;
                case CommandType.FPSCounterLocation:
                    if (RefreshRatePosY == value)
                        return false;
                    RefreshRatePosY = value;
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Sends the color with the profile command's type, but leaves the profile value unchanged.
        /// </summary>
        public void SetScreenAssistanceColor(int value)
        {
            CMDs cmds = new CMDs();
            cmds.SetCMDs(new BaseCmd()
            {
                CmdType = CurProfile.Gaming.ScreenAssistanceColor.CmdType,
                CmdValue = value
            });
            monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
        }

        /// <summary>
        /// Renames the position data the control unit keeps for CurProfile.
        /// </summary>
        public void ChangeNameWithPos(string name)
        {
            monitorCtrlUnit.ChangeNameWithPosData(CurProfile, name);
        }

        /// <summary>
        /// Like SyncPIPPBPStatus, but without pushing the PIP/PBP state to the control unit.
        /// </summary>
        public void UpdatePIPCustomizeMaxYYValue()
        {
            IconPositionFactory.SyncPIPMaxLocationValue(GetCurentModel(), CurProfile.PIPPBP.PIPSize.CmdValue);
            OnPropertyChanged("PIPPosXMax");
            OnPropertyChanged("PIPPosYMax");
        }


        /// <summary>
        /// Eco mode is offered only at UART version 9.
        /// </summary>
        public bool EnableECOMode()
        {
            if (monitorCtrlUnit.GetUARTVersion() == 9)
            {
                return true;
            }
            return false;
        }

        #region micro key
        /// <summary>
        /// Tells the micro key unit that this object handles OSD functions.
        /// </summary>
        public MicroKeyUnit.FunctionType GetMicroKeyType()
        {
            return MicroKeyUnit.FunctionType.OSDFunction;
        }

        /// <summary>
        /// A press acts as the page's own controls do, and OnMarcokeyUpdateUI has the page keep the
        /// profile. value is the position of the chosen choice in GetKeySubValues, -1 when it is
        /// gone; for Crosshair it is the crosshair number, 0 keeping the profile's own.
        /// </summary>
        public void onMicroKeyPressed(MicroKeyUnit.FuncActive act, int value)
        {
            // The profile collection is fetched on every press, so positions match the tabs as
            // they are now.
            ObservableCollection<TabInfo> profiles = monitorCtrlUnit.GetCurProfiles();
            switch (act)
            {
                case MicroKeyUnit.FuncActive.Profile:
                    // An out-of-range position is ignored.
                    if (value >= 0 && value < profiles.Count)
                    {
                        monitorCtrlUnit.SwitchProfile(profiles[value].Info.FileName);
                    }
                    return;
                case MicroKeyUnit.FuncActive.ProfileSwitch:
                    // The next profile; after the last one, the first.
                    int next = (profiles.IndexOf(profiles.FirstOrDefault(x => x.TabSelected)) + 1) % profiles.Count;
                    // With no tab selected, IndexOf gives -1, so the first profile is chosen.
                    monitorCtrlUnit.SwitchProfile(profiles[next].Info.FileName);
                    return;
                case MicroKeyUnit.FuncActive.Crosshair:
                    // A number replaces the stored one only while the crosshair is off, so a press
                    // while it is on just turns it off.
                    if (CurProfile.Gaming.CrosshairEnable.CmdValue == 0 && value > 0)
                    {
                        CurProfile.Gaming.Crosshair.CmdValue = value;
                    }
                    ChangeCrosshair();
                    UpdateUI_Crosshair();
                    break;
                case MicroKeyUnit.FuncActive.PIP:
                    // Mode 0 is off, 1 PIP, 2 and above PBP. The mode read back after it is set
                    // raises OnMarcokeyUpdateUI.
                    SetPIPPBP(CurProfile.PIPPBP.PIPPBPOff.CmdValue == 1 ? 0 : 1);
                    // OnSetPBPMode hands the new mode to the control unit. PIP toggles between 1
                    // and 0, and a PIP press during PBP gives 1.
                    OnSetPBPMode(CurProfile.PIPPBP.PIPPBPOff.CmdValue);
                    return;
                case MicroKeyUnit.FuncActive.PBP:
                    // Any mode above 1 turns off, otherwise the mode becomes 2, so a PBP press
                    // during PIP switches straight to PBP.
                    SetPIPPBP(CurProfile.PIPPBP.PIPPBPOff.CmdValue > 1 ? 0 : 2);
                    OnSetPBPMode(CurProfile.PIPPBP.PIPPBPOff.CmdValue);
                    return;
                case MicroKeyUnit.FuncActive.InputSource:
                    // A negative value means the choice is gone. The source command goes through
                    // SendCMD, which IsApplying can drop, but the control unit's input status is
                    // updated either way.
                    if (value < 0)
                    {
                        return;
                    }
                    SendCMD(CommandType.InputSource, value);
                    monitorCtrlUnit.SetInputSourceStatus(value);
                    break;
                default:
                    return;
            }

            // Only the Crosshair and InputSource cases get here; the other cases have already
            // returned.
            if (OnMarcokeyUpdateUI != null)
            {
                OnMarcokeyUpdateUI(act, null);
            }
        }

        /// <summary>
        /// The choices the settings view offers: the profiles, the model's input sources in the
        /// order of their values, and for Crosshair the icons by crosshair number as
        /// UpdateUI_Crosshair maps them (below UART 7 the icon at number - 1; from UART 7, 1 and 2 the
        /// first icon, 3 and 4 the second, from 5 the icon at number - 3; 0 names none). The other
        /// functions have none.
        /// </summary>
        public List<string> GetKeySubValues(MicroKeyUnit.FuncActive act)
        {
            switch (act)
            {
                case MicroKeyUnit.FuncActive.Profile:
                    return monitorCtrlUnit.GetCurProfiles().Select(x => x.Info.FileName).ToList();
                case MicroKeyUnit.FuncActive.InputSource:
                    return MonitorFunctionsUtil.GetModelFunctions(GetCurentModel()).Common_MicroKey_InputSourceList;
                case MicroKeyUnit.FuncActive.Crosshair:
                    // Position 0 is an empty name, for crosshair number 0.
                    List<string> names = new List<string>() { string.Empty };
                    bool byNumber = deviceCoordinator.GetUARTVersion() < 7;
                    // The loop runs while the mapped icon index is in range. With the initial
                    // lists that gives numbers 1 to 9 below UART 7, ten names in all. From UART 7
                    // it gives numbers 1 to 12, thirteen names in all.
                    for (int number = 1; number - (byNumber ? 1 : 3) < CrosshairList.Count; number++)
                    {
                        names.Add(CrosshairList[byNumber ? number - 1 : number < 3 ? 0 : number < 5 ? 1 : number - 3].ToolTipString);
                    }
                    return names;
                default:
                    return null;
            }
        }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event on whichever thread runs the setter; there are no subscribers before
        /// the view binds.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
}
