/*
 * Maps a new screen assistance CmdValue and a related command to the rule that command should get.
 * ChangeValue treats 1 or 2 as enabling and any other value as disabling. It looks for relatedCmd
 * first among the commands BuildAllCMD yields for the model and version, then among the model's
 * global commands, and returns the enable or disable table entry for the first match. When
 * enabling with a match from BuildAllCMD, CounterClockEnable and GameTimerEnable get a freshly
 * built rule instead, and the game timer case also resets a profile field.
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
    class ScreenAssistanceBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// All three entries are Enabled commands with value 0; only CrosshairColor carries true as
        /// the second argument, while the disable table below gives it false like the other two.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            {CommandType.CounterClockEnable,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.CounterClockEnable,Enabled=true,CmdValue=0},false ) },
            {CommandType.GameTimerEnable,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.GameTimerEnable,Enabled=true,CmdValue=0},false ) },
            {CommandType.CrosshairColor,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.CrosshairColor,Enabled=true,CmdValue=0},true ) },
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
            {CommandType.CounterClockEnable,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.CounterClockEnable,Enabled=true,CmdValue=0},false ) },
            {CommandType.GameTimerEnable,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.GameTimerEnable,Enabled=true,CmdValue=0},false ) },
            {CommandType.CrosshairColor,new BaseCmdRule(new BaseCmd(){CmdType=CommandType.CrosshairColor,Enabled=true,CmdValue=0},false ) },
        };

        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            get
            {
                return _disablebehaviordictionary;
            }
        }
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {

            // For example CmdValue 1 or 2 enables, while 0, 3 or a negative value takes the
            // disable branch.
            if (CmdValue == 1 || CmdValue == 2)//enable
            {
                // The first matching item ends the search: a command found here never reaches the
                // global loop, even when the table has no entry and null comes back.
                foreach (var item in profile.BuildAllCMD(model, version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        if (relatedCmd == CommandType.CounterClockEnable)
                        {
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.CounterClockEnable,
                                Enabled = true,
                                CmdValue = 0
                            }, true);
                        }
                        else if (relatedCmd == CommandType.GameTimerEnable)
                        {
                            // The profile is changed before returning, so even a call used only to
                            // read the rule sets GameTimerEnabled to 0.
                            profile.Gaming.GameTimerEnabled = 0;
                            return new BaseCmdRule(new BaseCmd()
                            {
                                CmdType = CommandType.GameTimerEnable,
                                Enabled = true,
                                CmdValue = 0
                            }, true);
                        }
                        else if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return EnableBehaviorDictionary[relatedCmd];
                        }
                        return null;
                    }
                }
                // Reached only when relatedCmd is absent from BuildAllCMD; the special cases above
                // don't apply here, so CounterClockEnable and GameTimerEnable get their table
                // rules carrying false.
                foreach (var item in profile.Global.GetCmds(model))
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
                // Same search order as the enable branch but with no special cases; every match is
                // answered from the disable table.
                foreach (var item in profile.BuildAllCMD(model, version))
                {
                    if (item.CmdType == relatedCmd)
                    {
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd))
                        {
                            return DisableBehaviorDictionary[relatedCmd];
                        }
                        return null;
                    }
                }
                foreach (var item in profile.Global.GetCmds(model))
                {
                    if (item.CmdType == relatedCmd)
                    {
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
