/*
 * Looks up a top-level window by its exact title and posts a custom message to it. Also holds the
 * window titles and private message ids shared between this detector and other processes.
 */
namespace MonitorMicroKeyDetector
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Contains functions for sending message
    /// </summary>
    public class MsgSender
    {
        //Window title
        public const string SWinTtle = "MicrokeyDetector";
        //-------------- OSD Message ------------------
        //Window title
        public const string GamingMonitorName = "Gaming OSD";
        public const string CreatorMonitorName = "Creator OSD";

        //Comman define
        public const int BtnDetectMsg = 0x1301;
        /// <summary>
        /// These ids lie above WM_USER (0x0400) and mean something only to windows that check for
        /// them; ChangeIndexMsg is the one that MicrokeyDetector.DefWndProc handles.
        /// </summary>
        public const int ChangeIndexMsg = 0x1295;
        public const int ChangeSmartRGBTypeMsg = 0x1294;
        public const int EnableSmartRGBMsg = 0x1293;
        public const int UpdateSmartRGBLocMsg = 0x1292;

        [DllImport("User32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll")]
        private static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Send message
        /// </summary>
        /// <param name="windowName"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        public static void Send(string windowName, int wParam, int lParam)
        {
            // A null class name matches any window class, and nothing is sent if no window has
            // this title; the message is always BtnDetectMsg, and PostMessage returns without
            // waiting for it to be processed.
            IntPtr hFindWnd = FindWindow(null, windowName);
            if (!hFindWnd.Equals(IntPtr.Zero))
            {
                PostMessage(hFindWnd, MsgSender.BtnDetectMsg, wParam, lParam);
            }
        }
    }
}
