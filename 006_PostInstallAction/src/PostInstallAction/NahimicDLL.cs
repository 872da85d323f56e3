/*
 * Registers a DLL from the application's base directory silently with regsvr32, by writing
 * commands to a hidden cmd.exe through redirected standard input and waiting for that shell to
 * exit.
 */
using System;
using System.Diagnostics;

namespace PostInstallAction
{
    public class NahimicDll
    {
        public static string APPFolder = AppDomain.CurrentDomain.BaseDirectory;
        public static void Install()
        {
            using (Process pProcess = new Process())
            {
                pProcess.StartInfo.FileName = "cmd.exe";
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.StartInfo.RedirectStandardInput = true;
                pProcess.Start();
                // The path is quoted so a base directory containing spaces stays one argument. /s
                // suppresses regsvr32's message boxes, and its result is never checked.
                pProcess.StandardInput.WriteLine("regsvr32 /s \"" + APPFolder + "\\NAHIMICV3NSControl.dll\"");
                // Without "exit", cmd.exe would keep reading input and WaitForExit would not
                // return. There is no try/catch, so a start failure reaches the caller.
                pProcess.StandardInput.WriteLine("exit");
                pProcess.WaitForExit();
                pProcess.StandardInput.Close();
                pProcess.StandardOutput.Close();
            }
        }
    }
}
