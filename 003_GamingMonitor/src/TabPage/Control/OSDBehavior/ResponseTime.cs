/*
 * Decides how a response time change affects one related OSD setting. A value of 2 selects
 * EnableBehaviorDictionary, which disables volume, screen size, crosshair and HDCR and turns
 * CLEAR_MOTION on at 1. Any other value selects DisableBehaviorDictionary, which re-enables them,
 * unless profile state blocks the related command first. Null means no rule: the command is not
 * built for this model and version, has no entry, or is blocked.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    /// <summary>
    /// Used as an IBehaviorChanged handler; it holds no state beyond its two preset dictionaries.
    /// </summary>
    internal class ResponseTime : IBehaviorChanged
    {
        public BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version)
        {
            // Only the exact value 2 enables; 0, 1 or 3 all take the else branch.
            if (CmdValue == 2)
            {
                // The first built command equal to relatedCmd decides the result, since each path
                // inside returns.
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
                        // From version 17 only SCREEN_SIZE is checked here, against FreeSyncStatus
                        // and PIPPBP; the CLEAR_MOTION check below applies to older versions only.
                        if (version >= 17)
                        {
                            if (settings.CmdType == CommandType.SCREEN_SIZE)
                            {
                                if (profile.FreeSyncStatus.CmdValue == 1 || profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                                { return null; }
                            }
                        }
                        else
                        {
                            if (settings.CmdType == CommandType.SCREEN_SIZE)
                            {
                                if (profile.Gaming.AdaptiveSync.CmdValue == 1 || profile.PIPPBP.PIPPBPOff.CmdValue > 0)
                                { return null; }
                            }
                            if (settings.CmdType == CommandType.CLEAR_MOTION)
                            {
                                // CLEAR_MOTION stays as it is if FPSCounter is 0, PIPPBP is above
                                // 0, HDCR is on, or adaptive sync is on.
                                if (profile.Gaming.FPSCounter.CmdValue == 0
                                    || profile.PIPPBP.PIPPBPOff.CmdValue > 0
                                    || profile.Perfessional.HDCR.CmdValue == 1
                                    || profile.Gaming.AdaptiveSync.CmdValue == 1)
                                { return null; }
                            }
                        }

                        // The VOLUME and CROSSHAIR checks apply to every version.
                        if (settings.CmdType == CommandType.VOLUME)
                        {
                            if (profile.PIPPBP.PIPPBPOff.CmdValue >= 1 || profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                            { return null; }
                        }
                        if (settings.CmdType == CommandType.CROSSHAIR)
                        {
                            if (profile.Perfessional.HDCR.CmdValue == 1 || profile.Perfessional.ImageAntiBlur.CmdValue == 1)
                            { return null; }
                        }
                        // Rules come from shared dictionary instances, returned as they are on
                        // each call.
                        if (DisableBehaviorDictionary.ContainsKey(relatedCmd)) { return DisableBehaviorDictionary[relatedCmd]; } else { return null; }
                    }
                }
            }
            // Reached when relatedCmd is not among the profile's built commands.
            return null;
        }

        /// <summary>
        /// SCREEN_SIZE carries value 3 in both dictionaries; only Enabled and the rule flag differ
        /// between them.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> EnableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.VOLUME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.VOLUME, Enabled = false, CmdValue = 0 }, true) },
            { CommandType.CLEAR_MOTION, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = true, CmdValue = 1 }, true) },
            { CommandType.SCREEN_SIZE, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.SCREEN_SIZE, Enabled = false, CmdValue = 3 }, true) },
            { CommandType.CROSSHAIR, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CROSSHAIR, Enabled = false, CmdValue = 0 }, false) },
            { CommandType.HDCR, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.HDCR, Enabled = false, CmdValue = 0 }, true) },
        };

        /// <summary>
        /// Every entry here has Enabled true, and CLEAR_MOTION returns to value 0.
        /// </summary>
        Dictionary<CommandType, BaseCmdRule> DisableBehaviorDictionary = new Dictionary<CommandType, BaseCmdRule>()
        {
            { CommandType.VOLUME, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.VOLUME, Enabled = true, CmdValue = 0 }, false) },
            { CommandType.CLEAR_MOTION, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CLEAR_MOTION, Enabled = true, CmdValue = 0 }, true) },
            { CommandType.SCREEN_SIZE, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.SCREEN_SIZE, Enabled = true, CmdValue = 3 }, false) },
            { CommandType.CROSSHAIR, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.CROSSHAIR, Enabled = true, CmdValue = 0 }, false) },
            { CommandType.HDCR, new BaseCmdRule(new BaseCmd() { CmdType = CommandType.HDCR, Enabled = true, CmdValue = 0 }, false) },
        };
    }
}
