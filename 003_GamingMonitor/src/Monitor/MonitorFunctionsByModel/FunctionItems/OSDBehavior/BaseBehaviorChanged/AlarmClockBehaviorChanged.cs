/*
 * Supplies the rule a related command takes when the alarm-clock setting changes. ChangeValue
 * needs a positive value, a related command that is among the commands the profile builds for the
 * given model and version, and a crosshair value of 1 or 2; it then reads the enable table through
 * its virtual property.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    internal class AlarmClockBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// Information maps to a rule wrapping an enabled command of value 0, with true as the
        /// rule's second argument; the disable table below differs only in passing false.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = 
            new Dictionary<CommandType, BaseCmdRule>()
            {
                {CommandType.Information,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.Information,
                    Enabled=true,
                    CmdValue=0},true)},
            };
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                {CommandType.Information,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.Information,
                    Enabled=true,
                    CmdValue=0},false)},
            };
        /// <summary>
        /// ChangeValue reads the table through this virtual property, so a subclass override
        /// changes what it returns.
        /// </summary>
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary { get { return _enablebehaviordictionary; } }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary { get { return _disablebehaviordictionary; } }

        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, TabPage.Profile.ProfileInfo profile,
            SupportModels model, int version)
        {
            #region Screen Assistance
            // Zero or negative values skip the search and return null. For example, CmdValue 1,
            // relatedCmd Information and crosshair 2 yield the Information enable rule, while
            // crosshair 0 falls through to null.
            if (CmdValue > 0)
            {
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // This test does not depend on cmd, so a failure lets the loop run on and
                        // the method ends with null.
                        if (profile.Gaming.Crosshair.CmdValue == 1 ||
                            profile.Gaming.Crosshair.CmdValue == 2)
                        {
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
            }
            #endregion
            return null;
        }
    }
}
