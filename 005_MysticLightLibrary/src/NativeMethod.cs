/*
 * Reads the desktop's display scaling through GDI. It takes the screen device context, divides the
 * physical screen height by the logical one, and releases the context even if a call throws.
 */
using System;
using System.Runtime.InteropServices;

namespace MysticLightLibrary
{
    public class NativeMethod
    {
        /// <summary>
        /// GetDeviceCaps indexes: VERTRES is the logical height in pixels, DESKTOPVERTRES the
        /// physical height.
        /// </summary>
        private const int VERTRES = 10;
        private const int DESKTOPVERTRES = 117;

        [DllImport("User32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("User32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Physical over logical screen height: 1.5 at 150 % display scaling.
        /// </summary>
        public static double getScalingFactor()
        {
            IntPtr desktop = GetDC(IntPtr.Zero);
            try
            {
                // The cast makes the division floating point; integer division would give 1 at 150
                // % scaling.
                return (double)GetDeviceCaps(desktop, DESKTOPVERTRES) / GetDeviceCaps(desktop, VERTRES);
            }
            finally
            {
                ReleaseDC(IntPtr.Zero, desktop);
            }
        }
    }
}
