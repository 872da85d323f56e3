/*
 * Keeps a profile's global monitor settings as BaseCmd objects with default values and a 200 ms
 * delay. These cover the audio and input source, OSD options, five-way hotkey mapping, LEDs,
 * charging, HDMI CEC and eco mode. SetCmds returns a fixed list for writing regardless of model.
 * GetCmds filters every BaseCmd property by reflection against the model's GlobalSettingComands
 * list, retyping a command in place when the model's converter maps it to a supported type. Each
 * setter raises PropertyChanged with its property's name.
 */
using GamingMonitor.Monitor;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using MonitorControlLibrary;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace GamingMonitor.TabPage.Profile.Info
{
    public class GlobalSetting : INotifyPropertyChanged
    {
        private BaseCmd audioSelect = new BaseCmd() { CmdType = CommandType.ExternalAudioInput, CmdValue = 1, DelayTime = 200 };
        public virtual BaseCmd AudioSelect
        {
            get { return audioSelect; }
            set
            {
                audioSelect = value;
                OnPropertyChanged("AudioSelect");
            }
        }

        private BaseCmd inputSource = new BaseCmd() { CmdType = CommandType.SourceSelect, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd InputSource
        {
            get { return inputSource; }
            set
            {
                inputSource = value;
                OnPropertyChanged("InputSource");
            }
        }

        private BaseCmd language = new BaseCmd() { CmdType = CommandType.OSDLanguage, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd Language
        {
            get { return language; }
            set
            {
                language = value;
                OnPropertyChanged("Language");
            }
        }

        private BaseCmd transparency = new BaseCmd() { CmdType = CommandType.OSDBackgroud, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd Transparency
        {
            get { return transparency; }
            set
            {
                transparency = value;
                OnPropertyChanged("Transparency");
            }
        }
        /// <summary>
        /// The field osdTimeOut backs the property OSDTimerOut, and the notification uses the
        /// property name; it starts at 20.
        /// </summary>
        private BaseCmd osdTimeOut = new BaseCmd() { CmdType = CommandType.OSDTimeOutSetting, CmdValue = 20, DelayTime = 200 };
        public virtual BaseCmd OSDTimerOut
        {
            get { return osdTimeOut; }
            set
            {
                osdTimeOut = value;
                OnPropertyChanged("OSDTimerOut");
            }
        }

        private BaseCmd information = new BaseCmd() { CmdType = CommandType.InformationSetting, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd Information
        {
            get { return information; }
            set
            {
                information = value;
                OnPropertyChanged("Information");
            }
        }
        /// <summary>
        /// Reset is not in SetCmds. It reaches the GetCmds result only if the model lists OSDReset
        /// or the type the converter maps it to.
        /// </summary>
        private BaseCmd reset = new BaseCmd() { CmdType = CommandType.OSDReset, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd Reset
        {
            get { return reset; }
            set
            {
                reset = value;
                OnPropertyChanged("Reset");
            }
        }

        /// <summary>
        /// The four hotkey directions Up, Down, Left and Right start at 2, 3, 4 and 5, one distinct
        /// value per direction.
        /// </summary>
        private BaseCmd fiveWayHotkeyUp = new BaseCmd() { CmdType = CommandType.FiveWayHotkeyUp, CmdValue = 0x02, DelayTime = 200 };
        public virtual BaseCmd FiveWayHotkeyUp
        {
            get { return fiveWayHotkeyUp; }
            set
            {
                fiveWayHotkeyUp = value;
                OnPropertyChanged("FiveWayHotkeyUp");
            }
        }

        private BaseCmd fiveWayHotkeyDown = new BaseCmd() { CmdType = CommandType.FiveWayHotkeyDown, CmdValue = 0x03, DelayTime = 200 };
        public virtual BaseCmd FiveWayHotkeyDown
        {
            get { return fiveWayHotkeyDown; }
            set
            {
                fiveWayHotkeyDown = value;
                OnPropertyChanged("FiveWayHotkeyDown");
            }
        }

        private BaseCmd fiveWayHotkeyLeft = new BaseCmd() { CmdType = CommandType.FiveWayHotkeyLeft, CmdValue = 0x04, DelayTime = 200 };
        public virtual BaseCmd FiveWayHotkeyLeft
        {
            get { return fiveWayHotkeyLeft; }
            set
            {
                fiveWayHotkeyLeft = value;
                OnPropertyChanged("FiveWayHotkeyLeft");
            }
        }

        private BaseCmd fiveWayHotkeyRight = new BaseCmd() { CmdType = CommandType.FiveWayHotkeyRight, CmdValue = 0x05, DelayTime = 200 };
        public virtual BaseCmd FiveWayHotkeyRight
        {
            get { return fiveWayHotkeyRight; }
            set
            {
                fiveWayHotkeyRight = value;
                OnPropertyChanged("FiveWayHotkeyRight");
            }
        }
        private BaseCmd autoscan = new BaseCmd() { CmdType = CommandType.AutoScan, CmdValue = 1, DelayTime = 200 };
        public virtual BaseCmd AutoScan
        {
            get { return autoscan; }
            set
            {
                autoscan = value;
                OnPropertyChanged("AutoScan");
            }
        }
        private BaseCmd powerbutton = new BaseCmd() { CmdType = CommandType.PowerButtonLEDState, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd PowerButton
        {
            get { return powerbutton; }
            set
            {
                powerbutton = value;
                OnPropertyChanged("PowerButton");
            }
        }
        private BaseCmd quickcharger = new BaseCmd() { CmdType = CommandType.QuickCharger, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd QuickCharger
        {
            get { return quickcharger; }
            set
            {
                quickcharger = value;
                OnPropertyChanged("QuickCharger");
            }
        }
        private BaseCmd _rgbled = new BaseCmd() { CmdType = CommandType.RGBLED, CmdValue = 1, DelayTime = 200 };
        public virtual BaseCmd RGBLED
        {
            get { return _rgbled; }
            set
            {
                _rgbled = value;
                OnPropertyChanged("RGBLED");
            }
        }
        private BaseCmd _hdmicec = new BaseCmd() { CmdType = CommandType.HDMICEC, CmdValue = 0, DelayTime = 200 };
        public virtual BaseCmd HDMICEC
        {
            get { return _hdmicec; }
            set
            {
                _hdmicec = value;
                OnPropertyChanged("HDMICEC");
            }
        }
        /// <summary>
        /// ECOMode is the only property in this class not marked virtual, so a subclass cannot
        /// override it. It is sent with the BratelixECOMode command type.
        /// </summary>
        private BaseCmd ecoMode = new BaseCmd() { CmdType = CommandType.BratelixECOMode, CmdValue = 0, DelayTime = 200 };
        public BaseCmd ECOMode
        {
            get { return ecoMode; }
            set
            {
                ecoMode = value;
                OnPropertyChanged("ECOMode");
            }
        }
        /// <summary>
        /// Takes no model and returns the same thirteen commands in this fixed order. Reset,
        /// RGBLED, HDMICEC and ECOMode are left out, and the entries are the stored objects, so
        /// editing one edits this setting.
        /// </summary>
        public virtual System.Collections.Generic.List<BaseCmd> SetCmds()
        {
            System.Collections.Generic.List<BaseCmd> CmdLst = new System.Collections.Generic.List<BaseCmd>();

            CmdLst.Add(OSDTimerOut);
            CmdLst.Add(InputSource);
            CmdLst.Add(AudioSelect);
            CmdLst.Add(Transparency);
            CmdLst.Add(Language);
            CmdLst.Add(FiveWayHotkeyUp);
            CmdLst.Add(FiveWayHotkeyDown);
            CmdLst.Add(FiveWayHotkeyLeft);
            CmdLst.Add(FiveWayHotkeyRight);
            CmdLst.Add(Information);
            CmdLst.Add(QuickCharger);
            CmdLst.Add(AutoScan);
            CmdLst.Add(PowerButton);

            return CmdLst;
        }

        /// <summary>
        /// Works like GamingSetting.GetCmds but checks GlobalSettingComands.GetCommandsList and
        /// excludes no property by name. A supported type is kept directly; otherwise the
        /// converter's substitute is kept only if it is not Nothing and is supported.
        /// </summary>
        public virtual System.Collections.Generic.List<BaseCmd> GetCmds(MonitorDevice.SupportModels model)
        {
            System.Collections.Generic.List<BaseCmd> lstCmds = new System.Collections.Generic.List<BaseCmd>();
            BaseMonitorFunctions monitorFunction = MonitorFunctionsUtil.GetModelFunctions(model);
            foreach (System.Reflection.PropertyInfo prop in this.GetType().GetProperties())
            {
                // Every property declared in this class is a BaseCmd, so this test matters only
                // for properties a subclass adds. A null property value would throw on GetType.
                if (prop.GetValue(this).GetType() != typeof(BaseCmd))
                    continue;
                BaseCmd cmd = (BaseCmd)(prop.GetValue(this));
                if (monitorFunction.GlobalSettingComands.GetCommandsList.Exists(x => x == cmd.CmdType))
                {
                    lstCmds.Add(cmd);
                }
                else
                {
                    CommandType convertCmd = monitorFunction.CommandTypeConverter(cmd.CmdType);
                    if (convertCmd != CommandType.Nothing)
                    {
                        if (monitorFunction.GlobalSettingComands.GetCommandsList.Exists(x => x == convertCmd))
                        {
                            // The stored command keeps the converted type after this call, so
                            // later calls match it directly.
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
