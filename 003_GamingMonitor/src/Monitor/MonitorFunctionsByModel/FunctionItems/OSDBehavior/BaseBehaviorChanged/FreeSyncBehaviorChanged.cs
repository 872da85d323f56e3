/*
 * Produces the rule a related command should take when the FreeSync setting changes, choosing
 * between two per-command tables by whether the new value is exactly 1. ChangeValue first marks
 * the profile's adaptive-sync setting enabled. It then requires the related command to be one the
 * profile builds for the given model and version, and answers with the table entry, a special
 * screen-size rule, or null. The four keys of both tables match the commands the PS321QR model
 * ties to FreeSync.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged
{
    public class FreeSyncBehaviorChanged : IBehaviorChanged
    {
        /// <summary>
        /// Rules used when the value is 1: AntiMotionBlur, PIPPBP and ZoomIn carry true as the
        /// rule's second argument, and ScreenSize_1x1 carries false.
        /// </summary>
        private Dictionary<CommandType, BaseCmdRule> _enablebehaviordictionary = 
            new Dictionary<CommandType, BaseCmdRule>()
            {
                {CommandType.AntiMotionBlur,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.AntiMotionBlur,
                    Enabled=true,
                    CmdValue=0},true)},
                {CommandType.ScreenSize_1x1,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.ScreenSize_1x1,
                    Enabled=true,
                    CmdValue=0},false)},
                {CommandType.PIPPBP,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.PIPPBP,
                    Enabled=true,
                    CmdValue=0},true)},
                {CommandType.ZoomIn,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.ZoomIn,
                    Enabled=true,
                    CmdValue=0},true)},

            };
            /// <summary>
            /// Rules used for any other value; every entry carries false.
            /// </summary>
            private Dictionary<CommandType, BaseCmdRule> _disablebehaviordictionary =
            new Dictionary<CommandType, BaseCmdRule>()
            {
                {CommandType.AntiMotionBlur,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.AntiMotionBlur,
                    Enabled=true,
                    CmdValue=0},false)},
                {CommandType.ScreenSize_1x1,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.ScreenSize_1x1,
                    Enabled=true,
                    CmdValue=0},false)},
                {CommandType.PIPPBP,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.PIPPBP,
                    Enabled=true,
                    CmdValue=0},false)},
                {CommandType.ZoomIn,new BaseCmdRule(new BaseCmd() {
                    CmdType = CommandType.ZoomIn,
                    Enabled=true,
                    CmdValue=0},false)},

            };
        public virtual Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary { get { return _enablebehaviordictionary; } }
        public virtual Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary { get { return _disablebehaviordictionary; } }

        public virtual BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, TabPage.Profile.ProfileInfo profile, 
            SupportModels model, int version)
        {
            // This runs before any check, so every call, including one that returns null, leaves
            // AdaptiveSync.Enabled set to true on the passed profile.
            profile.Gaming.AdaptiveSync.Enabled = true;
            #region Screen Assistance
            // Only exactly 1 takes the enable path; 0, 2 or a negative value all go to the disable
            // path.
            if (CmdValue == 1)
            {
                // BuildAllCMD is evaluated once per call. The loop only confirms that relatedCmd
                // is among the built commands, and the first match decides the result.
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
                        // This overrides the table's false for ScreenSize_1x1 when the image
                        // screen size value is 3. For example, value 3 returns a new rule with
                        // true, while value 2 returns the table entry with false.
                        if (relatedCmd == CommandType.ScreenSize_1x1 &&
                            profile.Image.ScreenSize.CmdValue == 3)
                        {
                            return new BaseCmdRule(new BaseCmd() { 
                                CmdType = CommandType.ScreenSize_1x1, 
                                Enabled = true, 
                                CmdValue = 0 }, true);
                        }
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
                foreach (BaseCmd cmd in profile.BuildAllCMD(model, version))
                {
                    if (cmd.CmdType == relatedCmd)
                    {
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
            #endregion
            // Reached when relatedCmd is not among the commands the profile builds.
            return null;
        }
    }
}
