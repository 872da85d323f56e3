using System;
using System.Diagnostics;

namespace GamingMonitor
{
    /// <summary>
    /// Starts the product registration reminder (installed beside the program, not part of this
    /// code base) for the monitor with this bar code.
    /// </summary>
    public class PELRAVELReminderLauncher
    {
        private static string ReminderName = AppSetting.APPFolder + @"reminder\PELRAVELReminder.exe";

        public static void Launch(string barCode)
        {
            try
            {
                Process.Start(ReminderName, barCode);
            }
            catch (Exception)
            {
            }
        }
    }
}
