/*
 * Silently runs the setup program in the "reminder" folder under the application's base directory,
 * with the "/s" argument and no window. It waits for that program to finish, and any failure, such
 * as a missing setup.exe, is swallowed so the caller continues either way.
 */
using System;
using System.Diagnostics;

namespace PostInstallAction.Helper
{
    public class Tool
    {
        private static string AppFolder = AppDomain.CurrentDomain.BaseDirectory;

        public static void ReminderInstall()
        {
            using (Process pProcess = new Process())
            {
                try
                {
                    pProcess.StartInfo.FileName = AppFolder + "\\reminder\\setup.exe";
                    pProcess.StartInfo.Arguments = "/s";
                    pProcess.StartInfo.CreateNoWindow = true;
                    pProcess.StartInfo.UseShellExecute = false;
                    pProcess.StartInfo.RedirectStandardOutput = true;
                    pProcess.StartInfo.RedirectStandardInput = true;
                    pProcess.Start();
                    // "exit" is written to the redirected input before waiting. The redirected
                    // output is closed without being read.
                    pProcess.StandardInput.WriteLine("exit");
                    pProcess.WaitForExit();
                    pProcess.StandardInput.Close();
                    pProcess.StandardOutput.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
