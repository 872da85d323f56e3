/*
 * Derives a rule for one related command (DSCToggle, OverDrive, ImageAntiBlur or DynamicContrast)
 * from a new value. For these four commands, a value of 1 or more returns a fixed rule with
 * Enabled false. A lower value returns a fixed rule with Enabled true, unless profile state blocks
 * it, in which case null is returned. Which profile fields block a command depends on the version
 * number passed in: 17 and up reads FreeSyncStatus and RefreshRateHz, lower versions read
 * AdaptiveSync and FPSCounter. In every case the related command must be among those BuildAllCMD
 * yields for the model and version.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    class PIPPBP : IBehaviorChanged
    {
        /// <summary>
        /// Rules for the on-branch, all with Enabled false. ImageAntiBlur has value 3 and a false
        /// flag; the other three carry a true flag.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.DSCToggle] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DSCToggle, Enabled = false, CmdValue = 0}, true),
            [CommandType.OverDrive] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.OverDrive, Enabled = false, CmdValue = 0}, true),            
            [CommandType.ImageAntiBlur] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ImageAntiBlur, Enabled = false, CmdValue = 3}, false),
            [CommandType.DynamicContrast] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DynamicContrast, Enabled = false, CmdValue = 0}, true),
        };

        /// <summary>
        /// Rules for the off-branch, all with Enabled true and a false flag. ImageAntiBlur again
        /// has value 3.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.DSCToggle] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DSCToggle, Enabled = true, CmdValue = 0}, false),
            [CommandType.OverDrive] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.OverDrive, Enabled = true, CmdValue = 0}, false),
            [CommandType.ImageAntiBlur] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ImageAntiBlur, Enabled = true, CmdValue =3}, false),
            [CommandType.DynamicContrast] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DynamicContrast, Enabled = true, CmdValue = 0}, false),
        };

        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {            
            // Values of 1 and above take this branch; 0 and negative values take the off-branch.
            if (CmdValue >= 1)
            {
                // The first built command of the related type decides the result. If there is no
                // such command, the method falls through to null.
                foreach(var c in profile.BuildAllCMD(model, version))
                {
                    if(c.CmdType == relatedCmd)
                    {
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        return null;                        
                    }
                }
            }
            else
            {
                foreach(var c in profile.BuildAllCMD(model, version))
                {                
                    if(c.CmdType == relatedCmd)
                    {
                        // From version 17 up, FreeSyncStatus takes the place AdaptiveSync has
                        // below 17, and a refresh rate under 75 blocks where lower versions test
                        // an FPSCounter of 0.
                        if(version >=17)
                        {
                            if(c.CmdType == CommandType.ImageAntiBlur)
                            {
                                // ImageAntiBlur gets no rule while its own profile value or
                                // FreeSyncStatus is 1.
                                if (profile.Perfessional.ImageAntiBlur.CmdValue == 1 ||
                                    profile.FreeSyncStatus.CmdValue == 1)
                                {
                                    return null;
                                }                                
                            }

                            if (c.CmdType == CommandType.DynamicContrast)
                            {
                                // Any one of these conditions withholds the rule. Example: HDCR 0,
                                // ScreenSize 2, refresh 60, anti-blur 0 and FreeSync 0 gives null,
                                // because 60 is under 75. At refresh 75 every test passes and the
                                // Enabled-true rule is returned.
                                if (profile.Perfessional.HDCR.CmdValue == 1 ||
                                    profile.Image.ScreenSize.CmdValue <= 1 ||
                                    profile.RefreshRateHz.CmdValue < 75 ||
                                    profile.Perfessional.ImageAntiBlur.CmdValue == 1 ||
                                    profile.FreeSyncStatus.CmdValue == 1)
                                {
                                    return null;
                                }
                            }

                            if (c.CmdType == CommandType.OverDrive)
                            {
                                // Same conditions as for DynamicContrast, without the
                                // ImageAntiBlur test.
                                if (profile.Perfessional.HDCR.CmdValue == 1 ||
                                    profile.Image.ScreenSize.CmdValue <= 1 ||
                                    profile.RefreshRateHz.CmdValue < 75 ||
                                    profile.FreeSyncStatus.CmdValue == 1)
                                {
                                    return null;
                                }
                            }
                        }
                        else
                        {
                            if(c.CmdType == CommandType.ImageAntiBlur)
                            {
                                if (profile.Perfessional.ImageAntiBlur.CmdValue == 1 ||
                                    profile.Gaming.AdaptiveSync.CmdValue == 1)
                                {
                                    return null;
                                }                                
                            }

                            if (c.CmdType == CommandType.DynamicContrast)
                            {
                                // Below version 17, an FPSCounter value of 0 blocks the rule where
                                // versions 17 and up test the refresh rate.
                                if (profile.Perfessional.HDCR.CmdValue == 1 ||
                                    profile.Image.ScreenSize.CmdValue <= 1 ||
                                    profile.Gaming.FPSCounter.CmdValue == 0 ||
                                    profile.Perfessional.ImageAntiBlur.CmdValue == 1 ||
                                    profile.Gaming.AdaptiveSync.CmdValue == 1)
                                {
                                    return null;
                                }
                            }

                            if (c.CmdType == CommandType.OverDrive)
                            {
                                if (profile.Perfessional.HDCR.CmdValue == 1 ||
                                    profile.Image.ScreenSize.CmdValue <= 1 ||
                                    profile.Gaming.FPSCounter.CmdValue == 0 ||
                                    profile.Gaming.AdaptiveSync.CmdValue == 1)
                                {
                                    return null;
                                }
                            }
                        }
                        

                        // This check applies at every version: DSCToggle is withheld at ScreenSize
                        // 1 or less, or while ImageAntiBlur is 1.
                        if (c.CmdType == CommandType.DSCToggle)
                        {
                            if (profile.Image.ScreenSize.CmdValue <= 1 ||
                                profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                            {
                                return null;
                            }
                        }

                        // Only the four keyed commands can get a rule; any other built type yields
                        // null.
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        return null;                        
                    }
                }
            }

            return null;            
        }
    }
}
