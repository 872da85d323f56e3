using System;
using System.Runtime.InteropServices;

namespace MysticLightLibrary
{
    /// <summary>
    /// Posts window messages to the lighting controller, found by its window title. If the
    /// controller is not running, the message is dropped.
    /// </summary>
    public class MsgSender
    {
        private const string ControllerTitle = "PELRAVEL Creator MysticLight Controller";

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        private static extern Int32 PostMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        public static void Send(int msg, int value)
        {
            IntPtr handle = FindWindow(null, ControllerTitle);
            if (!handle.Equals(IntPtr.Zero))
            {
                PostMessage(handle, msg, value, 0);
            }
        }

        public static bool CheckWindowExist(string windowName)
        {
            return !FindWindow(null, windowName).Equals(IntPtr.Zero);
        }
    }
}
