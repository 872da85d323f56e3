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
            ProcessStartInfo pri = new ProcessStartInfo();
            pri.UseShellExecute = false;
            pri.CreateNoWindow = false;
            pri.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            pri.FileName = filepath;
            try
            {
                using (Process.Start(pri)) { }
            }
            catch { }
        }
    }
}
