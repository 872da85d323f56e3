/*
 * Builds a hex status string that describes the selected monitor profile for the remote link.
 * GetStandardUserData appends one byte for the first selected tab, one byte for the profile count
 * minus one, and the monitor count and current monitor index from ConvertMonitorNumbers, then ends
 * with the constant "FFFFF\n". For a Standard tab the first byte is the mode's command value; for
 * a Custom tab it is the tab's Tag with bit 0x80 set. Init must run first, because it fetches the
 * singletons the builder reads.
 */
using System;

using GamingMonitor.MutilLanguage;
using GamingMonitor.TabPage.Profile;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.Remote
{
    public class ProfileConvert
    {
        /// <summary>
        /// 0x80 is ORed into a Custom tab's Tag to set the top bit of its byte.
        /// </summary>
        public static int DisableMask_Hundreds = 0x80;
        public static int DisableMask_Tens = 0x08;
        public static int DisableMask_Units = 0x02;
        public static int ZeroFill = 0xF0;
        public static string reservedValue = "FFFFF\n";
        private ProfileEditor profileEditor;
        private MonitorCtrlUnit monitorCtrlUnit;
        private static ProfileConvert instance;
        private DeviceCoordinator devCoordinator;

        public static ProfileConvert GetInstance()
        {
            if(instance == null)
            {
                instance = new ProfileConvert();
            }
            return instance;
        }

        public void Init()
        {
            profileEditor = ProfileEditor.GetInstance();
            monitorCtrlUnit = MonitorCtrlUnit.GetInstance();
            devCoordinator = DeviceCoordinator.GetInstance();
        }

        public string GetStandardUserData(MonitorDevice.SupportModels model)
        {
            string result = string.Empty;

            try
            {
                profileEditor.GetStandardProfiles();
                string nums = ConvertMonitorNumbers();
                foreach (var t in monitorCtrlUnit.GetCurProfiles())
                {
                    if (t.TabSelected)
                    {
                        if (t.Type == GamingMonitor.TabPage.PageFactory.PageType.Standard)
                        {
                            result += t.Info.CurMode.CmdValue.ToString("X2");
                            break;
                        }
                        else if (t.Type == GamingMonitor.TabPage.PageFactory.PageType.Custom)
                        {
                            // Example: Tag "3" gives 3 | 0x80 = 0x83, written as "83". A Tag that
                            // does not convert to a number throws and sends control to the catch
                            // block.
                            result += (Convert.ToUInt32(t.Tag) | DisableMask_Hundreds).ToString("X2");
                            break;
                        }
                        // The first selected tab ends the loop. A type other than Standard or
                        // Custom adds no byte.
                        break;
                    }
                }
                // Example: 4 profiles add "03". An empty list adds nothing, so the string then
                // starts with the monitor bytes. Full example: Standard mode 0x01, 4 profiles, 2
                // monitors and index 1 give "01030201FFFFF\n".
                if (monitorCtrlUnit.GetCurProfiles().Count > 0)
                    result += (monitorCtrlUnit.GetCurProfiles().Count - 1).ToString("X2");

                result += nums;
                result += reservedValue;
            }
            catch
            {
                // Resets the partial result, fetches the default template, and then rebuilds the
                // string with the template's mode for a selected Standard tab. An exception thrown
                // here is not caught and reaches the caller.
                result = string.Empty;
                ProfileInfo template = GamingMonitor.TabPage.PageFactory.GetDefaultModeTemplate(TabPage.PageFactory.CreatorModeType.User,
                    LanguageProvider.FindString(LanguageProvider.ResourceType.Standard), model);


                string nums = ConvertMonitorNumbers();
                foreach (var t in monitorCtrlUnit.GetCurProfiles())
                {
                    if (t.TabSelected)
                    {
                        if (t.Type == GamingMonitor.TabPage.PageFactory.PageType.Standard)
                        {
                            result += template.CurMode.CmdValue.ToString("X2");
                            break;
                        }
                        else if (t.Type == GamingMonitor.TabPage.PageFactory.PageType.Custom)
                        {
                            result += (Convert.ToUInt32(t.Tag) | DisableMask_Hundreds).ToString("X2");
                            break;
                        }
                        break;
                    }
                }
                if (monitorCtrlUnit.GetCurProfiles().Count > 0)
                    result += (monitorCtrlUnit.GetCurProfiles().Count - 1).ToString("X2");

                result += nums;
                result += reservedValue;
            }
            return result;
        }

        private string ConvertMonitorNumbers()
        {
            string value = string.Empty;
            int Num = devCoordinator.GetMonitors();

            // Convert.ToByte throws OverflowException for values outside 0 to 255. Inside the try
            // block that leads to the catch path, and inside the catch it reaches the caller.
            value += Convert.ToByte(Num).ToString("X2");

            Num = devCoordinator.GetMonitorIndex();

            value += Convert.ToByte(Num).ToString("X2");
            return value;
        }

    }
}
