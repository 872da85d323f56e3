/*
 * Per-model lookup tables map a CommandType to a list of BehaviorInfo entries. Each entry pairs
 * that command with another command and a boolean flag. Each table class implements IBehavior
 * through GetBehavior, which switches on the command and returns the matching list field, or null
 * when the class keeps no table for it. The empty model classes near the end take all their tables
 * by inheriting. The lists are built in field initializers once per instance and returned by
 * reference, so a caller that changes a returned list changes it for later calls on that same
 * instance.
 */
using System.Collections.Generic;
using MonitorControlLibrary;
using GamingMonitor.Interface;

namespace GamingMonitor.TabPage.Control.OSDBehavior.Model
{
    /// <summary>
    /// Table set with nine lookups; several commands that appear only as second arguments here,
    /// such as ResponseTime or AdaptiveSync, have no case of their own and fall through to null.
    /// </summary>
    class QHD2 : IBehavior
    {
        /// <summary>
        /// One entry, so a RefreshRate query yields a list of count 1 pairing it with
        /// AntiMotionBlur.
        /// </summary>
        List<BehaviorInfo> RefreshRatebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.RefreshRate,  CommandType.AntiMotionBlur, false)
        };

        /// <summary>
        /// Seven entries, the largest list in this class; all flags are false.
        /// </summary>
        List<BehaviorInfo> AntiMotionBlurbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo(CommandType.AntiMotionBlur,  CommandType.ResponseTime, false),
            new BehaviorInfo(CommandType.AntiMotionBlur,  CommandType.ScreenSize, false),
            new BehaviorInfo(CommandType.AntiMotionBlur,  CommandType.HDCR, false),
            new BehaviorInfo(CommandType.AntiMotionBlur,  CommandType.Dynamic_contrast, false),
            new BehaviorInfo(CommandType.AntiMotionBlur,  CommandType.PIPPBP, false),
            new BehaviorInfo(CommandType.AntiMotionBlur,  CommandType.AdaptiveSync, false),
            new BehaviorInfo(CommandType.AntiMotionBlur,  CommandType.ZeroLatency, false),
        };

        List<BehaviorInfo> ZeroLatencybehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo(CommandType.ZeroLatency,  CommandType.ScreenSize, false),
            new BehaviorInfo(CommandType.ZeroLatency,  CommandType.PIPPBP, false),
            new BehaviorInfo(CommandType.ZeroLatency,  CommandType.AntiMotionBlur, false),
        };

        /// <summary>
        /// Shared by two cases in GetBehavior: both FreeSync and AMDSeries queries return this same
        /// list instance.
        /// </summary>
        List<BehaviorInfo> FreeSyncbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo(CommandType.FreeSync,  CommandType.PIPPBP, false),
            new BehaviorInfo(CommandType.FreeSync,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo(CommandType.FreeSync,  CommandType.ScreenSize, false),
            new BehaviorInfo(CommandType.FreeSync,  CommandType.ZeroLatency, false),
            new BehaviorInfo(CommandType.FreeSync,  CommandType.RefreshRate, false)
        };

        List<BehaviorInfo> HDCRbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo(CommandType.HDCR,  CommandType.Dynamic_contrast, false),
            new BehaviorInfo(CommandType.HDCR,  CommandType.AntiMotionBlur, false),
        };

        //ScreenSize
        List<BehaviorInfo> ScreenSizebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.ScreenSize,  CommandType.AMDSeries, false),
            new BehaviorInfo( CommandType.ScreenSize,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo( CommandType.ScreenSize,  CommandType.ZeroLatency, false),
        };
        /// <summary>
        /// Four entries; ScreenSize and PIPPBP each list the other, and AMDSeries appears here only
        /// as a second argument.
        /// </summary>
        List<BehaviorInfo> PIPPBPbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ScreenSize, false),
            new BehaviorInfo( CommandType.PIPPBP, CommandType.AMDSeries, false),
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ZeroLatency, false),
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.AntiMotionBlur, false)
        };
        /// <summary>
        /// Field name is spelled InputSOurcebehavior; it is reached only through the InputSource
        /// case.
        /// </summary>
        List<BehaviorInfo> InputSOurcebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.InputSource,  CommandType.AMDSeries, false),
        };
        /// <summary>
        /// Returns the stored list itself rather than a copy. Example:
        /// GetBehavior(CommandType.AMDSeries) hits the first case and returns FreeSyncbehavior,
        /// five entries whose first command is FreeSync, not AMDSeries.
        /// </summary>
        public List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            // The enum is cast to int and each case label is cast the same way, so matching is by
            // the underlying numeric value.
            switch ((int)cmd)
            {
                case (int)CommandType.AMDSeries:
                    {
                        return FreeSyncbehavior;
                    }
                case (int)CommandType.FreeSync:
                    {
                        return FreeSyncbehavior;
                    }
                case (int)CommandType.RefreshRate:
                    {
                        return RefreshRatebehavior;
                    }
                case (int)CommandType.PIPPBP:
                    {
                        return PIPPBPbehavior;
                    }
                case (int)CommandType.ScreenSize:
                    {
                        return ScreenSizebehavior;
                    }
                case (int)CommandType.AntiMotionBlur:
                    {
                        return AntiMotionBlurbehavior;
                    }
                case (int)CommandType.HDCR:
                    {
                        return HDCRbehavior;
                    }

                case (int)CommandType.ZeroLatency:
                    {
                        return ZeroLatencybehavior;
                    }

                case (int)CommandType.InputSource:
                    {
                        return InputSOurcebehavior;
                    }

            }

            // Reached for any command without a case, including ResponseTime, AdaptiveSync,
            // Dynamic_contrast and Gsync; callers must handle null rather than an empty list.
            return null;
        }
    }

    /// <summary>
    /// Smallest table set: only ScreenSize, HDCR and PIPPBP have lists; every other command,
    /// including ZeroLatency, gets null.
    /// </summary>
    class _4K : IBehavior
    {
        /// <summary>
        /// The only true flag in this class is on the PIPPBP to ScreenSize pair.
        /// </summary>
        List<BehaviorInfo> PIPPBPbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ScreenSize, true),
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ZeroLatency, false)
        };
        List<BehaviorInfo> ScreenSizebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.ScreenSize,  CommandType.ZeroLatency, false)
        };
        List<BehaviorInfo> HDCRbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.HDCR,  CommandType.Dynamic_contrast, false)
        };

        /// <summary>
        /// Three cases; order of the case labels does not affect the result since each value is
        /// distinct.
        /// </summary>
        public List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            switch ((int)cmd)
            {
                case (int)CommandType.ScreenSize:
                    {
                        return ScreenSizebehavior;
                    }
                case (int)CommandType.HDCR:
                    {
                        return HDCRbehavior;
                    }
                case (int)CommandType.PIPPBP:
                    {
                        return PIPPBPbehavior;
                    }
            }

            // Returned for every command outside the three cases above.
            return null;
        }
    }

    /// <summary>
    /// Base table set for MPG27CQ and MPG27CQ2, which add nothing and so answer exactly as this
    /// class does.
    /// </summary>
    class QHD : IBehavior
    {
        /// <summary>
        /// Single entry linking InputSource to AdaptiveSync.
        /// </summary>
        List<BehaviorInfo> InputSourcebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.InputSource,  CommandType.AdaptiveSync, false),
        };
        /// <summary>
        /// Five entries; only the last, pairing AdaptiveSync with Gsync, carries a true flag.
        /// </summary>
        List<BehaviorInfo> AdaptiveSyncbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.AdaptiveSync,  CommandType.PIPPBP, false),
            new BehaviorInfo( CommandType.AdaptiveSync,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo( CommandType.AdaptiveSync,  CommandType.ScreenSize, false),
            new BehaviorInfo( CommandType.AdaptiveSync,  CommandType.ResponseTime, false),
            new BehaviorInfo( CommandType.AdaptiveSync,  CommandType.Gsync, true)
        };
        /// <summary>
        /// Unlike the QHD2 table, the true flag here sits on the RefreshRate pair, and there is no
        /// AMDSeries case routing to this list.
        /// </summary>
        List<BehaviorInfo> FreeSyncbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.FreeSync,  CommandType.PIPPBP, false),
            new BehaviorInfo( CommandType.FreeSync,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo( CommandType.FreeSync,  CommandType.ScreenSize, false),
            new BehaviorInfo( CommandType.FreeSync,  CommandType.ResponseTime, false),
            new BehaviorInfo( CommandType.FreeSync,  CommandType.RefreshRate, true)
        };
        /// <summary>
        /// The PIPPBP pair is the one flagged true; the other two are false.
        /// </summary>
        List<BehaviorInfo> RefreshRatebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.RefreshRate,  CommandType.PIPPBP, true),
            new BehaviorInfo( CommandType.RefreshRate,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo( CommandType.RefreshRate,  CommandType.ResponseTime, false)
        };
        List<BehaviorInfo> PIPPBPbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ScreenSize, true),
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ZeroLatency, false),
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ResponseTime, false)
        };
        /// <summary>
        /// Three entries; the AntiMotionBlur pair is flagged true.
        /// </summary>
        List<BehaviorInfo> ScreenSizebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.ScreenSize,  CommandType.ResponseTime, false),
            new BehaviorInfo( CommandType.ScreenSize,  CommandType.AntiMotionBlur, true),
            new BehaviorInfo( CommandType.ScreenSize,  CommandType.ZeroLatency, false)
        };
        /// <summary>
        /// The ResponseTime pair comes first and is the only one flagged true.
        /// </summary>
        List<BehaviorInfo> AntiMotionBlurbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.AntiMotionBlur,  CommandType.ResponseTime, true),
            new BehaviorInfo( CommandType.AntiMotionBlur,  CommandType.ScreenSize, false),
            new BehaviorInfo( CommandType.AntiMotionBlur,  CommandType.ZeroLatency, false),
            new BehaviorInfo( CommandType.AntiMotionBlur,  CommandType.HDCR, false)
        };
        /// <summary>
        /// Five entries; HDCR is the one flagged true, and HDCR's own list below points back to
        /// ResponseTime with false.
        /// </summary>
        List<BehaviorInfo> ResponseTimebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.ResponseTime,  CommandType.Dynamic_contrast, false),
            new BehaviorInfo( CommandType.ResponseTime,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo( CommandType.ResponseTime,  CommandType.ZeroLatency, false),
            new BehaviorInfo( CommandType.ResponseTime,  CommandType.HDCR, true),
            new BehaviorInfo( CommandType.ResponseTime,  CommandType.ScreenSize, false),
        };
        List<BehaviorInfo> HDCRbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.HDCR,  CommandType.Dynamic_contrast, false),
            new BehaviorInfo( CommandType.HDCR,  CommandType.AntiMotionBlur, false),
            new BehaviorInfo( CommandType.HDCR,  CommandType.ResponseTime, false),
        };

        /// <summary>
        /// Nine cases; ZeroLatency, Gsync and Dynamic_contrast appear only as second arguments and
        /// so return null here. Example: GetBehavior(CommandType.ResponseTime) returns the
        /// five-entry ResponseTimebehavior list.
        /// </summary>
        public List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            switch ((int)cmd)
            {
                case (int)CommandType.InputSource:
                    {
                        return InputSourcebehavior;
                    }
                case (int)CommandType.AdaptiveSync:
                    {
                        return AdaptiveSyncbehavior;
                    }
                case (int)CommandType.FreeSync:
                    {
                        return FreeSyncbehavior;
                    }
                case (int)CommandType.RefreshRate:
                    {
                        return RefreshRatebehavior;
                    }
                case (int)CommandType.PIPPBP:
                    {
                        return PIPPBPbehavior;
                    }
                case (int)CommandType.ScreenSize:
                    {
                        return ScreenSizebehavior;
                    }
                case (int)CommandType.AntiMotionBlur:
                    {
                        return AntiMotionBlurbehavior;
                    }
                case (int)CommandType.ResponseTime:
                    {
                        return ResponseTimebehavior;
                    }
                case (int)CommandType.HDCR:
                    {
                        return HDCRbehavior;
                    }
            }

            // Null rather than an empty list, for any command without a case above.
            return null;
        }
    }
    /// <summary>
    /// Inherits everything from FHD and adds no members, so its answers are FHD's answers.
    /// </summary>
    class MPG27C : FHD
    {

    }
    /// <summary>
    /// Adds no members; GetBehavior resolves entirely through QHD.
    /// </summary>
    class MPG27CQ : QHD
    {

    }


    /// <summary>
    /// Adds no members; uses the PSSeries tables unchanged.
    /// </summary>
    class PS341WU : PSSeries
    {

    }
    /// <summary>
    /// Adds no members; answers are identical to QHD and MPG27CQ.
    /// </summary>
    class MPG27CQ2 : QHD
    {

    }

    /// <summary>
    /// Adds no members; uses the QHD2 tables, including its AMDSeries to FreeSync routing.
    /// </summary>
    class MPG341CQR : QHD2
    {

    }


    /// <summary>
    /// Table set for HDR, ProMode, LocalDimming and PIPPBP only; every other command returns null.
    /// Base of PS341WU.
    /// </summary>
    class PSSeries : IBehavior
    {
        /// <summary>
        /// Thirteen entries, all flagged false; HDR and ProMode share most targets, but only this
        /// list includes PIPPBP.
        /// </summary>
        List<BehaviorInfo> HDRbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.HDR,  CommandType.ProMode, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.Dynamic_contrast, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.Combine, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.FusionStark, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.reflectionAdjust, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.LocalDimming, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.ColorMode, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.SmartFrame, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.USBC, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.TESTexpander, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.ExclusiveExpander, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.ExpandModeLT, false),
            new BehaviorInfo( CommandType.HDR,  CommandType.PIPPBP, false)
        };

        /// <summary>
        /// Thirteen entries, all false; differs from the HDR list by adding COP and Uvision and
        /// omitting PIPPBP.
        /// </summary>
        List<BehaviorInfo> ProModebehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.ProMode,  CommandType.Dynamic_contrast, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.Combine, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.COP, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.FusionStark, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.Uvision, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.reflectionAdjust, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.LocalDimming, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.ColorMode, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.SmartFrame, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.USBC, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.TESTexpander, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.ExclusiveExpander, false),
            new BehaviorInfo( CommandType.ProMode,  CommandType.ExpandModeLT, false)
        };

        List<BehaviorInfo> LocalDimmingbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.LocalDimming,  CommandType.Dynamic_contrast, false)
        };

        /// <summary>
        /// Single entry pairing PIPPBP with ExpandMode, which is distinct from the ExpandModeLT
        /// used in the lists above.
        /// </summary>
        List<BehaviorInfo> PIPPBPbehavior = new List<BehaviorInfo>
        {
            new BehaviorInfo( CommandType.PIPPBP,  CommandType.ExpandMode, false)
        };

        /// <summary>
        /// Four cases; returns the stored list by reference, as in the other classes here.
        /// </summary>
        public List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            switch ((int)cmd)
            {
                case (int)CommandType.HDR:
                    {
                        return HDRbehavior;
                    }
                case (int)CommandType.ProMode:
                    {
                        return ProModebehavior;
                    }
                case (int)CommandType.LocalDimming:
                    {
                        return LocalDimmingbehavior;
                    }
                case (int)CommandType.PIPPBP:
                    {
                        return PIPPBPbehavior;
                    }
            }

            // Reached for every command other than the four handled above.
            return null;
        }
    }
}
