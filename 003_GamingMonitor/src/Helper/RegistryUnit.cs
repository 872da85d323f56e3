using Microsoft.Win32;
using System;

namespace GamingMonitor.Helper
{
    /// <summary>
    /// The program's settings in the current user's registry, and the install folders of the
    /// lighting programs it starts.
    /// </summary>
    public class RegistryUnit
    {
        public static string path = @"Software\PELRAVEL\CreatorOSD";
        public static string hotkeyNameKey = "HotkeyEnabled";
        public static string MicroKeyPath = path + @"\MicroKey";
        public static string HotkeyPath = path + @"\Hotkey";
        private static string EDIDPath = path + @"\EDID";
        private static string registerNameKey = "Register";
        private static string DragonCenterPath = @"SOFTWARE\PELRAVEL\DragonCenter";
        private static string MysticLight3Path = @"SOFTWARE\PELRAVEL\MysticLight3";
        private static string installPathNameKey = "InstallPath";

        /// <summary>
        /// False, with an empty value, when the key or the value is missing.
        /// </summary>
        public static bool TryGetKeyValue(string keyname, string valueName, out string value)
        {
            value = string.Empty;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyname))
                {
                    object data = key == null ? null : key.GetValue(valueName);
                    if (data == null)
                        return false;
                    value = data.ToString();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void SetKeyValue(string keyname, string valueName, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyname))
            {
                key.SetValue(valueName, value);
            }
        }

        /// <summary>
        /// True once the registration reminder has been shown on this machine.
        /// </summary>
        public static bool GetRegisterEnabled()
        {
            string value;
            return TryGetKeyValue(path, registerNameKey, out value) && value == bool.TrueString;
        }

        public static void SetRegisterEnabled()
        {
            SetKeyValue(path, registerNameKey, bool.TrueString);
        }

        /// <summary>
        /// True when the server has already confirmed this bar code as registered.
        /// </summary>
        public static bool GetEDIDReg(string barCode)
        {
            string value;
            return !string.IsNullOrEmpty(barCode) && TryGetKeyValue(EDIDPath, barCode, out value) && value == bool.TrueString;
        }

        public static void SetEDIDReg(string barCode)
        {
            if (!string.IsNullOrEmpty(barCode))
                SetKeyValue(EDIDPath, barCode, bool.TrueString);
        }

        public static string GetDragonCenterPath()
        {
            return GetInstallPath(DragonCenterPath);
        }

        public static string GetMysticLight3Path()
        {
            return GetInstallPath(MysticLight3Path);
        }

        /// <summary>
        /// An empty string when the program is not installed.
        /// </summary>
        private static string GetInstallPath(string keyname)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyname))
                {
                    object data = key == null ? null : key.GetValue(installPathNameKey);
                    return data == null ? string.Empty : data.ToString();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
