using GamingMonitor.MutilLanguage;
using MonitorMysticLight.Helper;
using MysticLightLibrary;
using System.Threading;
using System.Windows;

namespace MonitorMysticLight
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        public static Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            string appName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            bool isNew;
            // Named after the assembly and created already owned, so a second launch sees isNew
            // false. The static field keeps the mutex for the whole process lifetime.
            mutex = new Mutex(true, appName, out isNew);
            if (!isNew)
            {
                // The running copy brings its window forward on ActiveAPP.
                Win32Api.PostMessage(Win32Api.FindWindow(null, "Creator MysticLight"), (int)LEDMsg.WinMsg.ActiveAPP, 0, 0);
                Shutdown();
                return;
            }
            LanguageProvider.Init();
            base.OnStartup(e);
        }
    }
}
