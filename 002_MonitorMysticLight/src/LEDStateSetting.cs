using System;
using System.Collections.Generic;
using Microsoft.Win32;
using MysticLightLibrary;
using MysticLightLibrary.Command;

namespace MonitorMysticLight
{
    /// <summary>
    /// The lighting state kept in HKCU\Software\PELRAVEL\CreatorMysticLight, shared with the
    /// lighting controller and the OSD program, which reads DeviceCount, IndexOfDevice and
    /// LEDMode. Values are strings; the LED colours of each device version are kept in a subkey
    /// named after the version, one value per LED number.
    /// </summary>
    public static class LEDStateSetting
    {
        private const string RegistryPath = @"Software\PELRAVEL\CreatorMysticLight";
        private const string DefaultColor = "#FFFF0000";

        /// <summary>
        /// The current device's LED colours as "#AARRGGBB", keyed by LED number "1", "2", ... in
        /// ascending order.
        /// </summary>
        public static Dictionary<string, string> LEDNumList = new Dictionary<string, string>();

        public static int GetMode()
        {
            return Convert.ToInt32(GetValue("LEDMode", ((int)LEDMsg.CmdMode.Static).ToString()));
        }

        public static void SetMode(int mode)
        {
            SetValue("LEDMode", mode.ToString());
        }

        public static int GetLedNum()
        {
            return Convert.ToInt32(GetValue("LEDNumber", "1"));
        }

        public static void SetLedNumber(string lednumber)
        {
            SetValue("LEDNumber", lednumber);
        }

        /// <summary>
        /// Written by the lighting controller.
        /// </summary>
        public static string GetDeviceCount()
        {
            return GetValue("DeviceCount", "0");
        }

        /// <summary>
        /// The 0-based index of the selected monitor, written by the lighting controller.
        /// </summary>
        public static string GetCurrentDeviceIndex()
        {
            return GetValue("IndexOfDevice", "0");
        }

        /// <summary>
        /// A NuvotonVer name; Default until the lighting controller finds a device.
        /// </summary>
        public static string GetDeviceCommandVer()
        {
            return GetValue("DeviceCommandVer", NuvotonVer.Default.ToString());
        }

        public static void SetDeviceCommandVer(string ver)
        {
            SetValue("DeviceCommandVer", ver);
        }

        public static void SetDragonShieldLightEnable(bool enable)
        {
            SetValue("DragonShieldLightEnable", enable.ToString());
        }

        public static bool GetColorSelectAll()
        {
            return Convert.ToBoolean(GetValue("ColorSelectAll", bool.TrueString));
        }

        public static void SetColorSelectAll(bool selectAll)
        {
            SetValue("ColorSelectAll", selectAll.ToString());
        }

        /// <summary>
        /// Stores LEDNumList as the colours of the given device version.
        /// </summary>
        public static void SaveLEDNumList(string deviceVer)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath + "\\" + deviceVer))
            {
                foreach (var item in LEDNumList)
                {
                    key.SetValue(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Refills LEDNumList with one entry per LED of the current device version: its stored
        /// colour, or the default one. A version with no command builder has no LEDs.
        /// </summary>
        public static void SyncLEDNumberListData()
        {
            string ver = GetDeviceCommandVer();
            NuvotonCmdBase command = NuvotonCmdUtil.GetNuvCommand((int)NuvotonCmdUtil.GetType(ver));
            LEDNumList.Clear();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath + "\\" + ver))
            {
                for (int lednumber = 1; command != null && lednumber <= command.LEDCount; lednumber++)
                {
                    LEDNumList[lednumber.ToString()] = key?.GetValue(lednumber.ToString())?.ToString() ?? DefaultColor;
                }
            }
        }

        /// <summary>
        /// Drops the stored colours of the current device version, so that every LED has the
        /// default colour again.
        /// </summary>
        public static void RestoreDefaultColor()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RegistryPath + "\\" + GetDeviceCommandVer(), false);
            SyncLEDNumberListData();
        }

        private static string GetValue(string name, string defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
            {
                return key?.GetValue(name)?.ToString() ?? defaultValue;
            }
        }

        private static void SetValue(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
            {
                key.SetValue(name, value);
            }
        }
    }
}
