// Stand-in for the outside helper library (not in this code base): tells which Windows version the program runs on.
using System;

namespace GamingOSDLiteLibrary.Helper
{
    public static class OSVersionHelper
    {
        public enum KnownOS
        {
            Other,
            WindowsVista,
            Windows7
        }

        public static KnownOS GetOSVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            if (os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 0)
                return KnownOS.WindowsVista;
            if (os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 1)
                return KnownOS.Windows7;
            return KnownOS.Other;
        }
    }
}
