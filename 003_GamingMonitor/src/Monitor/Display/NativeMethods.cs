/*
 * Declares the user32 and kernel32 entry points, structs and codes used to list display adapters,
 * read a display's modes and apply a new mode. DEVMODE is the record passed both ways, and
 * Initialize must run before it is handed to EnumDisplaySettings, EnumDisplaySettingsEx or
 * ChangeDisplaySettingsEx. An int from ChangeDisplaySettingsEx maps onto DisplayChangeResult, and
 * FormatMessage with FormatMessageFlags turns a system error number into text.
 */
using System;
using System.Runtime.InteropServices;

namespace GamingMonitor.Monitor.Display
{
    /// <summary>
    /// user32 and kernel32 calls that read and change the display modes.
    /// </summary>
    public static class SafeNativeMethods
    {
        /// <summary>
        /// This is the display form of the native wide-character DEVMODE: the printer and position
        /// union is laid out as its position and orientation branch. Field order and widths must
        /// match the native record exactly, or every later field is read at the wrong offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public ushort dmSpecVersion;
            public ushort dmDriverVersion;
            public ushort dmSize;
            public ushort dmDriverExtra;
            /// <summary>
            /// A bit mask that tells which of the later fields hold meaningful values. A mode
            /// change applies only the fields whose bits are set.
            /// </summary>
            public uint dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public uint dmDisplayOrientation;
            public uint dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public ushort dmLogPixels;
            public uint dmBitsPerPel;
            public uint dmPelsWidth;
            public uint dmPelsHeight;
            public uint dmDisplayFlags;
            /// <summary>
            /// The refresh rate of the mode in hertz, the field a refresh-rate change sets.
            /// </summary>
            public uint dmDisplayFrequency;
            public uint dmICMMethod;
            public uint dmICMIntent;
            public uint dmMediaType;
            public uint dmDitherType;
            public uint dmReserved1;
            public uint dmReserved2;
            public uint dmPanningWidth;
            public uint dmPanningHeight;

            /// <summary>
            /// Sets the size field, which the calls read before they fill the rest.
            /// </summary>
            public void Initialize()
            {
                // The string fields are given values so marshaling writes empty fixed-width
                // buffers instead of nulls. dmSize tells the API how much of the record it may
                // read and fill, and dmDriverExtra stays 0, so no driver-private bytes are
                // expected after it.
                dmDeviceName = string.Empty;
                dmFormName = string.Empty;
                dmSize = (ushort)Marshal.SizeOf(typeof(DEVMODE));
            }
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DisplayDevice
        {
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            public int StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool EnumDisplaySettingsEx(string deviceName, int modeNum, ref DEVMODE devMode, uint flags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool EnumDisplayDevices(string device, uint devNum, ref DisplayDevice displayDevice, uint flags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int ChangeDisplaySettingsEx(string deviceName, ref DEVMODE devMode, IntPtr hwnd, uint flags, IntPtr lParam);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint FormatMessage(FormatMessageFlags flags, uint source, uint messageId, uint languageId, out string buffer, uint size, uint arguments);
    }

    public static class NativeConstants
    {
        /// <summary>
        /// Passed as modeNum, this asks for the mode in use now rather than an entry of the mode
        /// list, whose indexes start at 0.
        /// </summary>
        public const int ENUM_CURRENT_SETTINGS = -1;
    }

    /// <summary>
    /// What ChangeDisplaySettingsEx returns (DISP_CHANGE_*).
    /// </summary>
    public enum DisplayChangeResult
    {
        /// <summary>
        /// Restart means the mode was accepted but takes effect only after the computer restarts.
        /// Every negative value is a failure and leaves the mode unapplied.
        /// </summary>
        Successful = 0,
        Restart = 1,
        Failed = -1,
        BadMode = -2,
        NotUpdated = -3,
        BadFlags = -4,
        BadParam = -5,
        BadDualView = -6
    }

    [Flags]
    public enum FormatMessageFlags : uint
    {
        /// <summary>
        /// These flags are combined for FormatMessage so that it looks up a system message, skips
        /// insert sequences, and has the system allocate the text buffer.
        /// </summary>
        FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x100,
        FORMAT_MESSAGE_IGNORE_INSERTS = 0x200,
        FORMAT_MESSAGE_FROM_SYSTEM = 0x1000
    }

    /// <summary>
    /// A display mode's rotation, as DEVMODE.dmDisplayOrientation gives it.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Quarter turns away from the default orientation, numbered as dmDisplayOrientation holds
        /// them.
        /// </summary>
        Default = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3
    }
}
