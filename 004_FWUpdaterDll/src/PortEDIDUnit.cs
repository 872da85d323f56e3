/*
 * Finds the EDID file for each port in a folder. CheckPath picks the search for the port type and
 * reports success when that search returns a non-empty path. Each search looks only at the top
 * level of the folder and tests every file against the three names for its port. It returns the
 * first hit in the order Directory.GetFiles yields, which is not guaranteed to be sorted.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FWUpdaterDll
{
    class PortEDIDUnit
    {
        static List<string> HDMI0Format = new List<string> { "HDMI0.bin", "HDMI0.dat", "HDMI0.txt" };
        static List<string> HDMI1Format = new List<string> { "HDMI1.bin", "HDMI1.dat", "HDMI1.txt" };
        static List<string> DPFormat = new List<string> { "DP.bin", "DP.dat", "DP.txt" };
        static List<string> TYPECFormat = new List<string> { "TYPEC.bin", "TYPEC.dat", "TYPEC.txt" };

        /// <summary>
        /// filePath is always assigned; an unrecognised type leaves it empty and returns false.
        /// </summary>
        public static bool CheckPath(string path, PortEDIDType type, out string filePath)
        {
            filePath = string.Empty;
            switch (type)
            {
                case PortEDIDType.HDMI0:
                    filePath = SearchHDMI0File(path);
                    if(!string.IsNullOrEmpty(filePath))
                        return true;
                    break;
                case PortEDIDType.HDMI1:
                    filePath = SearchHDMI1File(path);
                    if (!string.IsNullOrEmpty(filePath))
                        return true;
                    break;
                case PortEDIDType.DP1:
                    filePath = SearchDPFile(path);
                    if (!string.IsNullOrEmpty(filePath))
                        return true;
                    break;
                case PortEDIDType.TYPEC:
                    filePath = SearchTYPECFile(path);
                    if (!string.IsNullOrEmpty(filePath))
                        return true;
                    break;
            }
            return false;
        }

        private static string SearchHDMI0File(string path)
        {
            // A missing folder gives an empty result rather than an exception from GetFiles.
            if (!Directory.Exists(path))
                return string.Empty;
            foreach (string subPath in Directory.GetFiles(path))
            {
                foreach (string format in HDMI0Format)
                {
                    // Matching is done on the whole path, lower-cased. For a folder edid holding
                    // Monitor_HDMI0.BIN, the path edid\monitor_hdmi0.bin contains hdmi0.bin, so it
                    // matches. GetFiles returns paths that begin with the folder, so a name found
                    // after it has an index above zero. A folder name that itself contains one of
                    // the names would make every file in it match.
                    if (subPath.ToLowerInvariant().IndexOf(format.ToLowerInvariant()) > 0)
                    {
                        return subPath;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Same search as SearchHDMI0File with the HDMI1 names; the DP and TYPEC searches differ
        /// only in their name lists.
        /// </summary>
        private static string SearchHDMI1File(string path)
        {
            if (!Directory.Exists(path))
                return string.Empty;
            foreach (string subPath in Directory.GetFiles(path))
            {
                foreach (string format in HDMI1Format)
                {
                    if (subPath.ToLowerInvariant().IndexOf(format.ToLowerInvariant()) > 0)
                    {
                        return subPath;
                    }
                }
            }
            return string.Empty;
        }
        private static string SearchDPFile(string path)
        {
            if (!Directory.Exists(path))
                return string.Empty;
            foreach (string subPath in Directory.GetFiles(path))
            {
                foreach (string format in DPFormat)
                {
                    if (subPath.ToLowerInvariant().IndexOf(format.ToLowerInvariant()) > 0)
                    {
                        return subPath;
                    }
                }
            }
            return string.Empty;
        }
        private static string SearchTYPECFile(string path)
        {
            if (!Directory.Exists(path))
                return string.Empty;
            foreach (string subPath in Directory.GetFiles(path))
            {
                foreach (string format in TYPECFormat)
                {
                    if (subPath.ToLowerInvariant().IndexOf(format.ToLowerInvariant()) > 0)
                    {
                        return subPath;
                    }
                }
            }
            return string.Empty;
        }
    }
}
