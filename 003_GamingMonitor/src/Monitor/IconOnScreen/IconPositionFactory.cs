/*
 * Serves per-model on-screen icon data: which command types have positions, the version they need,
 * and the maximum positions for each command. Two static dictionaries are filled from
 * GetModelFunctions for every SupportModels value, either by the constructor or by IsSupported,
 * whenever the position dictionary is empty. GetIconPositionList and GetPosMaximumList do not fill
 * them, so they return null until one of those two has run. Models with no function set are left
 * out and count as unsupported.
 */
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;
using System.Linq;

namespace GamingMonitor.Monitor.IconOnScreen
{
    internal class IconPositionFactory
    {
        private static Dictionary<SupportModels, SupportPosInfo> ModelIconPosDictionary = new Dictionary<SupportModels, SupportPosInfo>();
        private static Dictionary<SupportModels, List<PositionInfo>> PosMaximumDictionary = new Dictionary<SupportModels, List<PositionInfo>>();

        const int MPG341CQRSupportVersion = 9;

        //screen resolution
        const int PS_5K_Width = 5120;
        const int PS_5K_Height = 2160;
        const int PS_4K_Width = 3840;
        const int PS_4K_Height = 2160;

        //PIP
        const int PIPSmallWidth = 1792;
        const int PIPSmallHeight = 756;

        const int PIPMediumWidth = 2048;
        const int PIPMediumHeight = 864;

        const int PIPLargeWidth = 2304;
        const int PIPLargeHeight = 972;

        //screen resolution
        const int PIPWidth = 1792;
        const int PIPHeight = 756;

        //位置定位單位:1920*1080螢幕
        //device alarm_clock widht height resolution
        const int AlarmClockWidth = 264;
        const int AlarmClockHeight = 126;

        //screen resolution
        const int WQHDWidth = 3440;
        const int WQHDHeight = 1440;

        //screen resolution
        const int QHDWidth = 2560;
        const int QHDHeight = 1440;

        //screen resolution
        const int FHDWidth = 1920;
        const int FHDHeight = 1080;

        //ScreenAssistance
        const int ScreenAssistanceWidth = 96;
        const int ScreenAssistanceHeight = 108;

        //RefreshRate
        const int RefreshRateWidth = 96;
        const int RefreshRateHeight = 72;

        //標註直線平多少畫素就算一個單位
        const int posLevel = 36;

        public IconPositionFactory()
        {
            // Filled only while empty, so later instances reuse the shared data; if no model has a
            // function set, it stays empty and the filling runs again on the next check.
            if (ModelIconPosDictionary.Count == 0)
            {
                InitIconPosDictionaries();
            }
        }

        static void InitIconPosDictionaries()
        {
            // Cleared first because Add throws on a key already present.
            ModelIconPosDictionary.Clear();
            PosMaximumDictionary.Clear();
            foreach (SupportModels item in System.Enum.GetValues(typeof(SupportModels)))
            {
                var monitor = MonitorFunctionsByModel.MonitorFunctionsUtil.GetModelFunctions(item);
                if (monitor == null)
                { continue; }
                ModelIconPosDictionary.Add(item, monitor.IconPositionInfo);
                PosMaximumDictionary.Add(item, monitor.PositionInfoList);
            }
        }

        /// <summary>
        /// The dictionary indexer throws for a model missing from it, and Single throws when the
        /// list has zero or several PIPMaxLocation entries. The entry passed on is the object
        /// stored in PosMaximumDictionary, so any change made to it shows in later
        /// GetPosMaximumList results.
        /// </summary>
        public static void SyncPIPMaxLocationValue(SupportModels model, int pipsize)
        {
            //PIP圖二是固定位置 就不用在這邊騙方向 如果要改得去function那邊改
            PositionInfo pipMaxLocationPosition = PosMaximumDictionary[model].Single(s => s.Type == MonitorControlLibrary.CommandType.PIPMaxLocation);
            var monitor = MonitorFunctionsByModel.MonitorFunctionsUtil.GetModelFunctions(model);
            if (monitor != null)
            {
                monitor.SyncPIPMaxLocationValue(pipMaxLocationPosition, pipsize);
            }
        }

        public static bool IsSupported(SupportModels model, int version)
        {
            if (ModelIconPosDictionary.Count == 0)
            {
                InitIconPosDictionaries();
            }

            //Missing Configuration Before Feb 14, 2022. 
            if (!ModelIconPosDictionary.ContainsKey(model)) { return false; }

            // Needs version 7 or later and at least the model's configured Version: with Version
            // 9, version 8 gives false, while 9 or 10 give true; with Version 5, version 6 still
            // gives false.
            if ((version >= 7) && (ModelIconPosDictionary[model].Version <= version))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public static bool IsCommandSupported(SupportModels model, MonitorControlLibrary.CommandType cmdtype, int version)
        {
            // Short-circuits, so PosType is read only for supported models present in the
            // dictionary.
            return IsSupported(model, version) && ModelIconPosDictionary[model].PosType.Contains(cmdtype);

        }

        public static List<IconPosition> GetIconPositionList(SupportModels model)
        {
            if (ModelIconPosDictionary.ContainsKey(model))
            {
                List<IconPosition> iconPositionList = new List<IconPosition>();

                // One IconPosition per command type, in PosType order.
                foreach (MonitorControlLibrary.CommandType ct in ModelIconPosDictionary[model].PosType)
                {
                    IconPosition iconPosition = new IconPosition(ct);

                    // Only ScreenAssistance gets a starting position, the model's middle point;
                    // other command types keep what the IconPosition constructor sets.
                    if (ct == MonitorControlLibrary.CommandType.ScreenAssistance)
                    {
                        iconPosition.PosX = ScreenAssistanceMidPosX(model);
                        iconPosition.PosY = ScreenAssistanceMidPosY(model);
                    }

                    iconPositionList.Add(iconPosition);
                }

                return iconPositionList;
            }
            else
            {
                return null;
            }
        }

        public static List<PositionInfo> GetPosMaximumList(SupportModels model)
        {
            if (PosMaximumDictionary.ContainsKey(model))
            {
                // Returns the stored list itself, so callers share it with
                // SyncPIPMaxLocationValue.
                return PosMaximumDictionary[model];
            }
            else
            {
                return null;
            }
        }

        public static int ScreenAssistanceMidPosX(SupportModels model)
        {

            // 0 when the model has no function set.
            var monitor = MonitorFunctionsByModel.MonitorFunctionsUtil.GetModelFunctions(model);
            return monitor == null ? 0 : monitor.ScreenAssistanceMiddlePosX;
        }

        public static int ScreenAssistanceMidPosY(SupportModels model)
        {
            var monitor = MonitorFunctionsByModel.MonitorFunctionsUtil.GetModelFunctions(model);
            return monitor == null ? 0 : monitor.ScreenAssistanceMiddlePosY;
        }
    }

    /// <summary>
    /// Version is the lowest version IsSupported accepts for the model; PosType lists the command
    /// types that have an on-screen position.
    /// </summary>
    public class SupportPosInfo
    {
        public int Version { get; }

        public List<MonitorControlLibrary.CommandType> PosType { get; }

        public SupportPosInfo(int _version, List<MonitorControlLibrary.CommandType> _posType)
        {
            Version = _version;
            PosType = _posType;
        }
    }

    public class PositionInfo
    {
        /// <summary>
        /// The setters are internal, so code in this assembly can change the maximums after
        /// construction.
        /// </summary>
        public MonitorControlLibrary.CommandType Type { get; internal set; }

        public int MaximumPosX { get; internal set; }

        public int MaximumPosY { get; internal set; }

        public PositionInfo(MonitorControlLibrary.CommandType _type, int _mx, int _my)
        {
            Type = _type;
            MaximumPosX = _mx;
            MaximumPosY = _my;
        }
    }
}
