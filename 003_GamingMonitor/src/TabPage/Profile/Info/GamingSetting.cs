/*
 * Keeps a profile's gaming settings as BaseCmd objects, each preset with a command type, a default
 * value and a 200 ms delay. It also keeps plain integers for timer minutes and seconds, the timer
 * selection and on-screen positions. SetCmds returns a fixed short list for writing. GetCmds and
 * AllCmds walk every public property by reflection and keep only the BaseCmd values whose command
 * type the given model supports, either directly or after the model's converter maps it. When a
 * conversion succeeds, the stored BaseCmd is retyped in place, so the instance keeps the
 * model-specific type for later calls and for bindings.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using MonitorControlLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace GamingMonitor.TabPage.Profile.Info
{
    public class GamingSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Every BaseCmd field in this class is created with DelayTime 200; only the command type
        /// and starting CmdValue differ.
        /// </summary>
        private BaseCmd nightvision = new BaseCmd() { CmdType = CommandType.Nightvision, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd Nightvision
        {
            get { return nightvision; }
            set
            {
                nightvision = value;
                OnPropertyChanged("Nightvision");
            }
        }

        /// <summary>
        /// The crosshair state starts at 1, while CrosshairEnable is a separate command type that
        /// starts at 0.
        /// </summary>
        private BaseCmd crosshair = new BaseCmd() { CmdType = CommandType.CrosshairState, CmdValue = 1, DelayTime = 200 };
        public virtual BaseCmd Crosshair
        {
            get { return crosshair; }
            set
            {
                crosshair = value;
                OnPropertyChanged("Crosshair");
            }
        }

        private BaseCmd crosshairEnable = new BaseCmd() { CmdType = CommandType.CrosshairLightControlEnable, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd CrosshairEnable
        {
            get { return crosshairEnable; }
            set
            {
                crosshairEnable = value;
                OnPropertyChanged("CrosshairEnable");
            }
        }

        /// <summary>
        /// BlackEqualizer starts at 9, the largest default among the commands here other than the
        /// timer counter settings.
        /// </summary>
        private BaseCmd blackEqualizer = new BaseCmd() { CmdType = CommandType.BlackEqualizerControl, CmdValue = 9, DelayTime = 200 };
        public virtual BaseCmd BlackEqualizer
        {
            get { return blackEqualizer; }
            set
            {
                blackEqualizer = value;
                OnPropertyChanged("BlackEqualizer");
            }
        }

        private BaseCmd responseTime = new BaseCmd() { CmdType = CommandType.ResponseTimeSetting, CmdValue = 1, DelayTime = 200 };
        public virtual BaseCmd ResponseTime
        {
            get { return responseTime; }
            set
            {
                responseTime = value;
                OnPropertyChanged("ResponseTime");
            }
        }

        private BaseCmd motionBlurFree = new BaseCmd() { CmdType = CommandType.MotionBlurFreeControl, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd MotionBlurFree
        {
            get { return motionBlurFree; }
            set
            {
                motionBlurFree = value;
                OnPropertyChanged("MotionBlurFree");
            }
        }

        private BaseCmd fpsCounter = new BaseCmd() { CmdType = CommandType.FPSCounter, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd FPSCounter
        {
            get { return fpsCounter; }
            set
            {
                fpsCounter = value;
                OnPropertyChanged("FPSCounter");
            }
        }

        private BaseCmd fpsCounterLoc = new BaseCmd() { CmdType = CommandType.FPSCounterLoc, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd FPSCounterLoc
        {
            get { return fpsCounterLoc; }
            set
            {
                fpsCounterLoc = value;
                OnPropertyChanged("FPSCounterLoc");
            }
        }

        private BaseCmd gameTimer = new BaseCmd() { CmdType = CommandType.GameTimerCounter, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd GameTimer
        {
            get { return gameTimer; }
            set
            {
                gameTimer = value;
                OnPropertyChanged("GameTimer");
            }
        }
        /// <summary>
        /// This property and the numbered variants 1 to 4 all use GameTimerSettingSelection and
        /// differ only in CmdValue 0 to 4. GetCmds can return all five side by side when the model
        /// supports that type, while AllCmds drops only this unnumbered one.
        /// </summary>
        private BaseCmd gameTimerSettingSelection = new BaseCmd() { CmdType = CommandType.GameTimerSettingSelection, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd GameTimerSettingSelection
        {
            get { return gameTimerSettingSelection; }
            set
            {
                gameTimerSettingSelection = value;
                OnPropertyChanged("GameTimerSettingSelection");
            }
        }

        private BaseCmd gameTimerSettingSelection1 = new BaseCmd() { CmdType = CommandType.GameTimerSettingSelection, CmdValue = 1, DelayTime = 200 };
        public virtual BaseCmd GameTimerSettingSelection1
        {
            get { return gameTimerSettingSelection1; }
            set
            {
                gameTimerSettingSelection1 = value;
                OnPropertyChanged("GameTimerSettingSelection1");
            }
        }
        private BaseCmd gameTimerSettingSelection2 = new BaseCmd() { CmdType = CommandType.GameTimerSettingSelection, CmdValue = 2, DelayTime = 200 };
        public virtual BaseCmd GameTimerSettingSelection2
        {
            get { return gameTimerSettingSelection2; }
            set
            {
                gameTimerSettingSelection2 = value;
                OnPropertyChanged("GameTimerSettingSelection2");
            }
        }
        private BaseCmd gameTimerSettingSelection3 = new BaseCmd() { CmdType = CommandType.GameTimerSettingSelection, CmdValue = 3, DelayTime = 200 };
        public virtual BaseCmd GameTimerSettingSelection3
        {
            get { return gameTimerSettingSelection3; }
            set
            {
                gameTimerSettingSelection3 = value;
                OnPropertyChanged("GameTimerSettingSelection3");
            }
        }
        private BaseCmd gameTimerSettingSelection4 = new BaseCmd() { CmdType = CommandType.GameTimerSettingSelection, CmdValue = 4, DelayTime = 200 };
        public virtual BaseCmd GameTimerSettingSelection4
        {
            get { return gameTimerSettingSelection4; }
            set
            {
                gameTimerSettingSelection4 = value;
                OnPropertyChanged("GameTimerSettingSelection4");
            }
        }
        /// <summary>
        /// The four counter commands each have their own command type; their hex defaults are 1500,
        /// 3000, 4500 and 6000 in decimal.
        /// </summary>
        private BaseCmd gameTimerCounter1 = new BaseCmd() { CmdType = CommandType.GameTimerCounterSetting, CmdValue = 0x05dc, DelayTime = 200 };
        public virtual BaseCmd GameTimerCounter1
        {
            get { return gameTimerCounter1; }
            set
            {
                gameTimerCounter1 = value;
                // All four counter setters raise the shared name GameTimerCounter rather than
                // their own property name, so a listener must watch that name to hear any of them
                // change.
                OnPropertyChanged("GameTimerCounter");
            }
        }
        private BaseCmd gameTimerCounter2 = new BaseCmd() { CmdType = CommandType.GameTimerCounterSetting2, CmdValue = 0x0BB8, DelayTime = 200 };
        public virtual BaseCmd GameTimerCounter2
        {
            get { return gameTimerCounter2; }
            set
            {
                gameTimerCounter2 = value;
                OnPropertyChanged("GameTimerCounter");
            }
        }
        private BaseCmd gameTimerCounter3 = new BaseCmd() { CmdType = CommandType.GameTimerCounterSetting3, CmdValue = 0x1194, DelayTime = 200 };
        public virtual BaseCmd GameTimerCounter3
        {
            get { return gameTimerCounter3; }
            set
            {
                gameTimerCounter3 = value;
                OnPropertyChanged("GameTimerCounter");
            }
        }
        private BaseCmd gameTimerCounter4 = new BaseCmd() { CmdType = CommandType.GameTimerCounterSetting4, CmdValue = 0x1770, DelayTime = 200 };
        public virtual BaseCmd GameTimerCounter4
        {
            get { return gameTimerCounter4; }
            set
            {
                gameTimerCounter4 = value;
                OnPropertyChanged("GameTimerCounter");
            }
        }

        /// <summary>
        /// The four timer presets default to 15, 30, 45 and 60 minutes with zero seconds. Being int
        /// properties, they are skipped by GetCmds and AllCmds and never appear in those command
        /// lists.
        /// </summary>
        private int gameMinTime1 = 15;
        public int GameMinTime1
        {
            get { return gameMinTime1; }
            set
            {
                gameMinTime1 = value;
                OnPropertyChanged("GameMinTime1");
            }
        }
        private int gameSecTime1 = 0;
        public int GameSecTime1
        {
            get { return gameSecTime1; }
            set
            {
                gameSecTime1 = value;
                OnPropertyChanged("GameSecTime1");
            }
        }

        private int gameMinTime2 = 30;
        public int GameMinTime2
        {
            get { return gameMinTime2; }
            set
            {
                gameMinTime2 = value;
                OnPropertyChanged("GameMinTime2");
            }
        }

        private int gameSecTime2 = 0;
        public int GameSecTime2
        {
            get { return gameSecTime2; }
            set
            {
                gameSecTime2 = value;
                OnPropertyChanged("GameSecTime2");
            }
        }

        private int gameMinTime3 = 45;
        public int GameMinTime3
        {
            get { return gameMinTime3; }
            set
            {
                gameMinTime3 = value;
                OnPropertyChanged("GameMinTime3");
            }
        }

        private int gameSecTime3 = 0;
        public int GameSecTime3
        {
            get { return gameSecTime3; }
            set
            {
                gameSecTime3 = value;
                OnPropertyChanged("GameSecTime3");
            }
        }

        private int gameMinTime4 = 60;
        public int GameMinTime4
        {
            get { return gameMinTime4; }
            set
            {
                gameMinTime4 = value;
                OnPropertyChanged("GameMinTime4");
            }
        }

        private int gameSecTime4 = 0;
        public int GameSecTime4
        {
            get { return gameSecTime4; }
            set
            {
                gameSecTime4 = value;
                OnPropertyChanged("GameSecTime4");
            }
        }

        /// <summary>
        /// Starts at 1; the setter accepts any int without a range check.
        /// </summary>
        private int gameTimerSelectedIndex = 1;
        public int GameTimerSelectedIndex
        {
            get { return gameTimerSelectedIndex; }
            set
            {
                gameTimerSelectedIndex = value;
                OnPropertyChanged("GameTimerSelectedIndex");
            }
        }

        /// <summary>
        /// Stored as an int, not a bool, and starts at 0.
        /// </summary>
        private int gameTimerEnabled = 0;
        public int GameTimerEnabled
        {
            get { return gameTimerEnabled; }
            set
            {
                gameTimerEnabled = value;
                OnPropertyChanged("GameTimerEnabled");
            }
        }

        private BaseCmd gameTimerCounterLoc = new BaseCmd() { CmdType = CommandType.GameTimerCounterLoc, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd GameTimerCounterLoc
        {
            get { return gameTimerCounterLoc; }
            set
            {
                gameTimerCounterLoc = value;
                OnPropertyChanged("GameTimerCounterLoc");
            }
        }

        private BaseCmd adaptiveSync = new BaseCmd() { CmdType = CommandType.AdaptiveSyncControl, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd AdaptiveSync
        {
            get { return adaptiveSync; }
            set
            {
                adaptiveSync = value;
                OnPropertyChanged("AdaptiveSync");
            }
        }

        private BaseCmd latencyFree = new BaseCmd() { CmdType = CommandType.LatencyFreeControl, CmdValue = 1, DelayTime = 200 };
        public virtual BaseCmd LatencyFree
        {
            get { return latencyFree; }
            set
            {
                latencyFree = value;
                OnPropertyChanged("LatencyFree");
            }
        }

        private BaseCmd mode = new BaseCmd() { CmdType = CommandType.Mode, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
            }
        }


        /// <summary>
        /// The X and Y positions of three overlays all start at 0 and are stored without range
        /// checks; as ints they never reach the command lists.
        /// </summary>
        private int screenAssistancePX = 0;
        public int ScreenAssistancePX
        {
            get { return screenAssistancePX; }
            set
            {
                screenAssistancePX = value;
                OnPropertyChanged("ScreenAssistancePX");
            }
        }

        private int screenAssistancePY = 0;
        public int ScreenAssistancePY
        {
            get { return screenAssistancePY; }
            set
            {
                screenAssistancePY = value;
                OnPropertyChanged("ScreenAssistancePY");
            }
        }

        private int alarmClockPX = 0;
        public int AlarmClockPX
        {
            get { return alarmClockPX; }
            set
            {
                alarmClockPX = value;
                OnPropertyChanged("AlarmClockPX");
            }
        }

        private int alarmClockPY = 0;
        public int AlarmClockPY
        {
            get { return alarmClockPY; }
            set
            {
                alarmClockPY = value;
                OnPropertyChanged("AlarmClockPY");
            }
        }

        private int refreshRatePX = 0;
        public int RefreshRatePX
        {
            get { return refreshRatePX; }
            set
            {
                refreshRatePX = value;
                OnPropertyChanged("RefreshRatePX");
            }
        }

        private int refreshRatePY = 0;
        public int RefreshRatePY
        {
            get { return refreshRatePY; }
            set
            {
                refreshRatePY = value;
                OnPropertyChanged("RefreshRatePY");
            }
        }

        /// <summary>
        /// This setting is sent with the PiPColorControl command type and starts at value 2.
        /// </summary>
        private BaseCmd screenassistancecolor = new BaseCmd() { CmdType = CommandType.PiPColorControl, CmdValue = 2, DelayTime = 200 };
        public virtual BaseCmd ScreenAssistanceColor
        {
            get { return screenassistancecolor; }
            set
            {
                screenassistancecolor = value;
                OnPropertyChanged("ScreenAssistanceColor");
            }
        }

        /// <summary>
        /// Ignores the model and always returns the same five commands in this order. The list
        /// holds the stored BaseCmd objects themselves, so editing an entry edits this setting.
        /// </summary>
        public virtual List<BaseCmd> SetCmds(MonitorDevice.SupportModels model)
        {
            List<BaseCmd> CmdLst = new List<BaseCmd>();

            CmdLst.Add(BlackEqualizer);
            CmdLst.Add(ResponseTime);
            CmdLst.Add(FPSCounter);
            CmdLst.Add(FPSCounterLoc);
            CmdLst.Add(AdaptiveSync);

            return CmdLst;
        }

        /// <summary>
        /// Looks up the model's function table once, then checks each BaseCmd property. A command
        /// whose type is in GamingItemCommands.GetCommandsList is kept as is. Otherwise
        /// CommandTypeConverter is asked for a substitute, and the command is kept only if that
        /// substitute is not Nothing and is in the list. The result's order follows GetProperties,
        /// which .NET does not guarantee.
        /// </summary>
        public virtual List<BaseCmd> GetCmds(MonitorDevice.SupportModels model)
        {
            List<BaseCmd> lstCmds = new List<BaseCmd>();
            BaseMonitorFunctions monitorFunction = MonitorFunctionsUtil.GetModelFunctions(model);
            foreach (PropertyInfo prop in this.GetType().GetProperties())
            {
                // Int properties box to Int32 and are skipped here. The exact type comparison also
                // skips any subclass of BaseCmd, and a null property value would throw on GetType,
                // so every BaseCmd property must stay non-null.
                if (prop.GetValue(this).GetType() != typeof(BaseCmd))
                    continue;
                BaseCmd cmd = (BaseCmd)(prop.GetValue(this));
                if(monitorFunction.GamingItemCommands.GetCommandsList.Exists(x=> x == cmd.CmdType))
                {
                    lstCmds.Add(cmd);
                }
                else
                {
                    // Example: if the model lists only the converted type for Nightvision,
                    // Nightvision passes here after retyping. If the converter returns Nothing,
                    // the command is dropped.
                    CommandType convertCmd = monitorFunction.CommandTypeConverter(cmd.CmdType);
                    if(convertCmd != CommandType.Nothing)
                    {
                        if (monitorFunction.GamingItemCommands.GetCommandsList.Exists(x => x == convertCmd))
                        {
                            // Writing the converted type into the stored command makes it
                            // permanent on this instance. A later call then matches it directly in
                            // the first test, and SetCmds and any bindings see the new type too.
                            cmd.CmdType = convertCmd;
                            lstCmds.Add(cmd);
                        }
                    }
                }
            }
            return lstCmds;
        }

        /// <summary>
        /// Applies the same filter and in-place retyping as GetCmds, but checks AllGetCommandsList
        /// instead of GetCommandsList and leaves out one property by name.
        /// </summary>
        public virtual List<BaseCmd> AllCmds(MonitorDevice.SupportModels model)
        {
            List<BaseCmd> lstCmds = new List<BaseCmd>();
            BaseMonitorFunctions monitorFunction = MonitorFunctionsUtil.GetModelFunctions(model);
            foreach (PropertyInfo prop in this.GetType().GetProperties())
            {
                if (prop.GetValue(this).GetType() != typeof(BaseCmd))
                    continue;
                // Skips only the property named GameTimerSettingSelection, compared in upper case.
                // The numbered selections 1 to 4 still pass, so only values 1 to 4 of that command
                // type can reach the result.
                if (prop.Name.ToUpperInvariant() == "GAMETIMERSETTINGSELECTION")
                    continue;
                BaseCmd cmd = (BaseCmd)(prop.GetValue(this));
                if (monitorFunction.GamingItemCommands.AllGetCommandsList.Exists(x => x == cmd.CmdType))
                {
                    lstCmds.Add(cmd);
                }
                else
                {
                    CommandType convertCmd = monitorFunction.CommandTypeConverter(cmd.CmdType);
                    if (convertCmd != CommandType.Nothing)
                    {
                        if (monitorFunction.GamingItemCommands.AllGetCommandsList.Exists(x => x == convertCmd))
                        {
                            // As in GetCmds, the stored command keeps the converted type after
                            // this call.
                            cmd.CmdType = convertCmd;
                            lstCmds.Add(cmd);
                        }
                    }
                }
            }
            return lstCmds;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so outside code can raise a notification for any name; does nothing without
        /// handlers.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
