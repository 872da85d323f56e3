/*
 * Starts the WPF application. It warns on Windows Vista or 7, and flags the machine when the WMI
 * computer-system manufacturer matches known prefixes. A named mutex keeps only one instance
 * running. It then initializes the language and setting providers and turns command-line switches
 * into AppSetting flags before the base startup runs. On exit and on session end the profile
 * editor is saved, except on exit of a duplicate instance that shut itself down.
 */
using GamingMonitor.MutilLanguage;
using GamingMonitor.TabPage.Profile;
using System;
using System.Threading;
using System.Windows;
using System.Management;
using System.Security.Principal;
using GamingMonitor.Helper;
using System.Globalization;
using GamingOSDLiteLibrary.Helper;

namespace GamingMonitor
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created already owned in OnStartup and named after the assembly; the static field keeps
        /// it referenced for the life of the process so the single-instance lock holds.
        /// </summary>
        public static Mutex mutex;
        /// <summary>
        /// 收到關機訊息後，是否已經進入關機程序
        /// </summary>
        public static bool IsShutdown = false;

        ProfileEditor editor = ProfileEditor.GetInstance();

        protected override void OnStartup(StartupEventArgs e)
        {
            switch (OSVersionHelper.GetOSVersion())
            {
                case OSVersionHelper.KnownOS.WindowsVista:
                case OSVersionHelper.KnownOS.Windows7:
                    {
                        MessageBox.Show("Some features of CreatorOSD are not compatible with Windows 7", "Warning");
                    }
                    break;
                default:
                    break;
            }

            string appName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            if (CheckBiosInfo())
            {
                AppSetting.IsPELRAVELProduct = true;
            }
            bool isNew;
            // isNew comes back false when another process already owns a mutex of this name,
            // meaning an instance is already running.
            mutex = new Mutex(true, appName, out isNew);
            if (!isNew)
            {
                // The duplicate asks the window titled "Creator OSD" to activate, then sets
                // IsShutdown before Shutdown so OnExit skips saving the profile.
                Win32Api.PostMessage(Win32Api.FindWindow(null, "Creator OSD"), (int)MysticLightLibrary.LEDMsg.WinMsg.ActiveAPP, 0, 0);
                IsShutdown = true;
                Shutdown();
                return;
            }
            LanguageProvider.Init();
            SettingProvider.Init();
            // The en-US culture fixes the calendar and digits, so the stored value is always an
            // eight-digit year-month-day string whatever the user's culture.
            AppSetting.SetFirstBootTime(System.DateTime.Now.ToString("yyyyMMdd", new System.Globalization.CultureInfo("en-US")));

            if (e.Args!=null)
            {
                // Only two shapes are recognized: "-key N" selects profile index N, and a lone
                // "-autostart"; any other argument count or text is ignored. Convert.ToInt32
                // throws if N is not an integer.
                if (e.Args.Length == 2)
                {
                    if (e.Args[0].Equals("-key"))
                    {
                        AppSetting.OnStart = true;
                        AppSetting.OnStartIndex = Convert.ToInt32(e.Args[1]);
                    }
                }
                else if (e.Args.Length == 1)
                {
                    if (e.Args[0].Equals("-autostart"))
                    {
                        AppSetting.OnAutoStart = true;
                    }
                }
            }

            base.OnStartup(e);
        }
        /// <summary>
        /// 系統管理員權限或是標準權限
        /// </summary>
        /// <returns></returns>
        public static bool IsAdmin()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Returns true when the manufacturer starts with one of the three prefixes, compared
        /// case-insensitively; a null manufacturer gives false.
        /// </summary>
        bool CheckBiosInfo()
        {
            string bios = GetBiosInfo();
            if(bios == null)
            {
                return false;
            }
            else
            {
                string check = bios.ToUpperInvariant();
                if (check.StartsWith("MICRO-STAR", true, null) || check.StartsWith("MICRO STAR", true, null) || check.StartsWith("PELRAVEL", true, null))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        string GetBiosInfo()
        {
            EnumerationOptions enumer = new EnumerationOptions();
            enumer.ReturnImmediately = true;
            enumer.Rewindable = false;
            // Queries CIM_ComputerSystem and returns the Manufacturer of the first object whose
            // property reads without throwing; a failing object is skipped, and null is returned
            // when no object succeeds.
            ManagementObjectSearcher wmiBios = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM CIM_ComputerSystem", enumer);
            foreach (ManagementObject system in wmiBios.Get())
            {
                try
                {
                    return system.GetPropertyValue("Manufacturer").ToString();
                }
                catch
                {

                }
            }

            return null;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Skips the save for a duplicate instance, which never loaded settings and exits
            // straight from OnStartup.
            if(!IsShutdown)
                editor.Save();
            base.OnExit(e);
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            // The profile is saved on every session end; Cancel is reset to false before the base
            // call so the logoff or shutdown is not blocked.
            e.Cancel = true;

            editor.Save();

            e.Cancel = false;
            base.OnSessionEnding(e);
        }
    }
}
