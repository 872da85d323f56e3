/*
 * Maps a new setting value to a preset rule for one related OSD command. ChangeValue picks one of
 * two branches: a positive value, or zero and below. It checks that the related command is among
 * those the profile builds for the given model and version. It then returns the matching entry
 * from one of two fixed tables, or null. Both tables are built once per instance, so the same rule
 * object is returned on every matching call.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    class HDRContent : IBehaviorChanged
    {
        /// <summary>
        /// Rules for a positive value. Every entry has Enabled false, a false flag and value 0,
        /// except ColorTemperature, which has value 1. A command type not listed here yields null.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.Brightness]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Brightness, Enabled = false, CmdValue =0}, false),
            [CommandType.UltraBright]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.UltraBright, Enabled = false, CmdValue =0}, false),
            [CommandType.Contrast] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Contrast, Enabled = false, CmdValue = 0}, false),
            [CommandType.Sharpness]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Sharpness, Enabled = false, CmdValue =0}, false),
            [CommandType.LowBlueLight]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.LowBlueLight, Enabled = false, CmdValue =0}, false),
            [CommandType.GTGSetting] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.GTGSetting, Enabled = false, CmdValue =0}, false),
            [CommandType.ColorTemperature] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ColorTemperature, Enabled = false, CmdValue =1}, false),
            [CommandType.Red] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Red, Enabled = false, CmdValue =0}, false),
            [CommandType.Green] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Green, Enabled = false, CmdValue =0}, false),
            [CommandType.Blue] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Blue, Enabled = false, CmdValue =0}, false),
            [CommandType.Gamma] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Gamma, Enabled = false, CmdValue =0}, false),
            [CommandType.Saturation] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Saturation, Enabled = false, CmdValue =0}, false),
            [CommandType.FreeSync] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.FreeSync, Enabled = false, CmdValue =0}, false),
        };   

        /// <summary>
        /// Rules for a value of zero or below. The keys and values match the table above, but every
        /// entry has Enabled true.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.Brightness]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Brightness, Enabled = true, CmdValue =0}, false),
            [CommandType.UltraBright]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.UltraBright, Enabled = true, CmdValue =0}, false),
            [CommandType.Contrast] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Contrast, Enabled = true, CmdValue = 0}, false),
            [CommandType.Sharpness]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Sharpness, Enabled = true, CmdValue =0}, false),
            [CommandType.LowBlueLight]= new BaseCmdRule(new BaseCmd() { CmdType = CommandType.LowBlueLight, Enabled = true, CmdValue =0}, false),
            [CommandType.GTGSetting] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.GTGSetting, Enabled = true, CmdValue =0}, false),
            [CommandType.ColorTemperature] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ColorTemperature, Enabled = true, CmdValue =1}, false),
            [CommandType.Red] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Red, Enabled = true, CmdValue =0}, false),
            [CommandType.Green] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Green, Enabled = true, CmdValue =0}, false),
            [CommandType.Blue] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Blue, Enabled = true, CmdValue =0}, false),
            [CommandType.Gamma] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Gamma, Enabled = true, CmdValue =0}, false),
            [CommandType.Saturation] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.Saturation, Enabled = true, CmdValue =0}, false),
            [CommandType.FreeSync] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.FreeSync, Enabled = true, CmdValue =0}, false),
        };

        /// <summary>
        /// Returns null in three cases: the related command is not among the built commands, it has
        /// no entry in the chosen table, or it is UltraBright while LocalDimming is 1 in the
        /// non-positive branch. Example: with Contrast built, CmdValue 2 returns the Contrast rule
        /// with Enabled false, and CmdValue 0 returns the one with Enabled true.
        /// </summary>
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {            
            // Any value above zero takes this branch; zero and negative values fall to the else
            // branch.
            if (CmdValue > 0)
            {
                // BuildAllCMD is used only to test that the related type exists for this model and
                // version. The loop returns at the first match, so later commands are never
                // examined.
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
                        // While LocalDimming is 1, UltraBright gets no Enabled-true rule on a drop
                        // to zero or below, and the caller receives null instead.
                        if((relatedCmd == CommandType.UltraBright) && profile.Image.LocalDimming.CmdValue == 1)
                        {
                            return null;
                        }

                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        return null;                        
                    }
                }
            }

            // Reached when no built command has the related type.
            return null;
        }
        
    }
}
