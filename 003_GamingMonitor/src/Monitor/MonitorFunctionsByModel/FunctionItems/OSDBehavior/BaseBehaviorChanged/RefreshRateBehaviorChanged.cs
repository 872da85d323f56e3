/*
 * Supplies a rule for one related command only when the refresh-rate value is OC and the profile's
 * crosshair is KRTM_On or DRS_Single_On. The rule comes from the enable table, and only when a
 * command of the related type is among those the profile builds. In every other case ChangeValue
 * returns null. The disable table is exposed but never read by ChangeValue.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    /// <summary>
    /// Has no access modifier, so it is internal to its assembly; ChangeValue here is not virtual,
    /// unlike the table properties.
    /// </summary>
    class RefreshRateBehaviorChanged : IBehaviorChanged
    {
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {   
            {CommandType.OptimalWithOverchargeFunction,new BaseCmdRule(new BaseCmd() { CmdType = CommandType.OptimalWithOverchargeFunction, Enabled = true, CmdValue = 0 },true)},
        };
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {   
            {CommandType.OptimalWithOverchargeFunction,new BaseCmdRule(new BaseCmd() { CmdType = CommandType.OptimalWithOverchargeFunction, Enabled = true, CmdValue = 0 },false)},
        };
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary
        {
            get { return _enablebehaviordictionary; }
        }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary
        {
            get { return _disablebehaviordictionary; }
        }
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile,
            MonitorControlLibrary.MonitorDevice.SupportModels model, int version)
        {
            if (CmdValue == (int)Profile_RefreshRate.OC)
            {
                foreach (var cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // A matching command with any other crosshair value does not return; the
                        // loop goes on, and null results if nothing else returns.
                        if (profile.Gaming.Crosshair.CmdValue == (int)Profile_Crosshair.KRTM_On || profile.Gaming.Crosshair.CmdValue == (int)Profile_Crosshair.DRS_Single_On)
                        {
                            if (EnableBehaviorDictionary.ContainsKey(relatedCmd))
                            {
                                return EnableBehaviorDictionary[relatedCmd];
                            }
                            // The related command is built but absent from the enable table, so no
                            // rule applies.
                            return null;
                        }
                    }
                }
            }
            return null;
        }
    }
}
