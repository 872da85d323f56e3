/*
 * Holds the PS321QR model's tables of which commands are tied to a given OSD command, and hands
 * out the handler that computes a rule for each tied command. Each private list pairs one trigger
 * command with the commands it touches, and properties expose the lists. GetBehavior picks the
 * list for a trigger, and GetBehaviorChanged builds a new handler for the same trigger. Both
 * switches cover the same thirteen commands and return null for any other, so a caller gets a list
 * and a handler together or neither.
 */
using GamingMonitor.Interface;
using GamingMonitor.TabPage.Control;
using static GamingMonitor.App;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged;
using MonitorControlLibrary;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS321QR
{
    /// <summary>
    /// Four of BaseBehavior's list properties are overridden and the rest are declared here as
    /// virtual, so a derived model can replace any single table without touching the switches.
    /// </summary>
    public class PS321QR : BaseBehavior
    {
        #region OSD Behavior
        /// <summary>
        /// Sixteen commands are tied to HDRContent, ProfessionalMode among them. Every BehaviorInfo
        /// in this class puts the trigger command first, the tied command second, and passes false
        /// as its third argument.
        /// </summary>
        private List<BehaviorInfo> _hdrbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.HDRContent,CommandType.ProfessionalMode,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Gaming_Brightness,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Contrast,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Gaming_RGB,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.All_Game_VividMode,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.LocalDimming,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Sharpness,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Display_Overdrive,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Display_Overclocking,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Display_Adaptive_Overclock,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Pixel_Response_Enhance,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.CrostOver,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.PIPPBP,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.Remote_Play_Dim,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.AntiMotionBlur,false),
            new BehaviorInfo(CommandType.HDRContent,CommandType.ZoomIn,false),
        };
        /// <summary>
        /// These are the same eleven commands that follow ProfessionalMode in the HDR list, without
        /// PIPPBP, Remote_Play_Dim, AntiMotionBlur or ZoomIn.
        /// </summary>
        private List<BehaviorInfo> _promodebehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Gaming_Brightness,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Contrast,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Gaming_RGB,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.All_Game_VividMode,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.LocalDimming,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Sharpness,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Display_Overdrive,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Display_Overclocking,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Display_Adaptive_Overclock,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.Pixel_Response_Enhance,false),
            new BehaviorInfo(CommandType.ProfessionalMode,CommandType.CrostOver,false),
        };
        /// <summary>
        /// AntiMotionBlur is tied to both Brightness and Gaming_Brightness, and also to
        /// LocalDimming, whose own list names AntiMotionBlur back.
        /// </summary>
        private List<BehaviorInfo> _antimotionblurbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.AntiMotionBlur,CommandType.Brightness,false),
            new BehaviorInfo(CommandType.AntiMotionBlur,CommandType.FreeSync,false),
            new BehaviorInfo(CommandType.AntiMotionBlur,CommandType.LocalDimming,false),
            new BehaviorInfo(CommandType.AntiMotionBlur,CommandType.Gaming_Brightness,false),
            new BehaviorInfo(CommandType.AntiMotionBlur,CommandType.ScreenSize_1x1,false),
            new BehaviorInfo(CommandType.AntiMotionBlur,CommandType.PIPPBP,false),
            new BehaviorInfo(CommandType.AntiMotionBlur,CommandType.ZoomIn,false),
        };
        /// <summary>
        /// Its four tied commands are exactly the keys of both tables in FreeSyncBehaviorChanged,
        /// so that handler has an entry for each one.
        /// </summary>
        private List<BehaviorInfo> _freesyncbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.FreeSync,CommandType.AntiMotionBlur,false),
            new BehaviorInfo(CommandType.FreeSync,CommandType.ScreenSize_1x1,false),
            new BehaviorInfo(CommandType.FreeSync,CommandType.PIPPBP,false),
            new BehaviorInfo(CommandType.FreeSync,CommandType.ZoomIn,false),
        };
        /// <summary>
        /// AntiMotionBlur, FreeSync, ScreenSize_1x1, PIPPBP and ZoomIn each list the other four of
        /// this group, with PIPPBP, ZoomIn and AntiMotionBlur adding more. Changing one list
        /// without its partners leaves the pairs one-sided.
        /// </summary>
        private List<BehaviorInfo> _screensizeonecolononebehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.ScreenSize_1x1,CommandType.AntiMotionBlur,false),
            new BehaviorInfo(CommandType.ScreenSize_1x1,CommandType.FreeSync,false),
            new BehaviorInfo(CommandType.ScreenSize_1x1,CommandType.PIPPBP,false),
            new BehaviorInfo(CommandType.ScreenSize_1x1,CommandType.ZoomIn,false),
        };
        private List<BehaviorInfo> _pippbpbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.PIPPBP,CommandType.ZoomIn,false),
            new BehaviorInfo(CommandType.PIPPBP,CommandType.Brightness,false),
            new BehaviorInfo(CommandType.PIPPBP,CommandType.AntiMotionBlur,false),
            new BehaviorInfo(CommandType.PIPPBP,CommandType.FreeSync,false),
            new BehaviorInfo(CommandType.PIPPBP,CommandType.ScreenSize_1x1,false),
        };
        /// <summary>
        /// RefreshRateHz is a separate key from RefreshRate below. It touches only AntiMotionBlur,
        /// which does not list it back.
        /// </summary>
        private List<BehaviorInfo> _refreshratehzbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.RefreshRateHz,CommandType.AntiMotionBlur,false),
        };
        /// <summary>
        /// ScreenAssistance is tied to the three on-screen items. Each of those lists
        /// ScreenAssistance back and adds Information, which ScreenAssistance itself does not list.
        /// </summary>
        private List<BehaviorInfo> _screenassistancebehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.ScreenAssistance,CommandType.RefreshRate,false),
            new BehaviorInfo(CommandType.ScreenAssistance,CommandType.AlarmClock,false),
            new BehaviorInfo(CommandType.ScreenAssistance,CommandType.InformationOnScreen,false),
        };
        private List<BehaviorInfo> _informationonscreenbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.InformationOnScreen,CommandType.ScreenAssistance,false),
            new BehaviorInfo(CommandType.InformationOnScreen,CommandType.Information,false),
        };
        private List<BehaviorInfo> _refreshratebehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.RefreshRate,CommandType.ScreenAssistance,false),
            new BehaviorInfo(CommandType.RefreshRate,CommandType.Information,false),
        };
        /// <summary>
        /// Its Information entry matches the only key AlarmClockBehaviorChanged has a rule for.
        /// </summary>
        private List<BehaviorInfo> _alarmclockbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.AlarmClock,CommandType.ScreenAssistance,false),
            new BehaviorInfo(CommandType.AlarmClock,CommandType.Information,false),
        };
        private List<BehaviorInfo> _zoominbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.ZoomIn,CommandType.PIPPBP,false),
            new BehaviorInfo(CommandType.ZoomIn,CommandType.Brightness,false),
            new BehaviorInfo(CommandType.ZoomIn,CommandType.AntiMotionBlur,false),
            new BehaviorInfo(CommandType.ZoomIn,CommandType.FreeSync,false),
            new BehaviorInfo(CommandType.ZoomIn,CommandType.ScreenSize_1x1,false),
        };
        /// <summary>
        /// HDRContent and ProfessionalMode both list LocalDimming, but LocalDimming lists neither
        /// of them back.
        /// </summary>
        private List<BehaviorInfo> _localdimmingbehavior = new List<BehaviorInfo>()
        {
            new BehaviorInfo(CommandType.LocalDimming,CommandType.AntiMotionBlur,false),
            new BehaviorInfo(CommandType.LocalDimming,CommandType.Gaming_Brightness,false),
        };
        #endregion  

        public override List<BehaviorInfo> HDRbehavior => _hdrbehavior;

        public override List<BehaviorInfo> ProModebehavior => _promodebehavior;

        /// <summary>
        /// GetBehavior reads through these virtual properties, so a subclass override takes effect
        /// there.
        /// </summary>
        public virtual List<BehaviorInfo> AntiMotionBlurBehavior => _antimotionblurbehavior;

        public virtual List<BehaviorInfo> FreeSyncBehavior => _freesyncbehavior;

        public virtual List<BehaviorInfo> ScreenSizeOneColonOneBehavior => _screensizeonecolononebehavior;

        public override List<BehaviorInfo> PIPPBPbehavior => _pippbpbehavior;

        public virtual List<BehaviorInfo> RefreshRateHzBehavior => _refreshratehzbehavior;

        public virtual List<BehaviorInfo> ScreenAssistanceBehavior => _screenassistancebehavior;

        public virtual List<BehaviorInfo> InformationOnScreenBehavior => _informationonscreenbehavior;

        public virtual List<BehaviorInfo> RefreshRateBehavior => _refreshratebehavior;

        public virtual List<BehaviorInfo> AlarmClockBehavior => _alarmclockbehavior;

        public virtual List<BehaviorInfo> ZoomInBehavior => _zoominbehavior;

        public override List<BehaviorInfo> LocalDimmingbehavior => _localdimmingbehavior;

        /// <summary>
        /// Returns the field's list itself, not a copy, so a caller that edits it changes the table
        /// for every later call on this object. Any command outside the thirteen cases yields null.
        /// Brightness is one example, even though it appears as a tied command in several lists.
        /// </summary>
        public override List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            switch (cmd)
            {
                case CommandType.HDRContent:
                    return HDRbehavior;
                case CommandType.ProfessionalMode:
                    return ProModebehavior;
                case CommandType.LocalDimming:
                    return LocalDimmingbehavior;
                case CommandType.PIPPBP:
                    return PIPPBPbehavior;
                case CommandType.AntiMotionBlur:
                    return AntiMotionBlurBehavior;
                case CommandType.FreeSync:
                    return FreeSyncBehavior;
                case CommandType.ScreenSize_1x1:
                    return ScreenSizeOneColonOneBehavior;
                case CommandType.RefreshRateHz:
                    return RefreshRateHzBehavior;
                case CommandType.ScreenAssistance:
                    return ScreenAssistanceBehavior;
                case CommandType.InformationOnScreen:
                    return InformationOnScreenBehavior;
                case CommandType.RefreshRate:
                    return RefreshRateBehavior;
                case CommandType.AlarmClock:
                    return AlarmClockBehavior;
                case CommandType.ZoomIn:
                    return ZoomInBehavior;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a new handler on each call, so no handler instance is shared between calls. Each
        /// case maps to the handler class for the same command, for example ScreenSize_1x1 to
        /// ScreenSizeOneColonOneBehaviorChenged.
        /// </summary>
        public override IBehaviorChanged GetBehaviorChanged(CommandType type)
        {
            switch (type)
            {
                case CommandType.HDRContent:
                    return new HDRContentBehaviorChanged();
                case CommandType.ProfessionalMode:
                    return new ProfessionalModeBehaviorChanged();
                case CommandType.LocalDimming:
                    return new LocalDimmingBehaviorChanged();
                case CommandType.PIPPBP:
                    return new PIPPBPBehaviorChanged();
                // Calling ChangeValue on this handler also sets the profile's
                // AdaptiveSync.Enabled, whatever rule it returns.
                case CommandType.FreeSync:
                    return new FreeSyncBehaviorChanged();
                case CommandType.AntiMotionBlur:
                    return new AntiMotionBlurBehaviorChanged();
                case CommandType.ScreenSize_1x1:
                    return new ScreenSizeOneColonOneBehaviorChenged();
                case CommandType.RefreshRateHz:
                    return new RefreshRateHzBehaviorChanged();
                case CommandType.ScreenAssistance:
                    return new ScreenAssistanceBehaviorChanged();
                case CommandType.InformationOnScreen:
                    return new InformationOnScreenBehaviorChanged();
                case CommandType.RefreshRate:
                    return new RefreshRateBehaviorChanged();
                case CommandType.AlarmClock:
                    return new AlarmClockBehaviorChanged();
                case CommandType.ZoomIn:
                    return new ZoomInBehaviorChanged();
            }
            // Reached for any command without a case; GetBehavior returns null for the same
            // commands.
            return null;
        }
    }
}
