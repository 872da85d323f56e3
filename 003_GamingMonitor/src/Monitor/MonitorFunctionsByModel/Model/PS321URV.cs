/*
 * Describes the PS321URV monitor model by overriding the per-model settings of PS321QR. These
 * settings cover which commands to read, which commands to poll for status sync, where on-screen
 * overlays may be placed, and which OSD behavior and profile type to use. Most members are fixed
 * tables held in instance fields and returned by the overriding properties, so callers get the
 * same list object on every read; SupportModels is the exception. SyncPIPMaxLocationValue changes
 * a PositionInfo's placement limits when the picture-in-picture size changes. The two
 * CreateProfileInfo overloads build profiles bound to the inherited _model.
 */
using System.Collections.Generic;
using GamingMonitor.Interface;
using GamingMonitor.Monitor.IconOnScreen;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321URV;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321URV;
using static GamingMonitor.TabPage.PageFactory;
using GamingMonitor.TabPage.Profile;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.Model
{
    public class PS321URV : PS321QR
    {
        /// <summary>
        /// Overlay sizes in pixels for the alarm clock, refresh-rate and screen-assistance icons.
        /// </summary>
        protected const int AlarmClockWidth = 204;

        protected const int AlarmClockHeight = 72;

        protected const int RefreshRateWidth = 132;

        protected const int RefreshRateHeight = 72;

        protected const int ScreenAssistanceWidth = 3686;

        protected const int ScreenAssistanceHeight = 2103;

        /// <summary>
        /// The integer divisions are folded at compile time, so 1920/2 gives 960 and 1080/2 gives
        /// 540, the same values as PIPWidth and PIPHeight below.
        /// </summary>
        protected const int PIPSmallWidth = 1920/2;

        protected const int PIPSmallHeight = 1080/2;

        protected const int PIPMediumWidth = 1344;

        protected const int PIPMediumHeight = 756;

        protected const int PIPLargeWidth = 1920;

        protected const int PIPLargeHeight = 1080;

        protected const int PIPWidth = 1920/2;

        protected const int PIPHeight = 1080/2;

        protected const double posLevel_Magnification = 2.06122;

        public override List<SupportModels> SupportModels
        {
            // A new single-entry list is built on every read, so changes a caller makes to it do
            // not carry over to later reads.
            get { return new List<SupportModels> {MonitorControlLibrary.MonitorDevice.SupportModels.PS321URV}; }
        }


        public override BaseItem ProfessionalItemCommands
        {
            get { return _professionalitemcommands; }
        }

        public override IBehavior OSDBehaviorInstance
        {
            get { return _osdbehaviorinstance; }
        }

        public override List<PositionInfo> PositionInfoList
        {
            get { return _positioninfolist; }
        }


        public override int ScreenAssistanceMiddlePosX
        {
            get { return _screenassistancemiddleposx; }
        }

        public override int ScreenAssistanceMiddlePosY
        {
            get { return _screenassistancemiddleposy; }
        }

        public override List<CommandType> SyncMonitorStatusList
        {
            get { return _syncmonitorstatusList; }
        }

        /// <summary>
        /// The full and the regular get lists hold the same two settings commands, as separate list
        /// instances.
        /// </summary>
        private BaseItem _professionalitemcommands = new BaseItem
        {
            AllGetCommandsList = new List<CommandType>
            {
                CommandType.SettingsTimer,
                CommandType.SettingsInformation
            },
            GetCommandsList = new List<CommandType>
            {
                CommandType.SettingsTimer,
                CommandType.SettingsInformation
            }
        };

        /// <summary>
        /// The full namespace is needed because the OSD behavior class has the same name, PS321URV,
        /// as this class.
        /// </summary>
        private IBehavior _osdbehaviorinstance = new Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321URV.PS321URV();

        private List<CommandType> _syncmonitorstatusList = new List<CommandType>
        {
            CommandType.SettingHotKey,
            CommandType.SettingsTimer,
            CommandType.BrightnessLevel,
            CommandType.CombinationValues_AlarmClock,
            CommandType.CombinationValues_Screenassistance,
            CommandType.splitdisplay_PIP_values,
            CommandType.BlueLightLevel,
            CommandType.ELMBrightnessValue
        };

        /// <summary>
        /// These are the starting placement limits per overlay. The PIP entry's 1440 by 1620 equals
        /// the pipsize 0 case in SyncPIPMaxLocationValue, so an unsynced list starts out matching
        /// that size.
        /// </summary>
        private List<PositionInfo> _positioninfolist = new List<PositionInfo>
        {
            new PositionInfo(CommandType.AlarmClock, 154, 57),
            new PositionInfo(CommandType.Screenassistance, 49, 28),
            new PositionInfo(CommandType.splitdisplay_PIP, 1440, 1620),
            new PositionInfo(CommandType.RefreshRate, 50, 28)
        };

        /// <summary>
        /// Middle position for screen assistance, exposed through ScreenAssistanceMiddlePosX and
        /// ScreenAssistanceMiddlePosY.
        /// </summary>
        private int _screenassistancemiddleposx = 78;

        private int _screenassistancemiddleposy = 28;

        /// <summary>
        /// Changes the passed PositionInfo in place and returns nothing. For example, pipsize 1
        /// sets the limits to 1248 by 1404. Any value other than 0, 1 or 2 reaches default and
        /// leaves the earlier limits as they were.
        /// </summary>
        public override void SyncPIPMaxLocationValue(PositionInfo positionInfo, int pipsize)
        {
            switch (pipsize)
            {
                case 0:
                    positionInfo.MaximumPosX = 1440;
                    positionInfo.MaximumPosY = 1620;
                    break;
                case 1:
                    positionInfo.MaximumPosX = 1248;
                    positionInfo.MaximumPosY = 1404;
                    break;
                case 2:
                    positionInfo.MaximumPosX = 960;
                    positionInfo.MaximumPosY = 1080;
                    break;
                default:
                    break;
            }
        }

        public override ProfileInfo CreateProfileInfo()
        {
            // Without an explicit mode, the profile is created with CreatorModeType.User.
            return new PS321URV_ProfileInfo(CreatorModeType.User, _model);
        }

        public override ProfileInfo CreateProfileInfo(CreatorModeType type)
        {
            return new PS321URV_ProfileInfo(type, _model);
        }
    }
}
