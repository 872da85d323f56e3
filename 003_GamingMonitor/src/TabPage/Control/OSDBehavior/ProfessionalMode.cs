/*
 * Applies a mode selection to one related command by setting Enabled on the matching commands that
 * BuildAllCMD yields, rather than by returning a rule; ChangeValue returns null on every path.
 * Each mode value picks a set of command types to disable. A matching command in that set gets
 * Enabled false, and any other match gets Enabled true. The sets live in six per-instance
 * dictionaries, and only their keys are consulted. The method does nothing while the profile's
 * HDRStatus is 1, and mode values outside 0 to 12 change nothing.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    class ProfessionalMode : IBehaviorChanged
    {
        /// <summary>
        /// Disable set shared by modes 1 to 3 and modes 8, 10, 11 and 12. In modes 1 to 3,
        /// ColorTemperature is the exception and stays enabled.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> CommonBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.Contrast] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Contrast, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Sharpness] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Sharpness, Enabled = false, CmdValue = 0 }, false),
            [CommandType.LowBlueLight] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.LowBlueLight, Enabled = false, CmdValue = 0 }, false),
            [CommandType.ColorTemperature] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ColorTemperature, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Red] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Red, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Green] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Green, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Blue] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Blue, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Gamma] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Gamma, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Saturation] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Saturation, Enabled = false, CmdValue = 0 }, false),
        };

        /// <summary>
        /// Mode 4 disables UltraBright and GTGSetting.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> HDRModeBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.UltraBright] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.UltraBright, Enabled = false, CmdValue = 0 }, false),            
            [CommandType.GTGSetting] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.GTGSetting, Enabled = false, CmdValue = 0 }, false),            
        };

        /// <summary>
        /// Mode 5 disables UltraBright, GTGSetting and also Resolution.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> CinemaModeBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.UltraBright] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.UltraBright, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Resolution] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Resolution, Enabled = false, CmdValue = 0 }, false),
            [CommandType.GTGSetting] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.GTGSetting, Enabled = false, CmdValue = 0 }, false),
        };

        /// <summary>
        /// Mode 6 disables Contrast and Color.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> ReaderModeBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.Contrast] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Contrast, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Color] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Color, Enabled = false, CmdValue = 0 }, false),
        };

        /// <summary>
        /// Mode 7 disables Blue and Green. Red is not listed, so it is enabled.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> BlackWhiteModeBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.Blue] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Blue, Enabled = false, CmdValue = 0 }, false),
            [CommandType.Green] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Green, Enabled = false, CmdValue = 0 }, false),
        };

        /// <summary>
        /// Mode 9 disables LowBlueLight and ColorTemperature.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> EyeCareModeBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.LowBlueLight] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.LowBlueLight, Enabled = false, CmdValue = 0 }, false),
            [CommandType.ColorTemperature] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ColorTemperature, Enabled = false, CmdValue = 0 }, false),
        };
        /// <summary>
        /// Because every path returns null, callers see the effect only through the Enabled flags
        /// of the commands it touched. Unlike the other behaviours in this folder, the loops do not
        /// stop at the first match, so every built command of the related type is updated.
        /// </summary>
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {                              
            // With HDRStatus 1 no case runs, and every Enabled flag stays as it was.
            if (profile.HDRStatus.CmdValue != 1)
            {
                switch (CmdValue)
                {
                    // Example: in mode 2, Contrast gets Enabled false and ColorTemperature gets
                    // true. Brightness, which is not in the common set, also gets true.
                    case 1:
                    case 2:
                    case 3:
                        // The related type is compared with each built command; if none matches,
                        // nothing changes.
                        foreach(var c in profile.BuildAllCMD(model, version))
                        {
                            if(c.CmdType == relatedCmd)
                            {
                                if (CommonBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    // ColorTemperature stays adjustable in modes 1 to 3 even
                                    // though it is in the common set.
                                    if(relatedCmd == CommandType.ColorTemperature)
                                    {
                                        c.Enabled = true;
                                    }
                                    else
                                    {
                                        c.Enabled = false;
                                    }
                                    
                                }
                                else
                                {
                                    c.Enabled = true;
                                }
                            }
                        }
                        break;
                    // These four modes disable the whole common set, ColorTemperature included.
                    // For example, mode 10 sets ColorTemperature to Enabled false.
                    case 8:   
                    case 10:                 
                    case 11:
                    case 12:
                        // The same loop as for modes 1 to 3, without the ColorTemperature
                        // exception.
                        foreach(var c in profile.BuildAllCMD(model, version))    // common
                        {
                            if(c.CmdType == relatedCmd)
                            {
                                if (CommonBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    c.Enabled = false;
                                }
                                else
                                {
                                    c.Enabled = true;
                                }
                            }
                        }
                        break;

                    // Mode 0 disables nothing; any matching command is enabled.
                    case 0:
                        foreach (var c in profile.BuildAllCMD(model, version))
                        {
                            if (c.CmdType == relatedCmd)
                            {
                                c.Enabled = true;                                
                            }
                        }
                        break;

                    // Commands outside this set are enabled. For example, Resolution, which mode 5
                    // disables, is set back to true here.
                    case 4:     // HDR Mode
                        foreach (var c in profile.BuildAllCMD(model, version))
                        {
                            if (c.CmdType == relatedCmd)
                            {
                                if (HDRModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    c.Enabled = false;
                                }
                                else
                                {
                                    c.Enabled = true;
                                }
                            }
                        }
                        break;

                    // For Resolution this case gives false, where mode 4 gives true.
                    case 5:     // Cinema Mode
                        foreach (var c in profile.BuildAllCMD(model, version))
                        {
                            if (c.CmdType == relatedCmd)
                            {
                                if (CinemaModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    c.Enabled = false;
                                }
                                else
                                {
                                    c.Enabled = true;
                                }
                            }
                        }
                        break;

                    // Only mode 6 disables Color. For Contrast it agrees with the common set.
                    case 6:     // Reader Mode
                        foreach (var c in profile.BuildAllCMD(model, version))
                        {
                            if (c.CmdType == relatedCmd)
                            {
                                if (ReaderModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    c.Enabled = false;
                                }
                                else
                                {
                                    c.Enabled = true;
                                }
                            }
                        }
                        break;

                    // For Red, Blue and Green this mode gives true, false and false, whereas modes
                    // 8 and 10 to 12 disable all three.
                    case 7:     // Black White Mode
                        foreach (var c in profile.BuildAllCMD(model, version))
                        {
                            if (c.CmdType == relatedCmd)
                            {
                                if (BlackWhiteModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    c.Enabled = false;
                                }
                                else
                                {
                                    c.Enabled = true;
                                }
                            }
                        }
                        break;

                    // Here LowBlueLight and ColorTemperature both become false; in modes 1 to 3
                    // the first is false and the second true.
                    case 9:     // Eye Care Mode
                        foreach (var c in profile.BuildAllCMD(model, version))
                        {
                            if (c.CmdType == relatedCmd)
                            {
                                if (EyeCareModeBehaviorDictionary.ContainsKey(relatedCmd))
                                {
                                    c.Enabled = false;
                                }
                                else
                                {
                                    c.Enabled = true;
                                }
                            }
                        }
                        break;
                }
            }
            
            // Also reached when HDRStatus is 1 and for unlisted modes such as 13 or -1, which fall
            // through the switch with no change.
            return null;
        }
    }
}
