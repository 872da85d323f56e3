/*
 * Lets a window receive WM_DEVICECHANGE messages for HID device interfaces.
 * RegisterHidNotification is called once with the window handle. The window's message handler then
 * passes each such message's wParam to IsDeviceChanged, which keeps only arrivals and completed
 * removals. No state is kept between calls.
 */
namespace MonitorMicroKeyDetector.Helper
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Registers a window for HID device notifications and tells which WM_DEVICECHANGE codes mean
    /// that a device came or went.
    /// </summary>
    public static class MonitorDeviceHelper
    {
        public const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private static readonly Guid GUID_DEVINTERFACE_HID = new Guid("4D1E55B2-F16F-11CF-88CB-001111000030");

        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public short dbcc_name;
        }

        [DllImport("User32.dll")]
        private static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, ref DEV_BROADCAST_DEVICEINTERFACE NotificationFilter, int Flags);

        public static void RegisterHidNotification(IntPtr hwnd)
        {
            DEV_BROADCAST_DEVICEINTERFACE filter = new DEV_BROADCAST_DEVICEINTERFACE();
            // RegisterDeviceNotification reads the filter using this size, so it must be the
            // marshalled size of the whole struct.
            filter.dbcc_size = Marshal.SizeOf(filter);
            filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            filter.dbcc_classguid = GUID_DEVINTERFACE_HID;
            // Flag 0 means the notifications are posted to hwnd as window messages.
            RegisterDeviceNotification(hwnd, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        public static bool IsDeviceChanged(ref IntPtr wParam)
        {
            // Other codes, such as a removal still pending, give false.
            int eventType = wParam.ToInt32();
            return eventType == DBT_DEVICEARRIVAL || eventType == DBT_DEVICEREMOVECOMPLETE;
        }
    }
}
