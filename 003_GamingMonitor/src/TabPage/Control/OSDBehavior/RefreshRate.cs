/*
 * Decides how a refresh rate change affects one other OSD setting. ChangeValue receives the new
 * refresh value and a related command and looks for that command among the profile's built
 * commands. It returns a preset BaseCmdRule from an enable or disable dictionary chosen by the
 * value, or null when the command is absent, has no entry, or profile state blocks the change.
 * RefreshRate splits at 75 inclusive and RefreshRate2 above 75; RefreshRate2 may also write to the
 * profile directly.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    internal class RefreshRate : IBehaviorChanged
    {
        /// <summary>
        /// The enable branch is taken for 75 and above: 75 or 144 selects EnableBehaviorDictionary,
        /// and 60 selects DisableBehaviorDictionary.
        /// </summary>
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            if (CmdValue >= 75)
            {
                // Only the first built command matching relatedCmd is examined, since every path
                // inside the match returns.
                foreach (var settings in profile.BuildAllCMD(model, version))
                {
                    if (settings.CmdType == relatedCmd)
                    {
                        // Version 17 and later consult FreeSyncStatus and PIPPBP, while older
                        // versions consult Gaming.AdaptiveSync instead.
                        if (version >= 17)
                        {
                            if (settings.CmdType == CommandType.CLEAR_MOTION)
                            {
                                // Any one of these leaves CLEAR_MOTION untouched: FreeSync on,
                                // HDCR on, ScreenSize at 1 or below, or PIPPBP.PIPPBPOff above 0.
                                if (profile.FreeSyncStatus.CmdValue == 1
                                    || profile.Perfessional.HDCR.CmdValue == 1
                                    || profile.Image.ScreenSize.CmdValue <= 1 || profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                                { return null; }
                            }
                            if (settings.CmdType == CommandType.RESPONSE_TIME)
                            {
                                // RESPONSE_TIME is held by the same conditions plus ImageAntiBlur
                                // at 1.
                                if (profile.FreeSyncStatus.CmdValue == 1
                                    || profile.Perfessional.HDCR.CmdValue == 1
                                    || profile.Image.ScreenSize.CmdValue <= 1|| profile.Perfessional.ImageAntiBlur.CmdValue == 1 || profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                                { return null; }
                            }
                        }
                        else
                        {
                            if (settings.CmdType == CommandType.CLEAR_MOTION)
                            {
                                // Same blocking rules as above, with Gaming.AdaptiveSync in place
                                // of FreeSyncStatus and no PIPPBP check.
                                if (profile.Gaming.AdaptiveSync.CmdValue == 1
                                    || profile.Perfessional.HDCR.CmdValue == 1
                                    || profile.Image.ScreenSize.CmdValue <= 1)
                                { return null; }
                            }
                            if (settings.CmdType == CommandType.RESPONSE_TIME)
                            {
                                if (profile.Gaming.AdaptiveSync.CmdValue == 1
                                    || profile.Perfessional.HDCR.CmdValue == 1
                                    || profile.Image.ScreenSize.CmdValue <= 1 || profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                                { return null; }
                            }
                        }
                                
                        if (settings.CmdType == CommandType.DISPLAY_MODE) { return null; }

                        // The returned rule is the shared dictionary instance, so callers receive
                        // the same object on every call.
                        if (EnableBehaviorDictionary.ContainsKey(relatedCmd)) { return EnableBehaviorDictionary[relatedCmd]; } else { return null; }
                    }
                }
            }
            else
            {
                // Below 75 no profile condition is checked; apart from DISPLAY_MODE, a found
                // command maps straight to its disable rule.
                foreach (var settings in profile.BuildAllCMD(model, version))
                {
                    if (settings.CmdType == relatedCmd)
                    {
                        if (settings.CmdType == CommandType.DISPLAY_MODE) { return null; }

                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd)) { return DisableBehaviorDictionary[relatedCmd]; } else { return null; }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Under the enable branch CLEAR_MOTION and RESPONSE_TIME get Enabled true with value 0.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.DISPLAY_MODE, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DISPLAY_MODE, Enabled = true, CmdValue = 0 }, false) },
            { CommandType.CLEAR_MOTION, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = true, CmdValue = 0 }, false) },
            { CommandType.RESPONSE_TIME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.RESPONSE_TIME, Enabled = true, CmdValue = 0 }, false) },
        };

        /// <summary>
        /// Under the disable branch CLEAR_MOTION and RESPONSE_TIME are set disabled at value 0 with
        /// the rule flag true.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
           { CommandType.DISPLAY_MODE, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.DISPLAY_MODE, Enabled = true, CmdValue = 0 }, false) },
            { CommandType.CLEAR_MOTION, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = false, CmdValue = 0 }, true) },
            { CommandType.RESPONSE_TIME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.RESPONSE_TIME, Enabled = false, CmdValue = 0 }, true) },
        };
    }

    /// <summary>
    /// Variant whose threshold is strictly above 75, so a value of exactly 75 takes the disable
    /// branch here but the enable branch in RefreshRate.
    /// </summary>
    internal class RefreshRate2 : IBehaviorChanged
    {
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            if (CmdValue > 75)
            {
                foreach (var settings in profile.BuildAllCMD(model, version))
                {
                    if (settings.CmdType == relatedCmd)
                    {
                        // Only CLEAR_MOTION has an enable rule, so other related commands get
                        // null.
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
                        // At 75 or below, CLEAR_MOTION changes the profile before returning:
                        // ResponseTime is enabled and ImageAntiBlur is reset to 0, then
                        // CLEAR_MOTION is returned disabled at value 0.
                        if (relatedCmd == CommandType.CLEAR_MOTION)
                        {
                            profile.Gaming.ResponseTime.Enabled = true;
                            profile.Perfessional.ImageAntiBlur.CmdValue = 0;
                            return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = false, CmdValue = 0 }, true);
                        }

                        // DisableBehaviorDictionary is empty, so every other command yields null
                        // here.
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd)) { return DisableBehaviorDictionary[relatedCmd]; } else { return null; }
                    }
                }
            }
            return null;
        }

        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.CLEAR_MOTION, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = true, CmdValue = 0 }, false) },
        };

        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
        };
    }
}
