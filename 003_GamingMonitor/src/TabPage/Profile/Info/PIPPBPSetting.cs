/*
 * Profile model for picture-in-picture and picture-by-picture. The source, size, location and
 * audio-source commands, the display and audio switches and four per-window source commands are
 * held as BaseCmd objects, alongside plain flags and integers for which mode is enabled, the
 * selected switch and a custom location. SetCmds hands out a fixed list of five commands. GetCmds
 * collects every BaseCmd property by reflection and keeps those the model's PIP/PBP command list
 * accepts, either directly or after type conversion.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using MonitorControlLibrary;
using System.Collections.Generic;
using System.ComponentModel;

namespace GamingMonitor.TabPage.Profile.Info
{
    public class PIPPBPSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true. Like the other bool and int members it is not a BaseCmd, so GetCmds never
        /// returns it.
        /// </summary>
        private bool pippbpBtnEnable = true;

        public bool PIPPBPBtnEnable
        {
            set
            {
                pippbpBtnEnable = value;
                OnPropertyChanged("PIPPBPBtnEnable");
            }
            get
            {
                return pippbpBtnEnable;
            }
        }

        /// <summary>
        /// These commands set no DelayTime, unlike the picture settings, so they keep whatever
        /// BaseCmd assigns by default.
        /// </summary>
        private BaseCmd pippbpOff = new BaseCmd()
        {
            CmdType = CommandType.PIPPBP,
            CmdValue = 0
        };
        public virtual BaseCmd PIPPBPOff
        {
            set
            {
                pippbpOff = value;
                OnPropertyChanged("PIPPBPOff");
            }
            get
            {
                return pippbpOff;
            }
        }

        private BaseCmd pbpSource = new BaseCmd()
        {
            CmdType = CommandType.PBPSource,
            CmdValue = 0
        };
        public virtual BaseCmd PBPSource
        {
            set
            {
                pbpSource = value;
                OnPropertyChanged("PBPSource");
            }
            get
            {
                return pbpSource;
            }
        }

        private BaseCmd pipSource = new BaseCmd()
        {
            CmdType = CommandType.PIPSource,
            CmdValue = 0
        };
        public virtual BaseCmd PIPSource
        {
            set
            {
                pipSource = value;
                OnPropertyChanged("PIPSource");
            }
            get
            {
                return pipSource;
            }
        }

        private BaseCmd pipSize = new BaseCmd()
        {
            CmdType = CommandType.PIPSize,
            CmdValue = 1
        };
        public virtual BaseCmd PIPSize
        {
            set
            {
                pipSize = value;
                OnPropertyChanged("PIPSize");
            }
            get
            {
                return pipSize;
            }
        }

        private BaseCmd pipLoc = new BaseCmd()
        {
            CmdType = CommandType.PIPLocation,
            CmdValue = 0
        };
        public virtual BaseCmd PIPLoc
        {
            set
            {
                pipLoc = value;
                OnPropertyChanged("PIPLoc");
            }
            get
            {
                return pipLoc;
            }
        }

        private BaseCmd pipAudioSource = new BaseCmd()
        {
            CmdType = CommandType.PIPAudioSource,
            CmdValue = 0
        };
        public virtual BaseCmd PIPAudioSource
        {
            set
            {
                pipAudioSource = value;
                OnPropertyChanged("PIPAudioSource");
            }
            get
            {
                return pipAudioSource;
            }
        }

        private BaseCmd pbpAudioSource = new BaseCmd()
        {
            CmdType = CommandType.PBPAudioSource,
            CmdValue = 0
        };
        public virtual BaseCmd PBPAudioSource
        {
            set
            {
                pbpAudioSource = value;
                OnPropertyChanged("PBPAudioSource");
            }
            get
            {
                return pbpAudioSource;
            }
        }

        /// <summary>
        /// Built on the Information_DisplayPort1 command type. GetCmds returns it only if the
        /// model's PIP/PBP list accepts that type or its converted form.
        /// </summary>
        private BaseCmd displaySwitch = new BaseCmd()
        {
            CmdType = CommandType.Information_DisplayPort1,
            CmdValue = 1
        };
        public virtual BaseCmd DisplaySwitch
        {
            set
            {
                displaySwitch = value;
                OnPropertyChanged("DisplaySwitch");
            }
            get
            {
                return displaySwitch;
            }
        }

        /// <summary>
        /// Likewise built on Information_Audio1 and starting at 1, with the same acceptance rule in
        /// GetCmds.
        /// </summary>
        private BaseCmd audioSwitch = new BaseCmd()
        {
            CmdType = CommandType.Information_Audio1,
            CmdValue = 1
        };
        public virtual BaseCmd AudioSwitch
        {
            set
            {
                audioSwitch = value;
                OnPropertyChanged("AudioSwitch");
            }
            get
            {
                return audioSwitch;
            }
        }

        /// <summary>
        /// PBP starts disabled and PIP starts enabled. These flags are not among the commands
        /// SetCmds or GetCmds return.
        /// </summary>
        private bool pbpEnabled;
        public bool PBPEnabled
        {
            set
            {
                pbpEnabled = value;
                OnPropertyChanged("PBPEnabled");
            }
            get
            {
                return pbpEnabled;
            }
        }

        private bool pipEnabled = true;
        public bool PIPEnabled
        {
            set
            {
                pipEnabled = value;
                OnPropertyChanged("PIPEnabled");
            }
            get
            {
                return pipEnabled;
            }
        }

        private int pippbpSwitch;
        public int PIPPBPSwitch
        {
            set
            {
                pippbpSwitch = value;
                OnPropertyChanged("PIPPBPSwitch");
            }
            get
            {
                return pippbpSwitch;
            }
        }

        private bool pippbpEnabled = true;
        public bool PIPPBPEnabled
        {
            set
            {
                pippbpEnabled = value;
                OnPropertyChanged("PIPPBPEnabled");
            }
            get
            {
                return pippbpEnabled;
            }
        }

        /// <summary>
        /// Sources for the four windows are separate commands, and GetCmds filters each one on its
        /// own.
        /// </summary>
        private BaseCmd p1Source = new BaseCmd()
        {
            CmdType = CommandType.P1Source,
            CmdValue = 0
        };
        public virtual BaseCmd P1Source
        {
            set
            {
                p1Source = value;
                OnPropertyChanged("P1Source");
            }
            get
            {
                return p1Source;
            }
        }

        private BaseCmd p2Source = new BaseCmd()
        {
            CmdType = CommandType.P2Source,
            CmdValue = 0
        };
        public virtual BaseCmd P2Source
        {
            set
            {
                p2Source = value;
                OnPropertyChanged("P2Source");
            }
            get
            {
                return p2Source;
            }
        }

        private BaseCmd p3Source = new BaseCmd()
        {
            CmdType = CommandType.P3Source,
            CmdValue = 0
        };
        public virtual BaseCmd P3Source
        {
            set
            {
                p3Source = value;
                OnPropertyChanged("P3Source");
            }
            get
            {
                return p3Source;
            }
        }

        private BaseCmd p4Source = new BaseCmd()
        {
            CmdType = CommandType.P4Source,
            CmdValue = 0
        };
        public virtual BaseCmd P4Source
        {
            set
            {
                p4Source = value;
                OnPropertyChanged("P4Source");
            }
            get
            {
                return p4Source;
            }
        }

        /// <summary>
        /// The custom PIP location is kept as two plain integers. Because they are ints, they fall
        /// outside the reflection in GetCmds and are never returned as commands by this class.
        /// </summary>
        private int _pipcustomlocationpx;
        public int PIPCustomLocationPX
        {
            set
            {
                _pipcustomlocationpx = value;
                OnPropertyChanged("PIPCustomLocationPX");
            }
            get
            {
                return _pipcustomlocationpx;
            }
        }

        private int _pipcustomlocationpy;
        public int PIPCustomLocationPY
        {
            set
            {
                _pipcustomlocationpy = value;
                OnPropertyChanged("PIPCustomLocationPY");
            }
            get
            {
                return _pipcustomlocationpy;
            }
        }

        #region cmds

        /// <summary>
        /// Returns a new list on each call with the off, source, size and location commands. The
        /// audio sources, switches and P1 to P4 sources are not included here, though GetCmds may
        /// return them.
        /// </summary>
        public virtual List<BaseCmd> SetCmds()
        {
            return new List<BaseCmd>()
            {
                 PIPPBPOff,
                 PBPSource,
                 PIPSource,
                 PIPSize,
                 PIPLoc
            };
        }

        /// <summary>
        /// Uses the same reflection filter as the picture settings, checked against the model's
        /// PIPPBPItemCommands.GetCommandsList, and takes no version argument.
        /// </summary>
        public virtual List<BaseCmd> GetCmds(MonitorDevice.SupportModels model)
        {
            List<BaseCmd> list = new List<BaseCmd>();

            BaseMonitorFunctions func = MonitorFunctionsUtil.GetModelFunctions(model);

            foreach (System.Reflection.PropertyInfo prop in this.GetType().GetProperties())
            {
                // Each public property must be non-null, since GetType is called on its value.
                // Booleans and integers fail the exact BaseCmd test and are skipped.
                if (prop.GetValue(this).GetType() == typeof(BaseCmd))
                {
                    BaseCmd cmd = (BaseCmd)prop.GetValue(this);

                    if (func.PIPPBPItemCommands.GetCommandsList.Exists(x => x == cmd.CmdType))
                    {
                        list.Add(cmd);
                    }
                    else
                    {
                        // When the type is not listed, the model's converter may name an
                        // equivalent. A result of None drops the command.
                        CommandType convertCmd = func.CommandTypeConverter(cmd.CmdType);

                        if (convertCmd != CommandType.None && func.PIPPBPItemCommands.GetCommandsList.Exists(x => x == convertCmd))
                        {
                            // The command is retagged with the accepted type before it is added.
                            // For example, if the model does not list PIPSize but converts it to a
                            // listed type, PIPSize is returned under that type with its default
                            // value of 1.
                            cmd.CmdType = convertCmd;
                            list.Add(cmd);
                        }
                    }
                }
            }

            // The list is empty when no property passes, and its order follows reflection.
            return list;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null PropertyChanged means nothing is bound yet, so setters used before binding only
        /// store the value.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
