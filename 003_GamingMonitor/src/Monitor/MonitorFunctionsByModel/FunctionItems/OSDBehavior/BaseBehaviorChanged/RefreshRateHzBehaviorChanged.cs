/*
 * Returns the disable-table rule when the incoming value is below 85 and a command of the related
 * type is among those the profile builds; otherwise it returns null. The enable table, whose entry
 * carries CmdValue 1, is exposed but never read by ChangeValue.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    /// <summary>
    /// Internal to its assembly; ChangeValue is not virtual, so a subclass can only change the
    /// threshold's outcome by overriding the table properties.
    /// </summary>
    internal class RefreshRateHzBehaviorChanged : IBehaviorChanged
    {
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {   
            {CommandType.RefreshRateHz,new BaseCmdRule(new BaseCmd() { CmdType = CommandType.RefreshRateHz, Enabled = true, CmdValue = 1 },true)}
        };
        private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary = new Dictionary<CommandType, BaseCmdRule>()
        {   
            {CommandType.RefreshRateHz,new BaseCmdRule(new BaseCmd() { CmdType = CommandType.RefreshRateHz, Enabled = true, CmdValue = 0 },true)},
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
            // Example: 60 yields the disable entry with CmdValue 0, while 85 or 144 yield null.
            // Zero and negative values also pass this check.
            if (CmdValue < 85)
            {
                foreach (var cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // The first command of the related type decides; if the table lacks that
                        // type, null is returned.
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
