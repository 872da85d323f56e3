using static GamingMonitor.TabPage.PageFactory;
using GamingMonitor.TabPage.Profile;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321QR
{
    /// <summary>
    /// A profile that holds this model's setting commands, and the values of its OSD items.
    /// </summary>
    public class PS321QR_ProfileInfo : ProfileInfo
    {
        /// <summary>
        /// Pro modes in the order of the model's standard mode list, whose position is the value
        /// sent (see BaseMonitorFunctions.SwitchProfessionalModeValue); the calibration modes follow.
        /// </summary>
        public enum ProModeItemValue
        {
            USER,
            AdobeRGB,
            DCIP3,
            NAT,
            HDR,
            sRGB,
            BlackWhiteMode,
            DICOM,
            EyeCare,
            Calibration1,
            Calibration2,
            Calibration3
        }

        public enum ModeItemValue
        {
            User,
            FPS,
            Racing,
            RTS,
            HardCore
        }

        public enum ProInputValue
        {
            Off,
            Normal
        }

        public enum ImageInputValue
        {
            Off,
            Auto
        }

        public enum ImageLLBLInputValue
        {
            Off,
            Text1
        }

        /// <summary>
        /// The Kelvin presets and Customization, as the colour temperature list shows them; the
        /// model's default, 2, is 6500K.
        /// </summary>
        public enum TempratureInputValue
        {
            T5000K,
            T5500K,
            T6500K,
            T7500K,
            T9300K,
            T10000K,
            User
        }

        /// <summary>
        /// The model's crosshair colour default, 2, is red.
        /// </summary>
        public enum ScreenAssistanceColor
        {
            Red = 2
        }

        public PS321QR_ProfileInfo(CreatorModeType _creatortype, SupportModels model) : base(_creatortype, model)
        {
            Gaming = new GamingSettingCommand();
            Perfessional = new ProfessionalSettingCommand();
            Image = new ImageSettingCommand();
            Global = new GlobalSettingCommand();
        }
    }
}
