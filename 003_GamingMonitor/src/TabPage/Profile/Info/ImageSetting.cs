/*
 * Profile model for picture settings. Each adjustable item, such as brightness, contrast,
 * sharpness, the colour channels, gamma and zoom, is held as a BaseCmd carrying a command type, a
 * starting value and a DelayTime of 200, and each setter raises PropertyChanged so views rebind.
 * SetCmds returns a fixed list of commands. GetCmds and AllCmds find every BaseCmd property by
 * reflection and keep only those the connected model supports, asking the model's converter for a
 * substitute type when the original type is not listed. The CMY integers are plain values and
 * never enter those lists.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using MonitorControlLibrary;
using System.Collections.Generic;
using System.ComponentModel;

namespace GamingMonitor.TabPage.Profile.Info
{
    public class ImageSetting : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is public, so outside code can raise a change notice for any property name.
        /// A null PropertyChanged means nothing is bound yet, and the call then does nothing.
        /// </summary>
        public void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #region binding commands
        /// <summary>
        /// This is the initial value used until something assigns another. The same pattern of
        /// type, value and 200 delay repeats for every command field below.
        /// </summary>
        private BaseCmd brightness = new BaseCmd()
        {
            CmdType = CommandType.Image_Brightness,
            CmdValue = 75,
            DelayTime = 200
        };
        /// <summary>
        /// The property is virtual so a model-specific subclass can replace it. GetCmds reads
        /// properties through the runtime type, so it collects the overriding property's value.
        /// </summary>
        public virtual BaseCmd Brightness
        {
            set
            {
                brightness = value;
                // Only replacing the whole BaseCmd raises the notice. Changing CmdValue inside the
                // existing object does not pass through this setter.
                OnPropertyChanged("Brightness");
            }
            get
            {
                return brightness;
            }
        }

        private BaseCmd contrast = new BaseCmd()
        {
            CmdType = CommandType.Image_Contrast,
            CmdValue = 75,
            DelayTime = 200
        };
        public virtual BaseCmd Contrast
        {
            set
            {
                contrast = value;
                OnPropertyChanged("Contrast");
            }
            get
            {
                return contrast;
            }
        }

        private BaseCmd sharpness = new BaseCmd()
        {
            CmdType = CommandType.Image_Sharpness,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd Sharpness
        {
            set
            {
                sharpness = value;
                OnPropertyChanged("Sharpness");
            }
            get
            {
                return sharpness;
            }
        }

        /// <summary>
        /// Bindings must use the property name exactly as written here, because the notice string
        /// repeats it.
        /// </summary>
        private BaseCmd colorTemperauter = new BaseCmd()
        {
            CmdType = CommandType.Image_ColorTemperature,
            CmdValue = 2,
            DelayTime = 200
        };
        public virtual BaseCmd ColorTemperauter
        {
            set
            {
                colorTemperauter = value;
                OnPropertyChanged("ColorTemperauter");
            }
            get
            {
                return colorTemperauter;
            }
        }

        private BaseCmd colorAll = new BaseCmd()
        {
            CmdType = CommandType.Image_Color_All,
            CmdValue = 100100100,
            DelayTime = 200
        };
        public virtual BaseCmd ColorAll
        {
            set
            {
                colorAll = value;
                OnPropertyChanged("ColorAll");
            }
            get
            {
                return colorAll;
            }
        }

        private BaseCmd colorcmy = new BaseCmd()
        {
            CmdType = CommandType.Image_Color_CMY,
            CmdValue = 100100100,
            DelayTime = 200
        };
        public virtual BaseCmd ColorCMY
        {
            set
            {
                colorcmy = value;
                OnPropertyChanged("ColorCMY");
            }
            get
            {
                return colorcmy;
            }
        }

        private BaseCmd colorR = new BaseCmd()
        {
            CmdType = CommandType.Image_ColorR,
            CmdValue = 50,
            DelayTime = 200
        };
        public virtual BaseCmd ColorR
        {
            set
            {
                colorR = value;
                OnPropertyChanged("ColorR");
            }
            get
            {
                return colorR;
            }
        }

        private BaseCmd colorG = new BaseCmd()
        {
            CmdType = CommandType.Image_ColorG,
            CmdValue = 50,
            DelayTime = 200
        };
        public virtual BaseCmd ColorG
        {
            set
            {
                colorG = value;
                OnPropertyChanged("ColorG");
            }
            get
            {
                return colorG;
            }
        }

        private BaseCmd colorB = new BaseCmd()
        {
            CmdType = CommandType.Image_ColorB,
            CmdValue = 50,
            DelayTime = 200
        };
        public virtual BaseCmd ColorB
        {
            set
            {
                colorB = value;
                OnPropertyChanged("ColorB");
            }
            get
            {
                return colorB;
            }
        }

        /// <summary>
        /// This property carries an Information_ScreenSize command even though it sits among
        /// picture items. It is collected only if the model's image command list accepts that type
        /// or its converted form.
        /// </summary>
        private BaseCmd screenSize = new BaseCmd()
        {
            CmdType = CommandType.Information_ScreenSize,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd ScreenSize
        {
          set
            {
                screenSize = value;
                OnPropertyChanged("ScreenSize");
            }
            get
            {
                return screenSize;
            }
        }

        private BaseCmd aspectRatio = new BaseCmd()
        {
            CmdType = CommandType.Image_AspectRatio,
            CmdValue = 0,
            DelayTime = 200
        };

        public virtual BaseCmd AspectRatio
        {
            set
            {
                aspectRatio = value;
                OnPropertyChanged("AspectRatio");
            }
            get
            {
                return aspectRatio;
            }
        }

        /// <summary>
        /// These are plain integers, not BaseCmd, so the reflection in GetCmds and AllCmds passes
        /// over them. For example, ColorC's value is a boxed Int32 of 100, whose type fails the
        /// BaseCmd check.
        /// </summary>
        private int _colorc = 100;
        public int ColorC
        {
            set
            {
                _colorc = value;
                OnPropertyChanged("ColorC");
            }
            get
            {
                return _colorc;
            }
        }

        private int _colorm = 100;
        public int ColorM
        {
            set
            {
                _colorm = value;
                OnPropertyChanged("ColorM");
            }
            get
            {
                return _colorm;
            }
        }

        private int _colory = 100;
        public int ColorY
        {
            set
            {
                _colory = value;
                OnPropertyChanged("ColorY");
            }
            get
            {
                return _colory;
            }
        }

        private BaseCmd _graylevel = new BaseCmd()
        {
            CmdType = CommandType.Image_Color_GrayLevel,
            CmdValue = 10,
            DelayTime = 200
        };
        public virtual BaseCmd GrayLevel
        {
            set
            {
                _graylevel = value;
                OnPropertyChanged("GrayLevel");
            }
            get
            {
                return _graylevel;
            }
        }

        private BaseCmd _uniformity = new BaseCmd()
        {
            CmdType = CommandType.Image_Color_Uniformity,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd Uniformity
        {
            set
            {
                _uniformity = value;
                OnPropertyChanged("Uniformity");
            }
            get
            {
                return _uniformity;
            }
        }

        private BaseCmd _lowbluelight = new BaseCmd()
        {
            CmdType = CommandType.Image_LowBlueLight,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd LowBlueLight
        {
            set
            {
                _lowbluelight = value;
                OnPropertyChanged("LowBlueLight");
            }
            get
            {
                return _lowbluelight;
            }
        }

        private BaseCmd _localdimming = new BaseCmd()
        {
            CmdType = CommandType.Image_LocalDimming,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd LocalDimming
        {
            set
            {
                _localdimming = value;
                OnPropertyChanged("LocalDimming");
            }
            get
            {
                return _localdimming;
            }
        }

        private BaseCmd _gamma = new BaseCmd()
        {
            CmdType = CommandType.Image_Gamma,
            CmdValue = 2,
            DelayTime = 200
        };
        public virtual BaseCmd Gamma
        {
            set
            {
                _gamma = value;
                OnPropertyChanged("Gamma");
            }
            get
            {
                return _gamma;
            }
        }

        private BaseCmd _saturationrgb = new BaseCmd()
        {
            CmdType = CommandType.Image_Saturation_RGB,
            CmdValue = 50050050,
            DelayTime = 200
        };
        public virtual BaseCmd Saturation_RGB
        {
            set
            {
                _saturationrgb = value;
                OnPropertyChanged("Saturation_RGB");
            }
            get
            {
                return _saturationrgb;
            }
        }

        private BaseCmd _saturationcmy = new BaseCmd()
        {
            CmdType = CommandType.Image_Saturation_CMY,
            CmdValue = 50050050,
            DelayTime = 200
        };
        public virtual BaseCmd Saturation_CMY
        {
            set
            {
                _saturationcmy = value;
                OnPropertyChanged("Saturation_CMY");
            }
            get
            {
                return _saturationcmy;
            }
        }

        private BaseCmd _huergb = new BaseCmd()
        {
            CmdType = CommandType.Image_Hue_RGB,
            CmdValue = 50050050,
            DelayTime = 200
        };
        public virtual BaseCmd Hue_RGB
        {
            set
            {
                _huergb = value;
                OnPropertyChanged("Hue_RGB");
            }
            get
            {
                return _huergb;
            }
        }

        private BaseCmd _huecmy = new BaseCmd()
        {
            CmdType = CommandType.Image_Hue_CMY,
            CmdValue = 50050050,
            DelayTime = 200
        };
        public virtual BaseCmd Hue_CMY
        {
            set
            {
                _huecmy = value;
                OnPropertyChanged("Hue_CMY");
            }
            get
            {
                return _huecmy;
            }
        }

        /// <summary>
        /// Zoom and zoom location are separate commands, each filtered on its own, so a model may
        /// return one without the other.
        /// </summary>
        private BaseCmd _zoomin = new BaseCmd()
        {
            CmdType = CommandType.Image_ZoomIn,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd ZoomIn
        {
            set
            {
                _zoomin = value;
                OnPropertyChanged("ZoomIn");
            }
            get
            {
                return _zoomin;
            }
        }

        private BaseCmd _zoominlocation = new BaseCmd()
        {
            CmdType = CommandType.Image_ZoomInLocation,
            CmdValue = 0,
            DelayTime = 200
        };
        public virtual BaseCmd ZoomInLocation
        {
            set
            {
                _zoominlocation = value;
                OnPropertyChanged("ZoomInLocation");
            }
            get
            {
                return _zoominlocation;
            }
        }

        #endregion

        #region cmds

        /// <summary>
        /// Returns a new list on each call that holds only the current Sharpness object. Overriding
        /// subclasses can return a different set.
        /// </summary>
        public virtual List<BaseCmd> SetCmds()
        {
            return new List<BaseCmd>()
            {
                 Sharpness
            };
        }

        /// <summary>
        /// Builds the list of picture commands the given model can read. Every public property is
        /// read by reflection and kept when its value's runtime type is exactly BaseCmd; an
        /// instance of a BaseCmd subclass would not match.
        /// </summary>
        public virtual List<BaseCmd> GetCmds(MonitorDevice.SupportModels model, int version)
        {
            List<BaseCmd> list = new List<BaseCmd>();

            // This is the model-specific function table. Its ImageItemCommands.GetCommandsList
            // decides which picture commands are kept.
            BaseMonitorFunctions func = MonitorFunctionsUtil.GetModelFunctions(model);

            foreach (System.Reflection.PropertyInfo prop in this.GetType().GetProperties())
            {
                // Every public property must hold a non-null value here, because GetType is called
                // on it. Bool and int properties pass that call but fail the type test.
                if (prop.GetValue(this).GetType() == typeof(BaseCmd))
                {
                    BaseCmd cmd = (BaseCmd)prop.GetValue(this);

                    // The command is kept unchanged when the model lists its type directly.
                    if (func.ImageItemCommands.GetCommandsList.Exists(x => x == cmd.CmdType))
                    {
                        list.Add(cmd);
                    }
                    else
                    {
                        // Otherwise the model may know the same setting under another type. A
                        // result of None means there is no equivalent, and the command is dropped.
                        CommandType convertCmd = func.CommandTypeConverter(cmd.CmdType);

                        if (convertCmd != CommandType.None && func.ImageItemCommands.GetCommandsList.Exists(x => x == convertCmd))
                        {
                            // The command is retagged with the converted type before it is added,
                            // so the caller sees the type the model lists. For example, if
                            // Image_Gamma is not listed but converts to a listed type, Gamma is
                            // returned carrying that type with its value 2.
                            cmd.CmdType = convertCmd;
                            list.Add(cmd);
                        }
                    }
                }
            }

            // The order follows the order in which reflection returns the properties. The list is
            // empty if no property passes.
            return list;
        }

        /// <summary>
        /// Works the same way as GetCmds; the only difference is that it checks the model's
        /// AllGetCommandsList.
        /// </summary>
        public virtual List<BaseCmd> AllCmds(MonitorDevice.SupportModels model)
        {
            List<BaseCmd> list = new List<BaseCmd>();

            BaseMonitorFunctions func = MonitorFunctionsUtil.GetModelFunctions(model);

            foreach (System.Reflection.PropertyInfo prop in this.GetType().GetProperties())
            {
                // The same non-null requirement and exact-type test apply as in GetCmds.
                if (prop.GetValue(this).GetType() == typeof(BaseCmd))
                {
                    BaseCmd cmd = (BaseCmd)prop.GetValue(this);

                    if (func.ImageItemCommands.AllGetCommandsList.Exists(x => x == cmd.CmdType))
                    {
                        list.Add(cmd);
                    }
                    else
                    {
                        // Conversion works as in GetCmds, and a converted match is retagged before
                        // it is added.
                        CommandType convertCmd = func.CommandTypeConverter(cmd.CmdType);

                        if (convertCmd != CommandType.None && func.ImageItemCommands.AllGetCommandsList.Exists(x => x == convertCmd))
                        {
                            cmd.CmdType = convertCmd;
                            list.Add(cmd);
                        }
                    }
                }
            }

            return list;
        }
        #endregion
    }
}
