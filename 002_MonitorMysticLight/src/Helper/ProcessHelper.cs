using System;
using System.Diagnostics;

namespace MonitorMysticLight.Helper
{
    class ProcessHelper
    {
        /// <summary>
        /// Starts the program in this program's folder. A failed start is ignored.
        /// </summary>
        public static void Launch(string filepath)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = false;
            startInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            startInfo.FileName = filepath;
            try
            {
                using (Process.Start(startInfo)) { }
            }
            catch { }
        }
    }
}
