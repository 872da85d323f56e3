/*
 * Profile model for professional picture options. Mode, contrast enhancement and three more
 * picture commands are stored as BaseCmd objects with a DelayTime of 200, and each setter raises
 * PropertyChanged. SetCmds hands out a fixed list of four commands. GetCmds and AllCmds collect
 * every BaseCmd property by reflection and keep those the model's professional command lists
 * accept, either directly or under a converted type.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using MonitorControlLibrary;
using System.Collections.Generic;
using System.ComponentModel;

namespace GamingMonitor.TabPage.Profile.Info
{
    public class PerfessionalSetting : INotifyPropertyChanged
    {

        #region publics

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is public, so other code can raise a notice for any name. Nothing happens
        /// when no handler is attached.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #region binding commands
        private BaseCmd mode = new BaseCmd()
        {
            CmdType = CommandType.Image_Mode,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd Mode
        {
            set
            {
                mode = value;
                OnPropertyChanged("Mode");
            }
            get
            {
                return mode;
            }
        }

        private BaseCmd contrastEnhance = new BaseCmd()
        {
            CmdType = CommandType.Image_Contrast_Enhance,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd ContrastEnhance
        {
            set
            {
                contrastEnhance = value;
                OnPropertyChanged("ContrastEnhance");
            }
            get
            {
                return contrastEnhance;
            }
        }

        /// <summary>
        /// The HDCR property carries the Image_OD command type, EyeCare carries Image_MPRT and
        /// ImageAntiBlur carries Image_ImageTunning. Filtering and conversion follow those types,
        /// not the property names.
        /// </summary>
        private BaseCmd hdcr = new BaseCmd()
        {
            CmdType = CommandType.Image_OD,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd HDCR
        {
            set
            {
                hdcr = value;
                OnPropertyChanged("HDCR");
            }
            get
            {
                return hdcr;
            }
        }

        private BaseCmd eyeCare = new BaseCmd()
        {
            CmdType = CommandType.Image_MPRT,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd EyeCare
        {
            set
            {
                eyeCare = value;
                OnPropertyChanged("EyeCare");
            }
            get
            {
                return eyeCare;
            }
        }

        private BaseCmd imageAntiBlur = new BaseCmd()
        {
            CmdType = CommandType.Image_ImageTunning,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd ImageAntiBlur
        {
            set
            {
                imageAntiBlur = value;
                OnPropertyChanged("ImageAntiBlur");
            }
            get
            {
                return imageAntiBlur;
            }
        }
        #endregion

        #endregion

        #region cmds

        /// <summary>
        /// Mode is left out of this fixed list, but GetCmds and AllCmds can still return it when
        /// the model accepts Image_Mode or its converted form.
        /// </summary>
        public virtual List<BaseCmd> SetCmds()
        {
            return new List<BaseCmd>()
            {
                 ContrastEnhance,
                 HDCR,
                 EyeCare,
                 ImageAntiBlur
            };
        }

        /// <summary>
        /// Checks each BaseCmd property against ProfessionalItemCommands.GetCommandsList. Every
        /// public property value must be non-null, because GetType is called on it.
        /// </summary>
        public virtual List<BaseCmd> GetCmds(MonitorDevice.SupportModels model)
        {
            List<BaseCmd> list = new List<BaseCmd>();

            BaseMonitorFunctions func = MonitorFunctionsUtil.GetModelFunctions(model);

            foreach (System.Reflection.PropertyInfo prop in this.GetType().GetProperties())
            {
                if (prop.GetValue(this).GetType() == typeof(BaseCmd))
                {
                    BaseCmd cmd = (BaseCmd)prop.GetValue(this);

                    if (func.ProfessionalItemCommands.GetCommandsList.Exists(x => x == cmd.CmdType))
                    {
                        list.Add(cmd);
                    }
                    else
                    {
                        // The converter is asked only when the type is not listed. A result of
                        // None, or a converted type that is also not listed, drops the command.
                        CommandType convertCmd = func.CommandTypeConverter(cmd.CmdType);

                        if (convertCmd != CommandType.None && func.ProfessionalItemCommands.GetCommandsList.Exists(x => x == convertCmd))
                        {
                            // The command is retagged so that the returned command carries the
                            // type the model lists.
                            cmd.CmdType = convertCmd;
                            list.Add(cmd);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Identical to GetCmds except that it checks AllGetCommandsList.
        /// </summary>
        public virtual List<BaseCmd> AllCmds(MonitorDevice.SupportModels model)
        {
            List<BaseCmd> list = new List<BaseCmd>();

            BaseMonitorFunctions func = MonitorFunctionsUtil.GetModelFunctions(model);

            foreach (System.Reflection.PropertyInfo prop in this.GetType().GetProperties())
            {
                if (prop.GetValue(this).GetType() == typeof(BaseCmd))
                {
                    BaseCmd cmd = (BaseCmd)prop.GetValue(this);

                    if (func.ProfessionalItemCommands.AllGetCommandsList.Exists(x => x == cmd.CmdType))
                    {
                        list.Add(cmd);
                    }
                    else
                    {
                        CommandType convertCmd = func.CommandTypeConverter(cmd.CmdType);

                        if (convertCmd != CommandType.None && func.ProfessionalItemCommands.AllGetCommandsList.Exists(x => x == convertCmd))
                        {
                            // Converted matches are retagged here too before they are added.
                            cmd.CmdType = convertCmd;
                            list.Add(cmd);
                        }
                    }
                }
            }

            // The list is empty when nothing matches, and its order follows reflection.
            return list;
        }
        #endregion
    }
}
