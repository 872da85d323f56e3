/*
 * Decides how a screen size change affects a related OSD setting, in two variants. ScreenSize
 * treats values 0 and 1 as the enabling range, which disables volume, CLEAR_MOTION and
 * RESPONSE_TIME. Other values re-enable them unless profile state blocks it. ScreenSize2 acts only
 * on value 4 and may write ResponseTime.Enabled into the profile. Both look up relatedCmd in the
 * profile's built commands first and return null when it is absent or has no entry.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    internal class ScreenSize : IBehaviorChanged
    {
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            // Values 0 and 1 enable: for example, 1 returns the disabled VOLUME rule, while 2 or 4
            // take the else branch.
            if (CmdValue <= 1)
            {
                // No profile condition is checked in this branch; a found command maps straight to
                // its dictionary rule.
                foreach (var settings in profile.BuildAllCMD(model, version))
                {
                    if (settings.CmdType == relatedCmd)
                    {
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
                        // The RESPONSE_TIME and CLEAR_MOTION checks apply below version 17 only;
                        // from 17 on, those commands always get their disable-dictionary rule.
                        if (version < 17)
                        {
                            if (settings.CmdType == CommandType.RESPONSE_TIME)
                            {
                                // RESPONSE_TIME stays as it is if HDCR is on, FPSCounter is 0,
                                // ImageAntiBlur is on, adaptive sync is on, or PIPPBP is above 0.
                                if (profile.Perfessional.HDCR.CmdValue == 1 || profile.Gaming.FPSCounter.CmdValue == 0
                                    || profile.Perfessional.ImageAntiBlur.CmdValue == 1 || profile.Gaming.AdaptiveSync.CmdValue == 1 || profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                                { return null; }
                            }
                            if (settings.CmdType == CommandType.CLEAR_MOTION)
                            {
                                // CLEAR_MOTION has the same blocks except ImageAntiBlur.
                                if (profile.Perfessional.HDCR.CmdValue == 1 || profile.Gaming.FPSCounter.CmdValue == 0
                                    || profile.Gaming.AdaptiveSync.CmdValue == 1 || profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                                { return null; }
                            }
                        }
                        if (settings.CmdType == CommandType.VOLUME)
                        {
                            // VOLUME is blocked on every version while PIPPBP is 1 or more or
                            // ImageAntiBlur is 1.
                            if (profile.PIPPBP.PIPPBPOff.CmdValue >= 1 || profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                            { return null; }
                        }
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd)) { return DisableBehaviorDictionary[relatedCmd]; } else { return null; }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// All three entries are disabled at value 0 with the rule flag true;
        /// DisableBehaviorDictionary mirrors them as enabled with the flag false.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.VOLUME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.VOLUME, Enabled = false, CmdValue = 0 }, true) },
            { CommandType.CLEAR_MOTION, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = false, CmdValue = 0 }, true) },
            { CommandType.RESPONSE_TIME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.RESPONSE_TIME, Enabled = false, CmdValue = 0 }, true) },
        };

        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.VOLUME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.VOLUME, Enabled = true, CmdValue = 0 }, false) },
            { CommandType.CLEAR_MOTION, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = true, CmdValue = 0 }, false) },
            { CommandType.RESPONSE_TIME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.RESPONSE_TIME, Enabled = true, CmdValue = 0 }, false) },
        };
    }

    /// <summary>
    /// Variant that reacts to screen size 4 only; every other value returns null, since its
    /// DisableBehaviorDictionary is empty.
    /// </summary>
    internal class ScreenSize2 : IBehaviorChanged
    {
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            if (CmdValue == 4)
            {
                foreach (var settings in profile.BuildAllCMD(model, version))
                {
                    if (settings.CmdType == relatedCmd)
                    {
                        // CLEAR_MOTION gets a rule only when refresh is above 75 Hz, and it first
                        // sets ResponseTime.Enabled in the profile. For example, refresh 144
                        // returns the enabled CLEAR_MOTION rule, while 60 falls to the dictionary,
                        // which has no CLEAR_MOTION entry, and yields null.
                        if (relatedCmd == CommandType.CLEAR_MOTION && profile.RefreshRateHz.CmdValue > 75)
                        {
                            profile.Gaming.ResponseTime.Enabled = true;
                            return new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = true, CmdValue = 0 }, true);
                        }
                        // VOLUME and ADAPTIVE_SYNC come back enabled at value 0, and anything else
                        // gets null.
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
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd)) { return DisableBehaviorDictionary[relatedCmd]; } else { return null; }
                    }
                }
            }
            // Reached when relatedCmd is not among the profile's built commands.
            return null;
        }

        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.VOLUME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.VOLUME, Enabled = true, CmdValue = 0 }, true) },
            { CommandType.ADAPTIVE_SYNC, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.ADAPTIVE_SYNC, Enabled = true, CmdValue = 0 }, true) },
        };

        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
        };
    }
}
