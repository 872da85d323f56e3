/*
 * Decides, for the PS321QR, how Image_AdaptiveSync and Image_Sharpness react when local dimming is
 * switched, depending on the profile's HDR and anti-blur state. ChangeValue takes the new local
 * dimming value and one related command, looks for that command among profile.BuildAllCMD(model,
 * version), and answers with a rule from the two tables, a freshly built rule, or null. A value of
 * 1 takes the switching-on path; every other value takes the switching-off path.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321QR
{
    public class LocalDimmingBehaviorChanged : GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged.LocalDimmingBehaviorChanged
    {
        /// <summary>
        /// 當發生behavior 時影響到的Cmd列表，key=BaseCmd.KeyName，value = 1 表示disable, 0 = enable 如果打開
        /// </summary>
      Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
                 {CommandType.Image_AdaptiveSync, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_AdaptiveSync, Enabled = false,CmdValue=0 }) },

                {CommandType.Image_Sharpness, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Sharpness, Enabled = true,CmdValue=0 }, true) },
        };
        /// <summary>
        /// 當取消behavior 時影響到的Cmd列表 key=BaseCmd.KeyName，value = 0 表示enable, 1 = disable 如果打開
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
                {CommandType.Image_AdaptiveSync, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_AdaptiveSync, Enabled = true,CmdValue=0 }) },
                {CommandType.Image_Sharpness, new BaseCmdRule(new BaseCmd(){ CmdType = CommandType.Image_Sharpness, Enabled = true,CmdValue=0 }) },
        };

        /// <summary>
        /// Local dimming on: Image_AdaptiveSync is marked Enabled=false, while Image_Sharpness
        /// keeps Enabled=true and passes true as the second constructor argument.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            get { return _enablebehaviordictionary; }
        }

        /// <summary>
        /// Local dimming off: both commands get Enabled=true, built with the one-argument
        /// constructor.
        /// </summary>
        public override Dictionary<MonitorControlLibrary.CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            get { return _disablebehaviordictionary; }
        }

        /// <summary>
        /// Scans the built command list for the first entry whose CmdType equals relatedCmd. If no
        /// entry matches, or the match is neither of the two handled commands, the result is null.
        /// </summary>
        public override BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model,int version)
        {
            if (CmdValue == 1)
            {
                foreach (var item in profile.BuildAllCMD(model,version))
                {
                    if (item.CmdType == relatedCmd)
                    {

                        // Sharpness: with HDRStatus 0, a new rule with Enabled=true and second
                        // argument true is built on each call; with any other HDRStatus, for
                        // example 1, the result is null.
                        if (relatedCmd == MonitorControlLibrary.CommandType.Image_Sharpness)
                        {
                            if (profile.HDRStatus.CmdValue == 0)
                            {
                                return new BaseCmdRule(new BaseCmd() { CmdType = MonitorControlLibrary.CommandType.Image_Sharpness, Enabled = true, CmdValue = 0 }, true);
                            }
                            else
                            {
                                return null;
                            }

                        }
                        else if (relatedCmd == MonitorControlLibrary.CommandType.Image_AdaptiveSync)
                        {
                            // AdaptiveSync gets the shared enable-table rule, whose Enabled is
                            // false.
                            if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                            {
                                return EnableBehaviorDictionary[relatedCmd];
                            }
                            else
                                return null;
                        }
                    }
                }
            }
            else
            {
                // Anti-blur at 1 together with HDRStatus 0 returns null before the list is built,
                // for any relatedCmd.
                if (profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                {
                    if (profile.HDRStatus.CmdValue == 0)
                    {
                        return null;
                    }
                }
                foreach (var item in profile.BuildAllCMD(model,version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        // Only HDRStatus 0 reaches the disable table. HDRStatus 1 gives null, and
                        // any other value keeps scanning and ends in null.
                        if (profile.HDRStatus.CmdValue == 0)
                        {
                            if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                            {
                                return DisableBehaviorDictionary[relatedCmd];
                            }
                            else
                                return null;
                        }
                        else if (profile.HDRStatus.CmdValue == 1)
                        {
                            return null;
                        }
                    }
                }
            }

            return null;
        }
    }
}
