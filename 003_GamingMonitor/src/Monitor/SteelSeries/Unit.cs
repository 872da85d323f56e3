/*
 * Looks for the SteelSeries Engine 3 client under the 64-bit Program Files folder, then the 32-bit
 * one, and starts it. CheckAppInstalled must return true before LaunchApp is called, because it
 * records the found path. Otherwise FileName is empty and Process.Start throws
 * InvalidOperationException.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace GamingMonitor.Monitor.SteelSeries
{
    public class Unit
    {
        private string programFiles = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
        private string programFilesX86 = Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%");
        /// <summary>
        /// Starts with a backslash because it is appended directly to the expanded folder path.
        /// </summary>
        private string installPath = @"\SteelSeries\SteelSeries Engine 3\SteelSeriesEngine3Client.exe";
        private string mysticlightPath = AppSetting.APPFolder + @"\MysticLight\NuLEDDEMO_Test.exe";
        private string currentPath = string.Empty;

        public bool CheckAppInstalled()
        {            
            if (File.Exists(programFiles + installPath))
            {
                currentPath = programFiles + installPath;
                return true;
            }
            if (File.Exists(programFilesX86 + installPath))
            {
                currentPath = programFilesX86 + installPath;
                return true;
            }
            return false;
        }

        public void LaunchApp()
        {
            // Disposing releases only the Process object. The started client keeps running.
            using (Process app = new Process())
            {
                app.StartInfo.FileName = currentPath;
                app.Start();
            }
        }
    }
}
