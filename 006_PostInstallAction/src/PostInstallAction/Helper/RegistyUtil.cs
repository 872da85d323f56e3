/*
 * Holds registry path and value-name strings under a Software key, and deletes a whole subkey tree
 * below a key in HKEY_LOCAL_MACHINE, reporting failure through a bool.
 */
using Microsoft.Win32;

namespace PostInstallAction.Helper
{
    public class RegistyUtil
    {
        public static readonly string WMIHookSubKeyName = @"Software\PELRAVEL\WMIHookBtnFn";

        public static string path = @"Software\PELRAVEL";
        public static string ChipTypeKeyValue = @"ChipType";
        public static string ModeNameKeyValue = @"ModelName";
        public static string OverClockingKeyValue = @"OverClocking";
        public static string CreatorOSDValueName = @"ErgoMonitor";

        /// <summary>
        /// Returns true when keyname does not exist, because nothing is attempted. It returns false
        /// only when DeleteSubKeyTree throws, for example when deleteName is not present. Errors
        /// from opening the key for writing are not caught here.
        /// </summary>
        public static bool TryDeleteMachineKeyValue(string keyname, string deleteName)
        {
            bool result = true;
            using (RegistryKey rKey = Registry.LocalMachine.OpenSubKey(keyname,true))
            {
                if (rKey != null)
                {
                    try
                    {
                        rKey.DeleteSubKeyTree(deleteName);
                    }
                    catch (System.Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                        result = false;
                    }
                }
            }
            return result;
        }

    }
}
