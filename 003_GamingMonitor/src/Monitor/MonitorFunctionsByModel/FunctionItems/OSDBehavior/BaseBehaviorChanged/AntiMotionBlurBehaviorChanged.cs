/*
 * Picks, for one related OSD command, the rule that should follow a change of this setting. A
 * value of 1 takes the rule from the enable table, and any other value takes it from the disable
 * table. ChangeValue first checks that a command of the related type is among those the profile
 * builds for the given model and version, and returns null if none is. Two profile states override
 * the tables: an aspect-ratio screen size gives FreeSync its own rule when enabling, and HDR being
 * on yields no rule for HDR when disabling. Table entries are returned as the same instances on
 * every call.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    public class AntiMotionBlurBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// Rules for a value of 1, keyed by the related command; each pairs a preset BaseCmd with a
        /// second BaseCmdRule argument.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {   
            {CommandType.DisplayStrength,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.DisplayStrength,Enabled = false,CmdValue = 1},false)},
            {CommandType.GameModeAntiMotion,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.GameModeAntiMotion,Enabled = true,CmdValue = 0},true)},
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.HDR,Enabled = false,CmdValue = 0},false)},
            {CommandType.FreeSync,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.FreeSync,Enabled = true,CmdValue = 0},false)},
            {CommandType.VividGaming,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.VividGaming,Enabled = true,CmdValue = 0},true)},
            {CommandType.AntiMotionBlurLite,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.AntiMotionBlurLite,Enabled = true,CmdValue = 0},true)},
        };
        /// <summary>
        /// Rules for any value other than 1; every entry here has Enabled true and a second
        /// argument of false.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {   
            {CommandType.DisplayStrength,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.DisplayStrength,Enabled = true,CmdValue = 1},false)},
            {CommandType.GameModeAntiMotion,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.GameModeAntiMotion,Enabled = true,CmdValue = 0},false)},
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.HDR,Enabled = true,CmdValue = 0},false)},
            {CommandType.FreeSync,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.FreeSync,Enabled = true,CmdValue = 0},false)},
            {CommandType.VividGaming,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.VividGaming,Enabled = true,CmdValue = 0},false)},
            {CommandType.AntiMotionBlurLite,new BaseCmdRule(new BaseCmd(){CmdType = CommandType.AntiMotionBlurLite,Enabled = true,CmdValue = 0},false)},
        };

        /// <summary>
        /// Virtual so a subclass can swap the table; ChangeValue reads both tables only through
        /// these properties, never through the fields.
        /// </summary>
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            get { return _enablebehaviordictionary; }
        }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            get { return _disablebehaviordictionary; }
        }

        /// <summary>
        /// Example: value 1 with relatedCmd HDR, when the profile builds an HDR command, returns
        /// the enable entry with Enabled false and CmdValue 0; value 0 returns the disable entry
        /// with Enabled true unless HDR status is HDR_On.
        /// </summary>
        public virtual BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile,
          MonitorControlLibrary.MonitorDevice.SupportModels model, int version)
        {
            // Only exactly 1 selects the enable path; 0, 2 and negative values all take the
            // disable path.
            if (CmdValue == 1)
            {
                // The first command of the related type decides the result; if none is built, the
                // loop ends and null is returned.
                foreach (var cmd in profile.BuildAllCMD(model,version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        if (relatedCmd == CommandType.FreeSync)
                        {
                            // Checked before the table lookup so that, in this screen size,
                            // FreeSync gets a newly built rule whose second argument is true
                            // instead of the table entry's false.
                            if (profile.Image.ScreenSize.CmdValue == (int)Profile_ScreenSize.Aspect_ratio)
                            {
                                return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.FreeSync, Enabled = true, CmdValue = 0 }, true);
                            }
                        }

                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        // The related command is built but has no table entry, so no rule applies.
                        return null;
                    }
                }
            }
            else
            {
                foreach (var cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // With HDR already on, HDR gets no rule even though the disable table
                        // holds one for it.
                        if (cmd.CmdType == CommandType.HDR)
                        {
                            if (profile.HDRStatus.CmdValue == (int)Profile_HDR.HDR_On)
                            {
                                return null;
                            }
                        }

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
