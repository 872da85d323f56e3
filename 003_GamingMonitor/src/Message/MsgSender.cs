/*
 * Posts custom window messages to helper processes that it finds by window title, and starts those
 * helpers when they are not running. Each sender calls FindWindow with only a caption (class name
 * null) and posts only when a handle comes back, so a message for a window that is not open is
 * dropped with no error and no return value. PostMessage queues the message and returns without
 * waiting for it to be handled. Messages go to the window-detector title, the microkey-detector
 * title or this application's own caption GamingMonitorName. LaunchWinDetector starts each
 * detector executable, or posts ClientReady when that window already exists.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace GamingMonitor.Message
{
    public class MsgSender
    {
        /// <summary>
        /// These ids lie above WM_USER (0x0400), so they do not overlap system-defined messages.
        /// Each receiver tells them apart only by this number.
        /// </summary>
        public const int MonitorSelfEventMsg = 0x1297;      // msg that send to self
        public const int MonitorMsg = 0x1298;
        public const int MonitorChangeMsg = 0x1299; // msg that have monitor changed
        public const int MonitorToolMsg = 0x1300;

        public const string GamingMonitorName = "Creator OSD";

        /// <summary>
        /// ServerReady and ClientReady are sent as the wParam of MonitorMsg through Send.
        /// </summary>
        public const int ServerReady = 1;
        public const int ClientReady = 2;

        private const string WinDetectorTitle = "CreatorOSDWinDetector";

        private const int WM_CLOSE = 0x0010;
    
        /// <summary>
        /// The folder and file name are joined by plain concatenation, with no separator added
        /// between them.
        /// </summary>
        private static string WinDetectorName = AppSetting.APPFolder + @"CreatorOSDWindowDetector.exe";

        private const string SWinDetectorTitle = "MicrokeyDetector";

        private static string SWinDetectorName = AppSetting.APPFolder + @"CreatorMonitorMicroKeyDetector.exe";

        public const int ProcessPathMsg = 0x1296;

        public const int BtnDetectMsg = 0x1301;

        public const int ChangeIndexMsg = 0x1295;

        public const int ChangeSmartRGBTypeMsg = 0x1294;

        public const int EnableSmartRGBMsg = 0x1293;

        public const int UpdateSmartRGBLocMsg = 0x1292;

        public enum ToolMsg
        {
            DisplaySwitch = 1,
            OnScreenKeyBoard = 2
        }

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        private static extern Int32 PostMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        /// <summary>
        /// Posts with both parameters zero, so the receiver gets only the message id.
        /// </summary>
        public static void SendUpdateSmartRGBLocMsg()
        {
            IntPtr handle = FindWindow(null, SWinDetectorTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, UpdateSmartRGBLocMsg, 0, 0);
            }
        }

        public static void SendSwitchRGBTypeMsg(int wParam, int lParam)
        {
            IntPtr handle = FindWindow(null, SWinDetectorTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, ChangeSmartRGBTypeMsg, wParam, lParam);
            }
        }

        public static void SendEnableSmartRGBMsg(int wParam, int lParam)
        {
            IntPtr handle = FindWindow(null, SWinDetectorTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, EnableSmartRGBMsg, wParam, lParam);
            }
        }

        /// <summary>
        /// ChangeIndexMsg goes to the microkey detector window, not to the window detector.
        /// </summary>
        public static void SendSwitchMonitorMsg(int wParam, int lParam)
        {
            IntPtr handle = FindWindow(null, SWinDetectorTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, ChangeIndexMsg, wParam, lParam);
            }
        }

        public static void SendToSelfMsg(int wParam, int lParam)
        {
            IntPtr Creatorhandle = FindWindow(null, GamingMonitorName);
            if (!Creatorhandle.Equals(IntPtr.Zero))
            {
                PostMessage(Creatorhandle, MonitorSelfEventMsg, wParam, lParam);
            }
        }

        public static void SendToolMsg(int wParam, int lParam)
        {
            IntPtr handle = FindWindow(null, WinDetectorTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, MonitorToolMsg, wParam, lParam);
            }
        }

        /// <summary>
        /// value is carried in wParam, and lParam is always 0.
        /// </summary>
        public static void Send(int value)
        {
            IntPtr handle = FindWindow(null, WinDetectorTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, MonitorMsg, value, 0);
            }
        }

        /// <summary>
        /// With UseShellExecute false, filepath must name an executable, and it runs with the
        /// application's base directory as its working directory. The using block only releases the
        /// Process object at once. It neither waits for the program nor stops it. Any start
        /// failure, such as a missing file, is swallowed.
        /// </summary>
        public static void LaunchProcess(string filepath)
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

        /// <summary>
        /// The two lookups sit in separate try blocks, so a failure to start the first detector
        /// does not stop the second. In both else branches Send posts ClientReady to the
        /// window-detector title.
        /// </summary>
        public static void LaunchWinDetector()
        {
            try
            {
                IntPtr handle = FindWindow(null, WinDetectorTitle);
                if (handle.Equals(IntPtr.Zero))
                {
                    Process.Start(WinDetectorName);
                }
                else
                {
                    Send(ClientReady);
                }
            }
            catch (Exception)
            {
            }

            try
            {
                IntPtr handle = FindWindow(null, SWinDetectorTitle);
                if (handle.Equals(IntPtr.Zero))
                {
                    Process.Start(SWinDetectorName);
                }
                else
                {
                    Send(ClientReady);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks only the window-detector title. The microkey detector is not considered.
        /// </summary>
        public static bool FindDetector()
        {
            IntPtr handle = FindWindow(null, WinDetectorTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// WM_CLOSE asks the window to close. A true result means only that the message was queued,
        /// not that the window has closed.
        /// </summary>
        public static bool CheckWindowExistToClose(string windowName)
        {
            IntPtr handle = FindWindow(null, windowName);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, WM_CLOSE, 0, 0);
                return true;
            }
            return false;
        }
    }
}
