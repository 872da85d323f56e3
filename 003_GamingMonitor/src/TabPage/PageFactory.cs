/*
 * Builds tab pages and default creator-mode profiles for a given monitor model by passing the
 * request to that model's function set from MonitorFunctionsUtil. When the model has no function
 * set, newInstance and GetDefaultModeTemplate return null, so callers must handle a null page or
 * profile. The enums name the page kinds and the gaming and creator picture modes that are passed
 * through.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.TabPage.Profile;
using MonitorControlLibrary;
using System.Windows.Controls;

namespace GamingMonitor.TabPage
{
    public class PageFactory
    {
        public enum PageType
        {
            Standard,
            Custom
        }

        public enum ModeType
        {
            User,
            FPS,
            Racing,
            RTS,
            RPG,
            Reader,
            Cinema,
            Designer,
            HDR,
        }

        public enum CreatorModeType
        {
            User,
            AdobeRGB,
            DCIP3,
            sRGB,
            HDR,
            Cinema,
            Reader,
            BlackWhite,
            DICOM,
            EyeCare,
            Calibration1,
            Calibration2,
            Calibration3
        }

        static string Version = "0.0.0.1";

        /// <summary>
        /// Returns the control that the model's function set builds for the requested page type, or
        /// null for a model with no function set.
        /// </summary>
        public static UserControl newInstance(PageType page, MonitorDevice.SupportModels model)
        {
            var modelFunctions = MonitorFunctionsUtil.GetModelFunctions(model);
            if (modelFunctions != null)
            {
                return modelFunctions.CreatePageInstance(page);
            }
            return null;
        }

        public static ProfileInfo GetModeTemplate(ModeType type, string name, MonitorDevice.SupportModels model)
        {
            return null;
        }

        public static ProfileInfo GetDefaultModeTemplate(CreatorModeType type, string name, MonitorDevice.SupportModels model)
        {
            var modelFunctions = MonitorFunctionsUtil.GetModelFunctions(model);
            if (modelFunctions != null)
            {
                return modelFunctions.CreateDefaultModeTemplate(type, name);
            }

            return null;
        }
    }
}
