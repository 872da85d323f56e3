/*
 * Turns a new value into a rule for the PBPSplitMode command. A positive value returns a rule with
 * Enabled false; zero or below returns one with Enabled true. PBPSplitMode must be among the
 * commands BuildAllCMD yields for the model and version; any other related command, or a missing
 * one, gets null. Both rules live in per-instance tables, and the same object is returned on each
 * matching call.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    class PS_PIPPBP : IBehaviorChanged
    {
        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.PBPSplitMode] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.PBPSplitMode, Enabled = false, CmdValue = 0}, false),       
        };

        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            [CommandType.PBPSplitMode] = new BaseCmdRule(new BaseCmd() { CmdType = CommandType.PBPSplitMode, Enabled = true, CmdValue = 0}, false),                        
        };

        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {            
            // Example: with PBPSplitMode built, value 2 returns the Enabled-false rule and value 0
            // returns the Enabled-true one.
            if (CmdValue > 0)
            {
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
