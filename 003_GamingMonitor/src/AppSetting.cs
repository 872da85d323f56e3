/*
 * Holds process-wide static state shared across the app: the main window handle, the EDID barcode,
 * folder paths, a UI resize factor, the first boot time, and startup flags that App.OnStartup sets
 * from command-line arguments and the manufacturer check.
 */
using System;

namespace GamingMonitor
{
    public class AppSetting
    {
        /// <summary>
        ///  設定視窗Handle.
        /// </summary>
        /// <param name="hwnd"></param>
        public static void SetWindowHandle(IntPtr hwnd) => windowHwnd = hwnd;
        /// <summary>
        /// 取得目前windowHWND.
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetWindowHandle() => windowHwnd;

        public static void SetBarCode(String EDID) => barCode = EDID; 

        public static String GetBarCode() => barCode;

        /// <summary>
        /// Built under the machine-wide common application data folder, so every user account on
        /// the machine shares the same settings location.
        /// </summary>
        public static readonly String SettingFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Creator Monitor";
        public static readonly String APPFolder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Starts at 1, meaning no scaling until other code changes it.
        /// </summary>
        public static double AppResizeFactor = 1;

        static string firstBootTime = String.Empty;

        public static void SetFirstBootTime(string time) => firstBootTime = time;

        public static string GetFirstBootTime() => firstBootTime;

        /// <summary>
        /// Save EDID barCode
        /// </summary>
        static String barCode = String.Empty;
        /// <summary>
        /// 是否透過外部的舊介面執行程式
        /// </summary>
        public static Boolean OnStart = false;
        /// <summary>
        /// 外部開啟App之後要應用哪一組Profile
        /// </summary>
        public static Int32 OnStartIndex = -1;

        public static Boolean OnAutoStart = false;

        /// <summary>
        /// Set to true by App.OnStartup when the WMI manufacturer matches one of the known
        /// prefixes.
        /// </summary>
        public static bool IsPELRAVELProduct = false;

        public static bool WaitToDoRefreshRate = false;

        /// <summary>
        /// Stays IntPtr.Zero until SetWindowHandle is called.
        /// </summary>
        static IntPtr windowHwnd = IntPtr.Zero;
    }
}
