/*
 * Starts the True Color Calibration program from one fixed install path. If a window titled
 * "Creator MysticLight" exists, it posts that window message 0x1290 instead and starts nothing.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.IO;

using GamingMonitor.Helper;

namespace GamingMonitor.Monitor.TrueColor
{
    class ProcessUtility
    {
        private string truecolorInstallPath = @"C:\Program Files\Portrait Displays\True Color Calibration\TrueColorCalibration.exe";

        public bool CheckAppInstalled()
        {
            // Only this fixed path is checked, so an installation anywhere else reports as not
            // installed.
            if (File.Exists(truecolorInstallPath))            
                return true;            
            return false;
        }

        public void LaunchApp()
        {
            IntPtr handle = Win32Api.FindWindow(null, "Creator MysticLight");
            if (handle == IntPtr.Zero)
            {
                // The using block releases the Process object right after Start. The launched
                // program keeps running.
                using (Process trueColor = new Process())
                {
                    trueColor.StartInfo.FileName = truecolorInstallPath;
                    trueColor.Start();
                }
            }
            else
                Win32Api.PostMessage(handle, 0x1290, 0, 0);
        }
    }
}
