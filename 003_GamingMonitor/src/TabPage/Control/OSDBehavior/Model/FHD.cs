/*
 * Holds a fixed table of OSD setting dependencies for one group of monitors: for each source
 * command, a list of BehaviorInfo entries naming a related command and a flag. GetBehavior maps a
 * command to its list and is the only way the tables are read. Model classes deriving from FHD
 * inherit these tables unchanged.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using MonitorControlLibrary;

namespace GamingMonitor.TabPage.Control.OSDBehavior.Model
{
    /// <summary>
    /// Fields are per instance, so each FHD object has its own copies of the lists.
    /// </summary>
    class FHD : IBehavior
    {
        /// <summary>
        /// Each entry is (source command, related command, flag), and the source always equals the
        /// command the list is looked up by.
        /// </summary>
        List<BehaviorInfo> InputSourcebehavior = new List<BehaviorInfo>
            {
                new BehaviorInfo(CommandType.INPUT_SOURCE, CommandType.ADAPTIVE_SYNC, false),
            };
        List<BehaviorInfo> AdaptiveSyncbehavior = new List<BehaviorInfo>
            {
                new BehaviorInfo(CommandType.ADAPTIVE_SYNC, CommandType.CLEAR_MOTION, false),
                new BehaviorInfo(CommandType.ADAPTIVE_SYNC, CommandType.RESPONSE_TIME, false),
                new BehaviorInfo(CommandType.ADAPTIVE_SYNC, CommandType.ZERO_LATENCY, true),
            };
        List<BehaviorInfo> FreeSyncbehavior = new List<BehaviorInfo>
            {
                new BehaviorInfo(CommandType.FREE_SYNC, CommandType.CLEAR_MOTION, false),
                new BehaviorInfo(CommandType.FREE_SYNC, CommandType.RESPONSE_TIME, false),
                new BehaviorInfo(CommandType.FREE_SYNC, CommandType.REFRESH_RATE, true),
            };
        List<BehaviorInfo> RefreshRatebehavior = new List<BehaviorInfo>
            {
                new BehaviorInfo(CommandType.REFRESH_RATE, CommandType.CLEAR_MOTION, true),
                new BehaviorInfo(CommandType.REFRESH_RATE, CommandType.RESPONSE_TIME, false),
            };
        /// <summary>
        /// Returned for CLEAR_MOTION requests.
        /// </summary>
        List<BehaviorInfo> AntiMotionBlurbehavior = new List<BehaviorInfo>
            {
                new BehaviorInfo(CommandType.CLEAR_MOTION, CommandType.RESPONSE_TIME, true),
                new BehaviorInfo(CommandType.CLEAR_MOTION, CommandType.HDCR, false),
            };
        List<BehaviorInfo> ResponseTimebehavior = new List<BehaviorInfo>
            {
                new BehaviorInfo(CommandType.RESPONSE_TIME, CommandType.CROSSHAIR, false),
                new BehaviorInfo(CommandType.RESPONSE_TIME, CommandType.CLEAR_MOTION, false),
                new BehaviorInfo(CommandType.RESPONSE_TIME, CommandType.HDCR, true),
            };
        List<BehaviorInfo> HDCRbehavior = new List<BehaviorInfo>
            {
                new BehaviorInfo(CommandType.HDCR, CommandType.CROSSHAIR, false),
                new BehaviorInfo(CommandType.HDCR, CommandType.CLEAR_MOTION, false),
                new BehaviorInfo(CommandType.HDCR, CommandType.RESPONSE_TIME, false),
            };
        /// <summary>
        /// Returns the same list instance on every call for a command, so a caller that changes it
        /// changes what later lookups on this object see.
        /// </summary>
        public List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            switch (cmd)
            {
                case CommandType.INPUT_SOURCE:
                    return InputSourcebehavior;
                case CommandType.ADAPTIVE_SYNC:
                    return AdaptiveSyncbehavior;
                case CommandType.FREE_SYNC:
                    return FreeSyncbehavior;
                case CommandType.REFRESH_RATE:
                    return RefreshRatebehavior;
                case CommandType.CLEAR_MOTION:
                    return AntiMotionBlurbehavior;
                case CommandType.RESPONSE_TIME:
                    return ResponseTimebehavior;
                case CommandType.HDCR:
                    return HDCRbehavior;
                // Commands with no table here, such as CROSSHAIR or ZERO_LATENCY, get null rather
                // than an empty list, so callers must check for null.
                default:
                    return null;
            }
        }
    }
}
