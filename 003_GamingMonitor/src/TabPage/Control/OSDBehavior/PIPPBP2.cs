/*
 * Maps a new value to a rule for one related command, with three branches: exactly 1, above 1, and
 * 0 or below. ImageAntiBlur and OverDrive get rules built fresh on each call; other commands take
 * entries from two per-instance tables. In both positive branches the OverDrive path also sets
 * Enabled on the profile's ResponseTime and Brightness entries before returning, so the call
 * changes the profile it is given.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    class PIPPBP2 : IBehaviorChanged
    {
        /// <summary>
        /// Used by both positive branches. Each entry has Enabled true and a true flag.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.PIPPBP2Timer] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.PIPPBP2Timer, Enabled = true, CmdValue = 0}, true),
            [CommandType.DSCToggle] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DSCToggle, Enabled = true, CmdValue = 0}, true),
        };

        /// <summary>
        /// Used only for values 0 and below, where ImageAntiBlur is the only command that gets a
        /// rule.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.ImageAntiBlur] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ImageAntiBlur, Enabled = true, CmdValue = 0}, false),
        };

        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {            
            if (CmdValue == 1)
            {
                foreach(var c in profile.BuildAllCMD(model, version))
                {
                    if(c.CmdType == relatedCmd)
                    {
                        // ImageAntiBlur gets an Enabled-true rule only at ScreenSize 4. At any
                        // other size it has no entry in the table used here, so the call returns
                        // null.
                        if (relatedCmd == CommandType.ImageAntiBlur)
                        {
                            if (profile.Image.ScreenSize.CmdValue == 4)
                            {
                                return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ImageAntiBlur, Enabled = true, CmdValue = 0 }, true);
                            }
                        }


                        if (relatedCmd == CommandType.OverDrive)
                        {
                            // The test is strictly above 75: at a refresh rate of exactly 75 this
                            // block is skipped, and OverDrive, having no table entry, returns
                            // null.
                            if (profile.RefreshRateHz.CmdValue > 75)
                            {
                                // These writes happen only when this branch is taken, before the
                                // rule is returned.
                                profile.Gaming.ResponseTime.Enabled = true;
                                profile.Image.Brightness.Enabled = true;
                                return new BaseCmdRule(new BaseCmd() { CmdType = relatedCmd, Enabled = true, CmdValue = 0 }, true);
                            }
                        }

                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        return null;                        
                    }
                }
            }
            else if (CmdValue > 1)
            {
                foreach(var c in profile.BuildAllCMD(model, version))
                {
                    if(c.CmdType == relatedCmd)
                    {
                        // Above 1, ImageAntiBlur always gets an Enabled-false rule, whatever the
                        // ScreenSize.
                        if (relatedCmd == CommandType.ImageAntiBlur)
                        {
                            return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ImageAntiBlur, Enabled = false, CmdValue = 0 }, true);
                        }

                        if (relatedCmd == CommandType.OverDrive)
                        {
                            if (profile.RefreshRateHz.CmdValue > 75)
                            {
                                profile.Gaming.ResponseTime.Enabled = true;
                                profile.Image.Brightness.Enabled = true;
                                return new BaseCmdRule(new BaseCmd() { CmdType = relatedCmd, Enabled = true, CmdValue = 0 }, true);
                            }
                        }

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
                foreach (var c in profile.BuildAllCMD(model, version))
                {
                    if (c.CmdType == relatedCmd)
                    {
                        // Here OverDrive and the two commands in the positive-branch table get
                        // null; only ImageAntiBlur has a rule.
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
