/*
 * Chooses how one related command must be set when a trigger setting on the PS321QR changes to a
 * new value. ChangeValue reads a value of 1 as "enable" and takes rules from the enable table, and
 * reads any other value as "disable" and takes rules from the disable table. Checks on the current
 * profile come first and can replace the table rule or suppress it. Nothing is returned unless the
 * related command is among the commands the profile builds for the given model and version. Both
 * tables are built once per instance and are exposed through overrides of the base table
 * properties.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged;
using GamingMonitor.TabPage.Control;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321QR
{
    public class AntiMotionBlurBehaviorChanged : BaseBehaviorChanged.AntiMotionBlurBehaviorChanged
    {
        /// <summary>
        /// In the enable table, Input is disabled with value 1 and ColorOptimizerBrightness is
        /// disabled. FreeSync, LocalDimming, PIP_PBP and ZoomIn are enabled with a rule flag of
        /// true, and ScreenSizeOneColonOne is enabled with a flag of false.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                {
                    CommandType.Input,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.Input,
                        Enabled=false,
                        CmdValue=1
                    },false)
                },
                {
                    CommandType.FreeSync,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.FreeSync,
                        Enabled=true,
                        CmdValue=0
                    },true)
                },
                {
                    CommandType.LocalDimming,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.LocalDimming,
                        Enabled=true,
                        CmdValue=0
                    },true)
                },
                {
                    CommandType.ColorOptimizerBrightness,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.ColorOptimizerBrightness,
                        Enabled=false,
                        CmdValue=0
                    },false)
                },
                {
                    CommandType.ScreenSizeOneColonOne,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.ScreenSizeOneColonOne,
                        Enabled=true,
                        CmdValue=0
                    },false)
                },
                {
                    CommandType.PIP_PBP,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.PIP_PBP,
                        Enabled=true,
                        CmdValue=0
                    },true)
                },
                {
                    CommandType.ZoomIn,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.ZoomIn,
                        Enabled=true,
                        CmdValue=0
                    },true)
                },
            };
        /// <summary>
        /// Returns the shared dictionary, so each rule returned from it is the same object on every
        /// call. Changing a rule changes it for later calls too.
        /// </summary>
        public override Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            get
            {
                return _enablebehaviordictionary;
            }
        }

        /// <summary>
        /// In the disable table every command is enabled with a rule flag of false. Input keeps
        /// value 1 and every other command has value 0.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                {
                    CommandType.Input,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.Input,
                        Enabled=true,
                        CmdValue=1
                    },false)
                },
                {
                    CommandType.FreeSync,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.FreeSync,
                        Enabled=true,
                        CmdValue=0
                    },false)
                },
                {
                    CommandType.LocalDimming,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.LocalDimming,
                        Enabled=true,
                        CmdValue=0
                    },false)
                },
                {
                    CommandType.ColorOptimizerBrightness,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.ColorOptimizerBrightness,
                        Enabled=true,
                        CmdValue=0
                    },false)
                },
                {
                    CommandType.ScreenSizeOneColonOne,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.ScreenSizeOneColonOne,
                        Enabled=true,
                        CmdValue=0
                    },false)
                },
                {
                    CommandType.PIP_PBP,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.PIP_PBP,
                        Enabled=true,
                        CmdValue=0
                    },false)
                },
                {
                    CommandType.ZoomIn,new BaseCmdRule(new BaseCmd()
                    {
                        CmdType=CommandType.ZoomIn,
                        Enabled=true,
                        CmdValue=0
                    },false)
                },
            };
        public override Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            get
            {
                return _disablebehaviordictionary;
            }
        }

        /// <summary>
        /// Any value other than 1, such as 0, 2 or a negative number, takes the disable branch. The
        /// result is null whenever relatedCmd is not built for this model and version, or is not in
        /// the table that applies.
        /// </summary>
        public override BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            if (CmdValue == 1)
            {
                

                // The loop only confirms that relatedCmd is among the built commands. The first
                // match decides and returns, so later duplicates are never looked at. BuildAllCMD
                // runs again on every call.
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // When the profile's screen size is 3, a fresh rule replaces the table
                        // entry. It stays enabled but carries a flag of true, where the table
                        // entry has false.
                        if (relatedCmd == CommandType.ScreenSizeOneColonOne && profile.Image.ScreenSize.CmdValue == 3)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.ScreenSizeOneColonOne,
                                Enabled = true,
                                CmdValue = 0
                            },true);
                        }
                        // In professional mode 4, local dimming is forced off with a flag of true,
                        // even though the enable table would switch it on.
                        if (relatedCmd == CommandType.LocalDimming && profile.Perfessional.Mode.CmdValue == 4)
                        {
                           return new BaseCmdRule(new BaseCmd() {
                               CmdType= CommandType.LocalDimming,
                               Enabled=false,
                               CmdValue=0
                           },true);
                        }
                        // Commands not in the table, such as Volume, get null even though they are
                        // built.
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
            }
            else
            {
                

                // For example, with value 0, relatedCmd LocalDimming, HDRStatus 0 and mode 2, this
                // branch returns the disable table entry: enabled, value 0, flag false.
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // While HDRStatus is 1, brightness gets no rule, so the table's enabled
                        // brightness is not applied.
                        if (cmd.CmdType == CommandType.ColorOptimizerBrightness && profile.HDRStatus.CmdValue == 1)
                        {
                            return null;
                        }
                        // Local dimming is left without a rule when HDR is on or when professional
                        // mode is 4. Both checks return null before the table is consulted.
                        if (cmd.CmdType == CommandType.LocalDimming)
                        {
                            if(profile.HDRStatus.CmdValue==1)
                            {
                                return null;
                            }
                            if(profile.Perfessional.Mode.CmdValue==4)
                            {
                                return null;
                            }
                            
                        }
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
            }


            // Reached only when relatedCmd is not among the built commands.
            return null;
        }
    }
}
