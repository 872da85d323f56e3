/*
 * Maps a new CmdValue and a related command to the rule that command should get. ChangeValue
 * treats only 3 as enabling and searches just the commands BuildAllCMD yields for the model and
 * version. For the first item whose type equals relatedCmd it returns the matching enable or
 * disable table entry, or null if the table lacks it. One disable case depends on profile state:
 * HDRStatus gets a new rule when the profile's HDRStatus value is 1. The tables and ChangeValue
 * are virtual, so a subclass can replace either.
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
    public class ScreenSizeOneColonOneBehaviorChenged : IBehaviorChanged
    {
        /// <summary>
        /// Every entry is an Enabled command with value 0 and true as the second argument; the
        /// disable table holds the same commands with false.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDR,Enabled=true,CmdValue=0},true ) },
            {CommandType.GameTimer,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.GameTimer,Enabled=true,CmdValue=0},true ) },
            {CommandType.HDRStatus,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDRStatus,Enabled=true,CmdValue=0},true ) },
        };
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            get
            {
                return _enablebehaviordictionary;
            }
        }
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.HDR,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDR,Enabled=true,CmdValue=0},false ) },
            {CommandType.GameTimer,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.GameTimer,Enabled=true,CmdValue=0},false ) },
            {CommandType.HDRStatus,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.HDRStatus,Enabled=true,CmdValue=0},false ) },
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

            // For example 0, 1 or 2 all take the disable branch.
            if (CmdValue == 3)//enable
            {
                foreach (var item in profile.BuildAllCMD(model, version))
                {
                    if (item.CmdType == relatedCmd)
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
                foreach (var item in profile.BuildAllCMD(model, version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        // With the profile's HDRStatus at 1, the rule returned carries Enabled
                        // false instead of the table's Enabled true; any other HDRStatus value
                        // falls to the table.
                        if (item.CmdType == CommandType.HDRStatus && profile.HDRStatus.CmdValue == 1)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.HDRStatus,
                                Enabled = false,
                                CmdValue = 0,
                            }, false);
                        }
                        else
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        return null;
                    }
                }
            }
            // Unlike ScreenAssistanceBehaviorChanged, the global commands are never searched, so a
            // command missing from BuildAllCMD gets null.
            return null;
        }
    }
}
