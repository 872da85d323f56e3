namespace MonitorMicroKeyDetector.Helper
{
    using System.Diagnostics;
    using System.Security.Principal;
    using System.Windows.Forms;

    public static class AdminHelper
    {
        public static bool IsAdmin()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Starts this program as administrator with "-Admin index", so the new copy hands the key
        /// press on. A declined elevation prompt is swallowed.
        /// </summary>
        public static void RestartElevated(int index)
        {
            ProcessStartInfo proc = new ProcessStartInfo();
            proc.UseShellExecute = true;
            proc.WorkingDirectory = System.Environment.CurrentDirectory;
            proc.FileName = Application.ExecutablePath;
            proc.Arguments = "-Admin " + index;
            proc.Verb = "runas";
            try
            {
                Process.Start(proc);
            }
            catch
            {
            }
        }
    }
}
