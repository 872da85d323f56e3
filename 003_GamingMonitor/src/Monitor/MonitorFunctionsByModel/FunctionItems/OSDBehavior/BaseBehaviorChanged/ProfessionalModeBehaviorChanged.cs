/*
 * Updates whether one related OSD command is enabled after a color mode value, or the EyeCare
 * brightness value, is chosen. It does this by setting Enabled directly on the matching commands
 * from the profile's built command list. Each group of modes has a table naming the commands to
 * disable, and commands outside that table are enabled. Only the table keys are used; the preset
 * BaseCmd values inside them are never read by ChangeValue. Nothing changes when HDR status is
 * HDR_On or the value matches no case, and ChangeValue returns null on every path.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    public class ProfessionalModeBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// Commands disabled by both the Standard/FPS/RTS group and the
        /// Professional/Movie/Game/Racing group; OverDrive is the one key the two groups treat
        /// differently.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _commonbehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.Gamma,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.Gamma,Enabled = false,CmdValue = 0},false)},
            {CommandType.Saturation,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.Saturation,Enabled = false,CmdValue = 0},false)},
            {CommandType.ColorTemp,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.ColorTemp,Enabled = false,CmdValue = 0},false)},
            {CommandType.OverDrive,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.OverDrive,Enabled = false,CmdValue = 0},false)},
            {CommandType.yellows,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.yellows,Enabled = false,CmdValue = 0},false)},
            {CommandType.reds,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.reds,Enabled = false,CmdValue = 0},false)},
            {CommandType.hues,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.hues,Enabled = false,CmdValue = 0},false)},
            {CommandType.blues,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.blues,Enabled = false,CmdValue = 0},false)},
            {CommandType.magentas,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.magentas,Enabled = false,CmdValue = 0},false)}
        };

        /// <summary>
        /// Commands disabled in DynamicCinema.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _hdrmodebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.HDR,Enabled = false,CmdValue = 0},false)},
            {CommandType.Contrast,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.Contrast,Enabled = false,CmdValue = 0},false)}
        };

        /// <summary>
        /// Commands disabled in Cinema; compared with DynamicCinema it adds Brightness.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _cinemamodebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.HDR,Enabled = false,CmdValue = 0},false)},
            {CommandType.Brightness,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.Brightness,Enabled = false,CmdValue = 0},false)},
            {CommandType.Contrast,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.Contrast,Enabled = false,CmdValue = 0},false)}
        };

        /// <summary>
        /// Commands disabled in Reader.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _readermodebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.Gamma,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.Gamma,Enabled = false,CmdValue = 0},false)},
            {CommandType.Sharpness,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.Sharpness,Enabled = false,CmdValue = 0},false)}
        };

        /// <summary>
        /// Commands disabled in BlackWhite.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _blackwhitemodebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.hues,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.hues,Enabled = false,CmdValue = 0},false)},
            {CommandType.reds,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.reds,Enabled = false,CmdValue = 0},false)}
        };

        /// <summary>
        /// Commands disabled when the value is Profile_Bright.EyeCare.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _eyecaremodebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.ColorTemp,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.ColorTemp,Enabled = false,CmdValue = 0},false)},
            {CommandType.OverDrive,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.OverDrive,Enabled = false,CmdValue = 0},false)}
        };

        /// <summary>
        /// Virtual accessors let a subclass change which commands each mode disables; ChangeValue
        /// looks keys up through these properties only.
        /// </summary>
        public virtual Dictionary<CommandType, BaseCmdRule> CommonBehaviorDictionary
        {
            get { return _commonbehaviordictionary; }
        }
        public virtual Dictionary<CommandType, BaseCmdRule> HDRModeBehaviorDictionary
        {
            get { return _hdrmodebehaviordictionary; }
        }
        public virtual Dictionary<CommandType, BaseCmdRule> CinemaModeBehaviorDictionary
        {
            get { return _cinemamodebehaviordictionary; }
        }
        public virtual Dictionary<CommandType, BaseCmdRule> ReaderModeBehaviorDictionary
        {
            get { return _readermodebehaviordictionary; }
        }
        public virtual Dictionary<CommandType, BaseCmdRule> BlackWhiteModeBehaviorDictionary
        {
            get { return _blackwhitemodebehaviordictionary; }
        }
        public virtual Dictionary<CommandType, BaseCmdRule> EyeCareModeBehaviorDictionary
        {
            get { return _eyecaremodebehaviordictionary; }
        }

        /// <summary>
        /// CmdValue is matched against Profile_ColorMode values and Profile_Bright.EyeCare in one
        /// switch. C# rejects duplicate case labels, so EyeCare's integer must differ from every
        /// color mode listed.
        /// </summary>
        public virtual BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile,
         MonitorControlLibrary.MonitorDevice.SupportModels model, int version)
        {
            // When HDR is on, the whole switch is skipped and no Enabled flag changes.
            if (profile.HDRStatus.CmdValue != (int)Profile_HDR.HDR_On)
            {
                // A value with no case falls out of the switch, and no command is touched.
                switch (CmdValue)
                {
                    case (int)Profile_ColorMode.Standard:
                    case (int)Profile_ColorMode.FPS:
                    case (int)Profile_ColorMode.RTS:
                        // The loop does not stop at the first match, so every command of the
                        // related type that BuildAllCMD yields is updated.
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                if (CommonBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    // Example: Standard with relatedCmd Gamma disables Gamma, with
                                    // OverDrive it enables OverDrive, and with Brightness, which
                                    // is not in the common table, it enables Brightness.
                                    if (relatedCmd == CommandType.OverDrive)
                                    {
                                        cmd.Enabled = true;
                                    }
                                    else
                                    {
                                        cmd.Enabled = false;
                                    }
                                }
                                else
                                {
                                    // Commands outside the common table are re-enabled, which
                                    // undoes a disable left by an earlier mode.
                                    cmd.Enabled = true;
                                }
                            }
                        }
                        break;
                    // Uses the same table without the OverDrive exception, so OverDrive is
                    // disabled here as well.
                    case (int)Profile_ColorMode.Professional:
                    case (int)Profile_ColorMode.Movie:
                    case (int)Profile_ColorMode.Game:
                    case (int)Profile_ColorMode.Racing:
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                if (CommonBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    cmd.Enabled = false;
                                }
                                else
                                {
                                    cmd.Enabled = true;
                                }
                            }
                        }
                        break;
                    // No table applies: the related command is always enabled in this mode.
                    case (int)Profile_ColorMode.ColorGamutMode:
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                cmd.Enabled = true;
                            }
                        }
                        break;
                    // Example: relatedCmd Contrast is disabled here, while Brightness is enabled.
                    case (int)Profile_ColorMode.DynamicCinema:
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                if (HDRModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    cmd.Enabled = false;
                                }
                                else
                                {
                                    cmd.Enabled = true;
                                }
                            }
                        }
                        break;
                    // Example: Brightness is disabled here, though DynamicCinema leaves it
                    // enabled.
                    case (int)Profile_ColorMode.Cinema:
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                if (CinemaModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    cmd.Enabled = false;
                                }
                                else
                                {
                                    cmd.Enabled = true;
                                }
                            }
                        }
                        break;
                    // Example: Gamma and Sharpness are disabled, while ColorTemp stays enabled.
                    case (int)Profile_ColorMode.Reader:
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                if (ReaderModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    cmd.Enabled = false;
                                }
                                else
                                {
                                    cmd.Enabled = true;
                                }
                            }
                        }
                        break;
                    // Example: hues and reds are disabled, while blues and the other color
                    // channels are enabled.
                    case (int)Profile_ColorMode.BlackWhite:
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                if (BlackWhiteModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    cmd.Enabled = false;
                                }
                                else
                                {
                                    cmd.Enabled = true;
                                }
                            }
                        }
                        break;
                    // Example: ColorTemp and OverDrive are disabled, and every other related
                    // command is enabled.
                    case (int)Profile_Bright.EyeCare:
                        foreach (var cmd in profile.BuildAllCMD(model, version))
                        {
                            if (cmd.CmdType == relatedCmd)
                            {
                                if (EyeCareModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    cmd.Enabled = false;
                                }
                                else
                                {
                                    cmd.Enabled = true;
                                }
                            }
                        }
                        break;
                }
            }
            // The effect is carried only by the Enabled flags set above; this null is returned
            // whether or not anything changed.
            return null;
        }
    }
}
