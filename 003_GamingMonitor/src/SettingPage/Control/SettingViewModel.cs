/*
 * Backs the settings page: it exposes bindable lists for transparency, audio and input source,
 * five-way navigation keys and hotkeys, reloads the global monitor settings from
 * ProfileConverter's source profile after each conversion, and sends changes to the monitor
 * through the shared MonitorCtrlUnit. Hotkeys are kept in HotkeyList and registered or removed
 * through HotkeyUnit; their enabled flag lives in the registry. MonitorCtrlUnit events carry the
 * results: a failed input source change restores the previous selection, and both completed and
 * sent commands are passed on through OnOneSettingDone. The constructor does all of the wiring
 * against these singletons.
 */
using Microsoft.Win32.TaskScheduler;
using static MonitorControlLibrary.MonitorDevice;
using GamingMonitor.Monitor;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.MutilLanguage;
using GamingMonitor.SettingPage.TaskScheduler;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using GamingMonitor.TabPage.Control;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Pipes;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GamingMonitor.Helper;

namespace GamingMonitor.SettingPage.Control
{
    internal class SettingViewModel : INotifyPropertyChanged
    {
        private MicroKeyUnit microKeyUnit;
        private HotkeyUnit hotkeyUnit;
        private MonitorCtrlUnit monitorCtrlUnit;
        private ProfileConverter pConvert;
        /// <summary>
        /// Index of the input source that was active before the latest SelectInputSource call; the
        /// failure handler checks this entry again.
        /// </summary>
        private int PreInputSource=0;
        private Visibility audioSelectVisible;
        private bool hotkeyEnabled;
        /// <summary>
        /// Five-way key values cached from SystemSetting by LoadGlobalSetting and reset to fixed
        /// defaults by RestoreDefaultNaviKey.
        /// </summary>
        public int naviup;
        public int navidown;
        public int navileft;
        public int naviright;
        private FWUpdater fwUpdater;
        /// <summary>
        /// Raised with null sender and arguments, both when MonitorCtrlUnit reports that one
        /// setting finished and when it reports that a command was sent.
        /// </summary>
        public event EventHandler OnOneSettingDone;
        private bool IsSettingDone = true;
        private DeviceCoordinator devCoordinator = DeviceCoordinator.GetInstance();
        private OSDCoordinator OSDCoordinator = OSDCoordinator.GetInstance();

        public Visibility AudioSelectVisible
        {
            get { return audioSelectVisible; }
            set { audioSelectVisible = value; }
        }

        public bool HotkeyEnabled
        {
            get
            {
                return hotkeyEnabled;
            }
            set
            {
                hotkeyEnabled = value;
                OnPropertyChanged("HotkeyEnabled");
            }
        }

        /// <summary>
        /// LoadGlobalSetting replaces this whole object with the source profile's Global section;
        /// its CmdValue fields decide which list entries UpdateUI checks.
        /// </summary>
        private GlobalSetting systemSetting = new GlobalSetting();
        public GlobalSetting SystemSetting
        {
            get { return systemSetting; }
            set { systemSetting = value; OnPropertyChanged("SystemSetting"); }
        }
        
        private List<string> PS341WUList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Brightness),
            LanguageProvider.FindString(LanguageProvider.ResourceType.ProModeSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance),
            LanguageProvider.FindString(LanguageProvider.ResourceType.AlarmClock),
            LanguageProvider.FindString(LanguageProvider.ResourceType.InputSourceSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.PIPPBPMode),
            LanguageProvider.FindString(LanguageProvider.ResourceType.ZoomIn),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Information)
        };

        private List<string> MPG341CQRList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Brightness),
            LanguageProvider.FindString(LanguageProvider.ResourceType.GamingModeSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance),
            LanguageProvider.FindString(LanguageProvider.ResourceType.AlarmClock),
            LanguageProvider.FindString(LanguageProvider.ResourceType.InputSourceSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.PIPPBPMode),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RefreshRate),
            "AudioVolume"
        };

        private List<string> MPG27CList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Brightness),
            LanguageProvider.FindString(LanguageProvider.ResourceType.GamingModeSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance),
            LanguageProvider.FindString(LanguageProvider.ResourceType.AlarmClock),
            LanguageProvider.FindString(LanguageProvider.ResourceType.InputSourceSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RefreshRate), 
        };

        private List<string> MPG27CQList = new List<string>()
        {
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Brightness),
            LanguageProvider.FindString(LanguageProvider.ResourceType.GamingModeSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance),
            LanguageProvider.FindString(LanguageProvider.ResourceType.AlarmClock),
            LanguageProvider.FindString(LanguageProvider.ResourceType.InputSourceSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.PIPPBPMode),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RefreshRate), 
        };

        /// <summary>
        /// Default five-way key choices; InitNaviKeyList replaces them with the current model's
        /// supported list when the model has one.
        /// </summary>
        private List<string> fivewayList = new List<string>(){
            LanguageProvider.FindString(LanguageProvider.ResourceType.OFF),
            LanguageProvider.FindString(LanguageProvider.ResourceType.Brightness),
            LanguageProvider.FindString(LanguageProvider.ResourceType.GamingModeSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.ScreenAssistance),
            LanguageProvider.FindString(LanguageProvider.ResourceType.AlarmClock),
            LanguageProvider.FindString(LanguageProvider.ResourceType.InputSourceSwitch),
            LanguageProvider.FindString(LanguageProvider.ResourceType.RefreshRate),
        };
        public List<string> FivewayList
        {
            get { return fivewayList; }
            set { fivewayList = value; OnPropertyChanged("FivewayList"); }
        }

        private List<string> languageList = new List<string>()
        {
            "繁體中文",
            "English",
            "Français",
            "Deutsch",
            "Italiano",
            "Español",
            "한국어",
            "日本語",
            "Русский",
            "Português"
        };

        public List<string> LanguageList
        {
            get { return languageList; }
            set { languageList = value; OnPropertyChanged("LanguageList"); }
        }
        private List<BaseHotkeySetting> hotkeyList;
        public List<BaseHotkeySetting> HotkeyList
        {
            get { return hotkeyList; }
            set { hotkeyList = value; OnPropertyChanged("HotkeyList"); }
        }

        /// <summary>
        /// Default sources, where Tag equals the command value. UpdateUI and the failure handler
        /// index this list by command value, so any replacement list must stay in command-value
        /// order.
        /// </summary>
        private List<BaseSetting> inputSourceList = new List<BaseSetting>()
        {
            new BaseSetting()
            {
                Tag = "0",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI1)
            },
            new BaseSetting()
            {
                Tag = "1",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.HDMI2)
            },
            new BaseSetting()
            {
                Tag = "2",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.DisplayPort)
            },
        };

        public List<BaseSetting> InputSourceList
        {
            get { return inputSourceList; }
            set { inputSourceList = value; OnPropertyChanged("InputSourceList"); }
        }

        /// <summary>
        /// Ordered from 20% to 100%, with Tag falling from 4 to 0, so UpdateUI indexes it in
        /// reverse: with Count 5, CmdValue 0 gives index 4, the "100%" entry tagged "0", and
        /// CmdValue 4 gives index 0, the "20%" entry.
        /// </summary>
        private List<BaseSetting> transparencyList = new List<BaseSetting>()
        {
            new BaseSetting()
            {
                Tag = "4",
                Content = "20%"
            },
            new BaseSetting()
            {
                Tag = "3",
                Content = "40%"
            },
            new BaseSetting()
            {
                Tag = "2",
                Content = "60%"
            },
            new BaseSetting()
            {
                Tag = "1",
                Content = "80%"
            },
            new BaseSetting()
            {
                Tag = "0",
                Content = "100%"
            }
        };

        public List<BaseSetting> TransparencyList
        {
            get { return transparencyList; }
            set { transparencyList = value; OnPropertyChanged("TransparencyList"); }
        }

        /// <summary>
        /// Tag equals both the command value and the position, which UpdateUI relies on when it
        /// checks the entry at AudioSelect.CmdValue.
        /// </summary>
        private List<BaseSetting> audioSourceList = new List<BaseSetting>()
        {
            new BaseSetting()
            {
                Tag = "0",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.Analog)
            },
            new BaseSetting()
            {
                Tag = "1",
                Content = LanguageProvider.FindString(LanguageProvider.ResourceType.Digital)
            },
        };

        public List<BaseSetting> AudioSourceList
        {
            get { return audioSourceList; }
            set { audioSourceList = value; OnPropertyChanged("AudioSourceList"); }
        }

        /// <summary>
        /// Starts at PS341WU; Init overwrites it with the model that DeviceCoordinator reports.
        /// </summary>
        private int _currentmodel = (int)SupportModels.PS341WU;
        public int CurrentModel
        {
            get { return _currentmodel; }
            set { _currentmodel = value; OnPropertyChanged("CurrentModel"); }
        }

        public SettingViewModel()
        {
            Init();
        }

        /// <summary>
        /// Subscribes to the control unit and the profile converter first. It then builds the
        /// hotkey table for the current model before LoadHotkeySetting reads HotkeyUnit's function
        /// list, and finally fills the model-specific navigation and input lists. Global settings
        /// are not loaded here; they arrive when ProfileConverter raises OnConvertDone.
        /// </summary>
        private void Init()
        {
            microKeyUnit = MicroKeyUnit.GetInstance();
            monitorCtrlUnit = MonitorCtrlUnit.GetInstance();
            monitorCtrlUnit.OnApplySettingDone += monitorCtrlUnit_OnApplySettingDone;
            monitorCtrlUnit.OnOneSettingDone += monitorCtrlUnit_OnOneSettingDone;
            monitorCtrlUnit.OnCommandSent += MonitorCtrlUnit_OnCommandSent;

            hotkeyUnit = HotkeyUnit.GetInstance();
            hotkeyUnit.InitTable((SupportModels)devCoordinator.GetCurrentModel());
            pConvert = ProfileConverter.GetInstance();
            pConvert.OnConvertDone += pConvert_OnConvertDone;

            CurrentModel = devCoordinator.GetCurrentModel();

            InitNaviKeyList();

            LoadHotkeySetting();

            UpdateInputSource();

            fwUpdater = FWUpdater.GetInstance();
        }

        /// <summary>
        /// A sent command is reported through the same OnOneSettingDone event as a completed
        /// setting, so listeners treat both alike.
        /// </summary>
        private void MonitorCtrlUnit_OnCommandSent(object sender, EventArgs e)
        {
            if (OnOneSettingDone != null)
                OnOneSettingDone(null, null);
        }

        /// <summary>
        /// The three default entries stay in place when the model has no functions object or no
        /// input list.
        /// </summary>
        private void UpdateInputSource()
        {
            BaseMonitorFunctions currentModel = MonitorFunctionsUtil.GetModelFunctions((SupportModels)devCoordinator.GetCurrentModel());
            if (currentModel != null && currentModel.InputSourceList != null)
            {
                InputSourceList = currentModel.InputSourceList;
            }
        }
        private void monitorCtrlUnit_OnApplySettingDone(object sender, EventArgs e)
        {
            IsSettingDone = true;
        }
        /// <summary>
        /// The result arrives as the sender, a BaseCmdResult. When an input source command fails,
        /// the entry saved by SelectInputSource is checked again so the UI shows the source that is
        /// still active; any other failure only raises the event.
        /// </summary>
        private void monitorCtrlUnit_OnOneSettingDone(object sender, EventArgs e)
        {
            BaseCmdResult result = sender as BaseCmdResult;
            if(!result.CmdResult)
            {
                if(result.CmdType==MonitorControlLibrary.CommandType.InputSource)
                {
                    InputSourceList[PreInputSource].IsChecked = true;
                }
            }
            IsSettingDone = true;
            if(OnOneSettingDone!=null)
            OnOneSettingDone(null, null);
        }
        /// <summary>
        /// Each finished profile conversion reloads the global settings and refreshes the checked
        /// list entries.
        /// </summary>
        private void pConvert_OnConvertDone(object sender, EventArgs e)
        {
            LoadGlobalSetting();
        }

        /// <summary>
        /// A command value outside its list throws, and the exception is swallowed. Lines after the
        /// failing one are skipped, so the input source, whose list changes with the model, is
        /// checked last and a value outside it leaves transparency and audio checked.
        /// </summary>
        private void UpdateUI()
        {
            try
            {
                TransparencyList[TransparencyList.Count - SystemSetting.Transparency.CmdValue - 1].IsChecked = true;
                AudioSourceList[systemSetting.AudioSelect.CmdValue].IsChecked = true;
                InputSourceList[SystemSetting.InputSource.CmdValue].IsChecked = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the hotkey entries from HotkeyUnit and the enabled flag from the registry.
        /// </summary>
        private void LoadHotkeySetting()
        {
            HotkeyList = hotkeyUnit.GetFunctionList();
            HotkeyEnabled = GetHotkeyStatus();
        }

        public void ChangeHotkeySetting(int index)
        {
        }

        /// <summary>
        /// Out-of-range indexes are ignored. A registration is removed only when the entry has a
        /// key value; the entry is then blanked and the updated list is handed to
        /// HotkeyUnit.ChangeSetting.
        /// </summary>
        public void SetHotkey(int index)//clear hotkey
        {
            if (index >= 0 && index < HotkeyList.Count)
            {
                if (HotkeyList[index].VirtualKey.KeyValue != 0)
                    hotkeyUnit.RemoveHotkey(HotkeyList[index].HotkeyID);
                ClearHotkeySetting(index);
                hotkeyUnit.ChangeSetting(index, HotkeyList);
            }
        }
        /// <summary>
        /// Any existing registration for the entry is removed first, so HotkeyUnit.SetHotkey starts
        /// from an unregistered ID. Out-of-range indexes are ignored.
        /// </summary>
        public void SetHotkey(int index, ModifierKeys mKeys, Key key, Key sysKey)
        {
            if (index >= 0 && index < HotkeyList.Count)
            {
                if (HotkeyList[index].VirtualKey.KeyValue != 0)
                    hotkeyUnit.RemoveHotkey(HotkeyList[index].HotkeyID);
                hotkeyUnit.SetHotkey(mKeys, key, sysKey, index, HotkeyList);
            }
        }

        /// <summary>
        /// Called when OnConvertDone fires, so a source profile exists. It copies the four five-way
        /// values into the public navi fields before UpdateUI refreshes the checks.
        /// </summary>
        public void LoadGlobalSetting()
        {
            SystemSetting = pConvert.GetSourceProfile().Global;
            naviup = SystemSetting.FiveWayHotkeyUp.CmdValue;
            navidown = SystemSetting.FiveWayHotkeyDown.CmdValue;
            navileft = SystemSetting.FiveWayHotkeyLeft.CmdValue;
            naviright = SystemSetting.FiveWayHotkeyRight.CmdValue;

            UpdateUI();
        }

        public void SendCMD(MonitorControlLibrary.CommandType type, int value)
        {
            CheckSettingStatusCMD(new BaseCmd()
            {
                CmdType = type,
                CmdValue = value
            });
        }
        /// <summary>
        /// Saves the current source before sending, so that monitorCtrlUnit_OnOneSettingDone can
        /// check PreInputSource again if the command fails.
        /// </summary>
        public void SelectInputSource(MonitorControlLibrary.CommandType type, int value)
        {
            PreInputSource = SystemSetting.InputSource.CmdValue;
            SendCMD(type, value);
        }

        /// <summary>
        /// Does nothing while hotkeys are disabled. Entries that lack a virtual key or a modifier,
        /// or whose Combination is "None", are reset to one empty state. Only entries with both
        /// keys are registered, each under its own HotkeyID.
        /// </summary>
        public void AddHotkey()
        {
            if (!HotkeyEnabled)
                return;
            foreach (BaseHotkeySetting hSetting in HotkeyList)
            {
                if (hSetting.VirtualKey.KeyValue == 0 || hSetting.ModifierKey.KeyValue == 0 || hSetting.Combination.Equals("None"))
                {
                    hSetting.AltSelected = false;
                    hSetting.CtrlSelected = false;
                    hSetting.ShiftSelected = false;
                    hSetting.VirtualKey.KeyValue = 0;
                    hSetting.VirtualKey.KeyName = string.Empty;
                    hSetting.ModifierKey.KeyValue = 0;
                    hSetting.ModifierKey.KeyName = string.Empty;
                    hSetting.Combination = LanguageProvider.FindString(LanguageProvider.ResourceType.None);
                }
                else if (hSetting.VirtualKey.KeyValue != 0 && hSetting.ModifierKey.KeyValue != 0)
                {
                    hotkeyUnit.AddHotkey(hSetting.HotkeyID, hSetting.ModifierKey.KeyValue, hSetting.VirtualKey.KeyValue);
                }
            }
        }

        /// <summary>
        /// Blanks incomplete entries the same way AddHotkey does, then unregisters every entry's
        /// ID, complete or not, whether or not hotkeys are enabled.
        /// </summary>
        public void RemoveHotkey()
        {
            foreach (BaseHotkeySetting hSetting in HotkeyList)
            {
                if (hSetting.VirtualKey.KeyValue == 0 || hSetting.ModifierKey.KeyValue == 0 || hSetting.Combination.Equals("None"))
                {
                    hSetting.AltSelected = false;
                    hSetting.CtrlSelected = false;
                    hSetting.ShiftSelected = false;
                    hSetting.VirtualKey.KeyValue = 0;
                    hSetting.VirtualKey.KeyName = string.Empty;
                    hSetting.ModifierKey.KeyValue = 0;
                    hSetting.ModifierKey.KeyName = string.Empty;
                    hSetting.Combination = LanguageProvider.FindString(LanguageProvider.ResourceType.None);
                }
                hotkeyUnit.RemoveHotkey(hSetting.HotkeyID);
            }
        }

        /// <summary>
        /// The int is cast straight to HotkeyUnit.HotkeyFunction, so callers pass the function's
        /// numeric value.
        /// </summary>
        public void SendHotKeyFunction(int id)
        {
            monitorCtrlUnit.SendHotkeyFunction((HotkeyUnit.HotkeyFunction)id);
        }


        public void SaveHotkeyList()
        {
            hotkeyUnit.SaveHotkey(HotkeyList);
        }

        /// <summary>
        /// Unregisters every hotkey, then blanks the entries. The loop bound comes from a fresh
        /// GetFunctionList call while the indexes go into HotkeyList, so the two lists must have
        /// the same length.
        /// </summary>
        public void RestoreHotkey()
        {
            foreach (BaseHotkeySetting hSetting in HotkeyList)
            {
                hotkeyUnit.RemoveHotkey(hSetting.HotkeyID);
            }

            for (int i = 0; i < hotkeyUnit.GetFunctionList().Count; ++i)
            {
                ClearHotkeySetting(i);
            }
        }

        /// <summary>
        /// Resets one entry to no key: modifiers off, Combination set to the localized "None", key
        /// names empty and key values 0. The index is not checked here, so callers must check it.
        /// </summary>
        public void ClearHotkeySetting(int index)
        {
            HotkeyList[index].ShiftSelected = false;
            HotkeyList[index].AltSelected = false;
            HotkeyList[index].Combination = LanguageProvider.FindString(LanguageProvider.ResourceType.None);
            HotkeyList[index].CtrlSelected = false;
            HotkeyList[index].ModifierKey.KeyName = string.Empty;
            HotkeyList[index].ModifierKey.KeyValue = 0;
            HotkeyList[index].VirtualKey.KeyName = string.Empty;
            HotkeyList[index].VirtualKey.KeyValue = 0;
        }

        public void SetHotkeyStatus(bool enabled)
        {
            // Stores bool.ToString(), which gives "True" or "False", and GetHotkeyStatus parses
            // that back.
            RegistryUnit.SetKeyValue(RegistryUnit.path, RegistryUnit.hotkeyNameKey, enabled.ToString());
        }

        public bool GetHotkeyStatus()
        {
            string status = string.Empty;
            RegistryUnit.TryGetKeyValue(RegistryUnit.path, RegistryUnit.hotkeyNameKey, out status);
            // A missing or empty value counts as disabled. Any other text goes through
            // Convert.ToBoolean, which accepts only "True" or "False" in any case and throws on
            // anything else.
            return !string.IsNullOrEmpty(status) && Convert.ToBoolean(status);
        }

        /// <summary>
        /// Writes the fixed values 2 to 5 into both the cached fields and SystemSetting, then sends
        /// all four commands to the current monitor in one CMDs batch.
        /// </summary>
        public void RestoreDefaultNaviKey()
        {
            naviup = 2;
            navidown = 3;
            navileft = 4;
            naviright = 5;
            SystemSetting.FiveWayHotkeyUp.CmdValue = 2;
            SystemSetting.FiveWayHotkeyDown.CmdValue = 3;
            SystemSetting.FiveWayHotkeyLeft.CmdValue = 4;
            SystemSetting.FiveWayHotkeyRight.CmdValue = 5;

            List<BaseCmd> cmds = new List<BaseCmd>();
            cmds.Add(SystemSetting.FiveWayHotkeyUp);
            cmds.Add(SystemSetting.FiveWayHotkeyDown);
            cmds.Add(SystemSetting.FiveWayHotkeyLeft);
            cmds.Add(SystemSetting.FiveWayHotkeyRight);
            CMDs cmd = new CMDs();
            cmd.SetCMDs(cmds);
            monitorCtrlUnit.SendCMD(cmd, monitorCtrlUnit.GetMonitorIndex());
        }

        private void InitNaviKeyList()
        {
            BaseMonitorFunctions currentModel = MonitorFunctionsUtil.GetModelFunctions((SupportModels)devCoordinator.GetCurrentModel());
            if (currentModel != null)
            {
                // Assigns the field rather than the property, so no PropertyChanged is raised;
                // this runs from the constructor, before any handler can subscribe.
                fivewayList = currentModel.NaviKeyItemSupportList;
            }
        }

        public void SetAutoStartUp(bool enabled)
        {
            // When UpdateTaskEnabled returns false, a scheduled task is created with the requested
            // state.
            if (!Unit.UpdateTaskEnabled(enabled))
            {
                Unit.CreateScheduleTask(enabled);
            }
        }

        public void CheckModelLayout()
        {
            devCoordinator.GetCurrentModel();
        }
        public void UpdateBehavior(MonitorControlLibrary.CommandType type, int value)
        {
            // Passes the command type and value, the current source profile, the model and the
            // UART version to OSDCoordinator.GetDefaultSetting.
            OSDCoordinator.GetDefaultSetting(type, value, pConvert.GetSourceProfile(), (SupportModels)devCoordinator.GetCurrentModel(),devCoordinator.GetUARTVersion());
        }

        /// <summary>
        /// ECO and pro mode commands go through SendSettingCMD together with the command that
        /// triggered them. The batch holds the current ECOMode setting only when the UART version
        /// is SupportECOSwitch; otherwise it is empty. Every other command type is sent alone
        /// through SendCMD. Both paths target monitorCtrlUnit.GetMonitorIndex().
        /// </summary>
        private void CheckSettingStatusCMD(BaseCmd cmd)
        {
            CMDs cmds = new CMDs();
            switch (cmd.CmdType)
            {
                case MonitorControlLibrary.CommandType.ECOMode:
                case MonitorControlLibrary.CommandType.ProMode:
                case MonitorControlLibrary.CommandType.ECOValue:
                    if (devCoordinator.GetUARTVersion() == (int)DeviceCoordinator.CreatorUARTVersionType.SupportECOSwitch)
                        cmds.SetCMDs(SystemSetting.ECOMode);
                    monitorCtrlUnit.SendSettingCMD(cmds, cmd, monitorCtrlUnit.GetMonitorIndex());
                    break;
                default:
                    cmds.SetCMDs(cmd);
                    monitorCtrlUnit.SendCMD(cmds, monitorCtrlUnit.GetMonitorIndex());
                    break;
            }
        }

        /// <summary>
        /// Support depends only on the model that DeviceCoordinator reports.
        /// </summary>
        public bool IsFWUpdateSupport()
        {
            return fwUpdater.CheckSupport((SupportModels)devCoordinator.GetCurrentModel());
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
