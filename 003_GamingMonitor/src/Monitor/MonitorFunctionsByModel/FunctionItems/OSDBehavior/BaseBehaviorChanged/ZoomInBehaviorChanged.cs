/*
 * Maps a new CmdValue and a related command to the rule that command should get. ChangeValue
 * treats only 1 as enabling and finds the first item from BuildAllCMD whose type equals
 * relatedCmd; if there is none, it returns null without looking at global commands. A match
 * normally returns the enable or disable table entry, but profile state overrides some commands.
 * When enabling, CounterClock depends on the image ScreenSize value. On disable, Anti_Blur_Mode
 * depends on the anti-blur and PIPPBPOff values, HDR on HDRStatus, and CounterClock on PIPPBPOff.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    public class ZoomInBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// Anti_Blur_Mode is the only entry with Enabled false; CounterClock carries false as the
        /// second argument here, unlike HDRStatus, HDR and GameTimer.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.HDRStatus,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDRStatus,Enabled=true,CmdValue=0},true ) },
            {CommandType.Anti_Blur_Mode,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.Anti_Blur_Mode,Enabled=false,CmdValue=0},false ) }, //we need to close Anti_Blur_Mode when onoff on
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDR,Enabled=true,CmdValue=0},true ) },
            {CommandType.GameTimer,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.GameTimer,Enabled=true,CmdValue=0},true ) },
            {CommandType.CounterClock,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.CounterClock,Enabled=true,CmdValue=0},false ) },
        };
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            get
            {
                return _enablebehaviordictionary;
            }
        }
        /// <summary>
        /// Every entry is Enabled true with value 0 and false as the second argument, so disabling
        /// gives Anti_Blur_Mode back Enabled true.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.HDRStatus,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDRStatus,Enabled=true,CmdValue=0},false ) },
            {CommandType.Anti_Blur_Mode,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.Anti_Blur_Mode,Enabled=true,CmdValue=0},false ) },
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDR,Enabled=true,CmdValue=0},false ) },
            {CommandType.GameTimer,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.GameTimer,Enabled=true,CmdValue=0},false ) },
            {CommandType.CounterClock,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.CounterClock,Enabled=true,CmdValue=0},false ) },
        };

        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            get
            {
                return _disablebehaviordictionary;
            }
        }
        public virtual BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {

            // Any value other than 1, such as 0 or 2, takes the disable branch.
            if (CmdValue == 1)//enable
            {
                foreach (var item in profile.BuildAllCMD(model, version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        // With the profile's ScreenSize value at 3, CounterClock gets a new rule
                        // with true as the second argument instead of the table's false; any other
                        // ScreenSize value uses the table.
                        if (relatedCmd == CommandType.CounterClock && profile.Image.ScreenSize.CmdValue == 3)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.CounterClock,
                                Enabled = true,
                                CmdValue = 0,
                            }, true);
                        }
                        else if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        return null;
                    }
                }
            }
            else
            {
                foreach (var item in profile.BuildAllCMD(model, version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        // Anti_Blur_Mode gets no rule at all when the profile's ImageAntiBlur
                        // value is 1 or its PIPPBPOff value is above 0; only otherwise does it
                        // reach the table.
                        if (relatedCmd == CommandType.Anti_Blur_Mode && profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                        {
                            return null;
                        }
                        else if (relatedCmd == CommandType.Anti_Blur_Mode && profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                        {
                            return null;
                        }
                        else if (relatedCmd == CommandType.HDR)
                        {
                            // For HDR with the profile's HDRStatus at 1, the rule has Enabled
                            // false; with any other HDRStatus value, control falls through to the
                            // checks below and ends at the table entry.
                            if (item.CmdType == CommandType.HDR && profile.HDRStatus.CmdValue == 1)
                            {
                                return new BaseCmdRule(new BaseCmd()
                                {
                                    CmdType = CommandType.HDR,
                                    Enabled = false,
                                    CmdValue = 0,
                                }, false);
                            }
                            else
                            if (profile.HDRStatus.CmdValue == 1)//if HDR On, we don't need to set it again
                            {
                                return null;
                            }
                        }
                        // The threshold here is above 1, not above 0 as for Anti_Blur_Mode. With
                        // PIPPBPOff at 1, Anti_Blur_Mode gets null but CounterClock still takes
                        // its table rule; at 2, CounterClock gets Enabled false with true as the
                        // second argument.
                        if (relatedCmd == CommandType.CounterClock && profile.PIPPBP.PIPPBPOff.CmdValue > 1)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.CounterClock,
                                Enabled = false,
                                CmdValue = 0,
                            }, true);
                        }
                        else if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        return null;
                    }
                }
            }
            // Null when relatedCmd is not among the BuildAllCMD commands.
            return null;
        }
    }
}
