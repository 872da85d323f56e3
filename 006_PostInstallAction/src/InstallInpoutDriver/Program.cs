/*
 * Stops groups of running monitor-utility processes by name, and first relaunches itself through
 * an elevation prompt when not running as an administrator. With no arguments it stops all four
 * groups. A first argument of "-p", "-c", "-g" or "-d" stops one group, and any other first
 * argument stops nothing. Each group method calls killProcess once per process name and ignores
 * the result, so a name that cannot be stopped does not halt the rest of the group.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Security.Principal;

namespace InstallInpoutDriver
{
    class Program
    {
        static void Main(string[] args)
        {
            // The non-elevated instance only starts the elevated copy and returns. If the prompt
            // is declined, the failure is swallowed in RestartElevated and no process is stopped.
            if (!IsAdmin())
            {
                RestartElevated();
                return;
            }

            // With no arguments, all four groups are stopped in this order.
            if (args == null || args.Length == 0)
            {
                KillProcess_PI();
                KillProcess_CreatorOSD();
                KillProcess_GamingOSD();
                KillProcess_DisplayKit();
                return;
            }
            // Only args[0] is checked, and string.Equals is ordinal and case-sensitive, so "-P"
            // matches no branch and extra arguments are ignored.
            if (args != null && args.Length > 0 && args[0].Equals("-p"))
            {
                KillProcess_PI();
                return;
            }
            if (args != null && args.Length > 0 && args[0].Equals("-c"))
            {
                KillProcess_CreatorOSD();
                return;
            }
            if (args != null && args.Length > 0 && args[0].Equals("-g"))
            {
                KillProcess_GamingOSD();
                return;
            }
            if (args != null && args.Length > 0 && args[0].Equals("-d"))
            {
                KillProcess_DisplayKit();
                return;
            }
        }

        /// <summary>
        /// Some names, such as MNTOnlineRegister, appear in several groups. Repeating them is
        /// harmless because killProcess returns true when no such process is running.
        /// </summary>
        static void KillProcess_CreatorOSD()
        {
            killProcess("CreatorOSD");
            killProcess("CreatorOSDWindowDetector");
            killProcess("CreatorMonitorMicroKeyDetector");
            killProcess("CreatorMysticLight");
            killProcess("CreatorMysticLightController");
            killProcess("MNTOnlineRegister");
        }

        static void KillProcess_GamingOSD()
        {
            killProcess("GamingOSD");
            killProcess("MonitorMysticLight");
            killProcess("WindowDetector");
            killProcess("MonitorMicroKeyDetector");
            killProcess("MysticLightController");
            killProcess("WeatherDetector");
            killProcess("MNTOnlineRegister");
        }

        static void KillProcess_PI()
        {
            killProcess("ProductivityIntelligence");
            killProcess("ErgoOSDWindowDetector");
            killProcess("ErgoMonitorMicroKeyDetector");
            killProcess("CreatorMysticLight");
            killProcess("CreatorMysticLightController");
            killProcess("MNTOnlineRegister");
        }

        static void KillProcess_DisplayKit()
        {
            killProcess("PELRAVELDisplayKit");
            killProcess("mWinDetector");
        }

        /// <summary>
        /// Reports whether the current process token is in the built-in Administrators role. Under
        /// UAC, a non-elevated administrator token is not reported as being in that role.
        /// </summary>
        public static bool IsAdmin()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Starts a new copy of this executable with the "runas" verb and does not wait for it. The
        /// verb only takes effect because UseShellExecute is true.
        /// </summary>
        public static void RestartElevated()
        {
            // Launch itself as administrator
            ProcessStartInfo proc = new ProcessStartInfo();
            proc.UseShellExecute = true;
            proc.CreateNoWindow = true;
            proc.WorkingDirectory = Environment.CurrentDirectory;
            proc.FileName = Process.GetCurrentProcess().MainModule.FileName;
            // Re-quotes each original argument, so running with -p gives the Arguments string
            // "\"-p\"", and the elevated copy sees the same args[0].
            proc.Arguments = string.Join(" ", Environment.GetCommandLineArgs().Skip(1).Select(arg => "\"" + arg + "\""));
            proc.Verb = "runas";
            // Any start failure, including a declined elevation prompt, is swallowed. The caller
            // cannot tell whether the elevated copy ran.
            try
            {
                Process.Start(proc);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Returns true when no process with this name, given without ".exe", is found, or when
        /// none is found again right after Kill. It returns false when any remain or when listing
        /// or killing throws. There is no wait between Kill and the recheck.
        /// </summary>
        static bool killProcess(string procName)
        {
            bool result = false;
            if (String.IsNullOrWhiteSpace(procName))
            {
                return result;
            }
            try
            {
                var procs = Process.GetProcessesByName(procName);
                if (procs != null && procs.Length > 0)
                {
                    foreach (var proc in procs)
                        proc.Kill();

                    procs = Process.GetProcessesByName(procName);
                    if (procs == null || procs.Length == 0)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Starts the file through the shell with the given argument string and blocks until it
        /// exits. Any exception is swallowed.
        /// </summary>
        public static void LaunchWithArg(string filepath, string argStr)
        {
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = filepath;
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.RedirectStandardOutput = false;
                    p.StartInfo.RedirectStandardInput = false;
                    p.StartInfo.Arguments = argStr;
                    p.Start();
                    p.WaitForExit();
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
