using System;
using System.Runtime.InteropServices;

namespace MonitorMysticLight.Helper
{
    class Win32Api
    {
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// dwFlags 0: session changes of this session only.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        public static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);

        /// <summary>
        /// Brings the window to the front and gives it the keyboard focus.
        /// </summary>
        public static void FocusWindow(IntPtr hWnd)
        {
            SetForegroundWindow(hWnd);
        }
    }
}
