/*
 * Decides how a zero latency change affects a related OSD setting. Both dictionaries are empty, so
 * only the hard-coded cases below produce a rule; every other related command yields null.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    internal class ZeroLatency : IBehaviorChanged
    {
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            // Value 1 takes this branch; any other value, including 0 or 2, takes the else branch.
            if (CmdValue == 1)
            {
                foreach (var settings in profile.BuildAllCMD(model, version))
                {
                    if (settings.CmdType == relatedCmd)
                    {
                        // SCREEN_SIZE gets an enabled rule at value 0 only when the profile's
                        // screen size is currently 4.
                        if (relatedCmd == CommandType.SCREEN_SIZE && profile.Image.ScreenSize.CmdValue == 4)
                        { return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.SCREEN_SIZE, Enabled = true, CmdValue = 0 }, true); }
                        // DISPLAY_MODE marks ScreenSize enabled in the profile as a side effect
                        // before its rule is returned.
                        if (relatedCmd == CommandType.DISPLAY_MODE)
                        {
                            profile.Image.ScreenSize.Enabled = true;
                            return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DISPLAY_MODE, Enabled = true, CmdValue = 0 }, true);
                        }
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd)) { return EnableBehaviorDictionary[relatedCmd]; } else { return null; }
                    }
                }
            }
            else
            {
                foreach (var settings in profile.BuildAllCMD(model, version))
                {
                    if (settings.CmdType == relatedCmd)
                    {
                        // When the value is not 1 and refresh is above 75, CLEAR_MOTION enables
                        // Brightness and ResponseTime in the profile and returns an enabled rule
                        // with value 0; at 75 or below it yields null.
                        if (relatedCmd == CommandType.CLEAR_MOTION && profile.RefreshRateHz.CmdValue > 75)
                        {
                            profile.Image.Brightness.Enabled = true;
                            profile.Gaming.ResponseTime.Enabled = true;
                            return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DISPLAY_MODE, Enabled = true, CmdValue = 0 }, true);
                        }

                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd)) { return DisableBehaviorDictionary[relatedCmd]; } else { return null; }

                    }
                }
            }
            // Reached when relatedCmd is not among the profile's built commands.
            return null;
        }

        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
        };

        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
        };
    }
}
