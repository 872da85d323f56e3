/*
 * Reads hardware identity through WMI queries. It returns the name of the first CIM_Product
 * instance, and a subsystem value parsed from a controller's PCI device ID.
 * XTUDriverPELRAVEL.CheckSupport compares values of this kind with its table.
 */
using System;
using System.Linq;
using System.Management;

namespace PostInstallAction
{
    class Win32Utility
    {
        /// <summary>
        /// Takes only the first CIM_Product instance's Name and returns an empty string when the
        /// query yields nothing. WMI errors are not caught.
        /// </summary>
        public static string GetCurrentModelName()
        {
            string modelName = string.Empty;
            using (ManagementObjectSearcher win32ProductManagementObjectSearcher = new ManagementObjectSearcher("Select * from CIM_Product"))
            {
                foreach (ManagementObject win32Product in win32ProductManagementObjectSearcher.Get())
                {
                    modelName = win32Product["Name"].ToString();
                    break;
                }
            }

            return modelName;
        }

        /// <summary>
        /// Returns the text after "subsys_" from the first lowercased controller DeviceID
        /// containing "ven_8086" after position 0. If none matches, the last controller's ID is
        /// used instead. For "pci\\ven_8086&amp;dev_a102&amp;subsys_79981462&amp;rev_31" the
        /// segments are split on '&amp;' and "79981462" is returned. With no "subsys_" segment, the
        /// whole lowercased ID comes back. On an exception, whatever deviceID held so far is
        /// returned.
        /// </summary>
        public static string GetCurrentSSID()
        {
            string ssidKeyWord = "subsys_";
            string deviceID = string.Empty;
            try
            {
                using (ManagementObjectSearcher win32ControllerManagementObjectSearcher = new ManagementObjectSearcher("Select * from CIM_Controller"))
                {
                    foreach (ManagementObject win32Controller in win32ControllerManagementObjectSearcher.Get())
                    {
                        deviceID = win32Controller["DeviceID"].ToString();
                        deviceID = deviceID.ToLowerInvariant();
                        if (deviceID.IndexOf("ven_8086") > 0)
                        {
                            break;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(deviceID))
                {
                    string[] segments = deviceID.Split('&');
                    foreach (string segment in segments)
                    {
                        if (segment.IndexOf(ssidKeyWord) >= 0)
                        {
                            deviceID = segment.Substring(ssidKeyWord.Length, segment.Length - ssidKeyWord.Length);
                            break;
                        }
                    }
                }

            }
            catch
            {
            }
            return deviceID;
        }

    }
}
