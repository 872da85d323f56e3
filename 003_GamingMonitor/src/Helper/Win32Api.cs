using System;
using System.Runtime.InteropServices;

namespace GamingMonitor.Helper
{
    /// <summary>
    /// Finds another program's window by its title and posts it a message.
    /// </summary>
    public class Win32Api
    {
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
    }
}
