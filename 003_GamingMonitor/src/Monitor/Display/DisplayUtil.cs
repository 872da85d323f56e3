/*
 * Reads the Windows display configuration through user32. QueryPaths asks for the buffer sizes of
 * the active paths and then fills those buffers. Query and QueryOutputTopology walk the returned
 * paths and, for each one, ask DisplayConfigGetDeviceInfo for the source name and the target name.
 * A path therefore yields a GDI device name, the monitor's friendly name and the connector
 * technology. FindDevice works apart from the paths: it walks the adapter outputs by index with
 * EnumDisplayDevices. Every struct here goes to native code by reference, so its field order and
 * sizes are what the calls read and write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Names the screens Windows drives: each GDI device name with the friendly name of the monitor
/// on it, and the connector the monitor is attached through (user32 display configuration).
/// </summary>
public static class DisplayUtil
{
    /// <summary>
    /// Laid out for EnumDisplayDevices. With CharSet.Unicode, each ByValTStr field is an inline
    /// UTF-16 buffer of SizeConst characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DisplayDevice
    {
        /// <summary>
        /// Must hold the struct's marshaled size before each enumeration call, and FindDevice sets
        /// it.
        /// </summary>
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

    /// <summary>
    /// Only the connector value the program compares against is named. Any other value the API
    /// writes still fits the uint base and appears as an unnamed number.
    /// </summary>
    public enum DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY : uint
    {
        DISPLAYCONFIG_OUTPUT_TECHNOLOGY_DISPLAYPORT_EXTERNAL = 10
    }

    public class DeviceOutputTopologyInfo
    {
        public string FriendlyName { get; set; }

        public DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY OutputTopology { get; set; }
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct LUID
    {
        public uint LowPart;
        public int HighPart;
    }

    /// <summary>
    /// One active path from a display source (a GDI view) to a target (a monitor connector). Its
    /// adapter ids and ids are what SourceName and TargetName send back to ask for names.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct DISPLAYCONFIG_PATH_INFO
    {
        public LUID sourceAdapterId;
        public uint sourceId;
        public uint sourceModeInfoIdx;
        public uint sourceStatusFlags;
        public LUID targetAdapterId;
        public uint targetId;
        public uint targetModeInfoIdx;
        public DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY outputTechnology;
        public uint rotation;
        public uint scaling;
        public uint refreshRateNumerator;
        public uint refreshRateDenominator;
        public uint scanLineOrdering;
        public int targetAvailable;
        public uint targetStatusFlags;
        public uint flags;
    }

    /// <summary>
    /// QueryDisplayConfig needs this array as its mode buffer. The mode union is kept as opaque
    /// words that nothing here reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct DISPLAYCONFIG_MODE_INFO
    {
        public uint infoType;
        public uint id;
        public LUID adapterId;
        public ulong mode0, mode1, mode2, mode3, mode4, mode5;
    }

    /// <summary>
    /// type chooses which record DisplayConfigGetDeviceInfo fills, and size must cover the whole
    /// request struct. adapterId and id pick the source or target.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct DISPLAYCONFIG_DEVICE_INFO_HEADER
    {
        public int type;
        public int size;
        public LUID adapterId;
        public uint id;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_SOURCE_DEVICE_NAME
    {
        public DISPLAYCONFIG_DEVICE_INFO_HEADER header;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string viewGdiDeviceName;
    }

    /// <summary>
    /// The target record carries both the connector technology and the monitor's friendly name, and
    /// callers here use both.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct DISPLAYCONFIG_TARGET_DEVICE_NAME
    {
        public DISPLAYCONFIG_DEVICE_INFO_HEADER header;
        public uint flags;
        public DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY outputTechnology;
        public ushort edidManufactureId;
        public ushort edidProductCodeId;
        public uint connectorInstance;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string monitorFriendlyDeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string monitorDevicePath;
    }

    /// <summary>
    /// Limits both configuration calls to paths in use, so outputs with nothing shown on them are
    /// left out.
    /// </summary>
    private const uint QDC_ONLY_ACTIVE_PATHS = 2;
    private const int DISPLAYCONFIG_DEVICE_INFO_GET_SOURCE_NAME = 1;
    private const int DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME = 2;

    [DllImport("user32.dll")]
    private static extern int GetDisplayConfigBufferSizes(uint flags, out uint numPathArrayElements, out uint numModeInfoArrayElements);

    [DllImport("user32.dll")]
    private static extern int QueryDisplayConfig(uint flags, ref uint numPathArrayElements, [Out] DISPLAYCONFIG_PATH_INFO[] pathArray,
        ref uint numModeInfoArrayElements, [Out] DISPLAYCONFIG_MODE_INFO[] modeInfoArray, IntPtr currentTopologyId);

    /// <summary>
    /// These are overloads: the struct type passed decides which request record is marshaled, and
    /// its header.type must agree with it.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern int DisplayConfigGetDeviceInfo(ref DISPLAYCONFIG_SOURCE_DEVICE_NAME deviceName);

    [DllImport("user32.dll")]
    private static extern int DisplayConfigGetDeviceInfo(ref DISPLAYCONFIG_TARGET_DEVICE_NAME deviceName);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern bool EnumDisplayDevices(string device, uint devNum, ref DisplayDevice displayDevice, uint flags);

    /// <summary>
    /// Finds the display adapter output with this GDI device name (for example \\.\DISPLAY1).
    /// </summary>
    public static bool FindDevice(string deviceName, ref DisplayDevice device)
    {
        DisplayDevice candidate = new DisplayDevice();
        // Set before the first call and set again after each miss, so the size field the call
        // checks is always in place.
        candidate.cb = Marshal.SizeOf(candidate);
        // Indexes 0, 1, 2 and on, with a null device name, enumerate the adapter outputs. The call
        // returns false past the last one, which ends the loop.
        for (uint id = 0; EnumDisplayDevices(null, id, ref candidate, 0); id++)
        {
            // Compared exactly with ==, so the name must match, case included, as Windows writes
            // it.
            if (candidate.DeviceName == deviceName)
            {
                device = candidate;
                return true;
            }
            candidate.cb = Marshal.SizeOf(candidate);
        }
        // When no output matches, device is left as it came in.
        return false;
    }

    /// <summary>
    /// GDI device name of each active screen, with the friendly name of its monitor.
    /// </summary>
    public static Dictionary<string, string> Query()
    {
        Dictionary<string, string> screens = new Dictionary<string, string>();
        foreach (DISPLAYCONFIG_PATH_INFO path in QueryPaths())
        {
            // Keyed by source name. If two paths share one source, as a cloned screen does, the
            // later path's friendly name replaces the earlier one, so the result can hold fewer
            // entries than there are paths.
            screens[SourceName(path)] = TargetName(path).monitorFriendlyDeviceName;
        }
        return screens;
    }

    /// <summary>
    /// Friendly name of each active screen's monitor with the connector it is attached through.
    /// </summary>
    public static List<DeviceOutputTopologyInfo> QueryOutputTopology()
    {
        List<DeviceOutputTopologyInfo> infos = new List<DeviceOutputTopologyInfo>();
        foreach (DISPLAYCONFIG_PATH_INFO path in QueryPaths())
        {
            DISPLAYCONFIG_TARGET_DEVICE_NAME target = TargetName(path);
            // One entry per path, in path order, with no merging, so a cloned source gives one
            // entry for each monitor.
            infos.Add(new DeviceOutputTopologyInfo() { FriendlyName = target.monitorFriendlyDeviceName, OutputTopology = target.outputTechnology });
        }
        return infos;
    }

    private static DISPLAYCONFIG_PATH_INFO[] QueryPaths()
    {
        uint pathCount, modeCount;
        // Any nonzero status returns an empty array, so the callers then report no screens.
        if (GetDisplayConfigBufferSizes(QDC_ONLY_ACTIVE_PATHS, out pathCount, out modeCount) != 0)
            return new DISPLAYCONFIG_PATH_INFO[0];
        // Sized from the first call. The query below writes into these arrays and rewrites both
        // counts.
        DISPLAYCONFIG_PATH_INFO[] paths = new DISPLAYCONFIG_PATH_INFO[pathCount];
        DISPLAYCONFIG_MODE_INFO[] modes = new DISPLAYCONFIG_MODE_INFO[modeCount];
        if (QueryDisplayConfig(QDC_ONLY_ACTIVE_PATHS, ref pathCount, paths, ref modeCount, modes, IntPtr.Zero) != 0)
            return new DISPLAYCONFIG_PATH_INFO[0];
        // Trims to the count QueryDisplayConfig returned, which can be lower than the size first
        // asked for. This keeps zeroed trailing structs from reaching the name lookups.
        Array.Resize(ref paths, (int)pathCount);
        return paths;
    }

    private static string SourceName(DISPLAYCONFIG_PATH_INFO path)
    {
        DISPLAYCONFIG_SOURCE_DEVICE_NAME source = new DISPLAYCONFIG_SOURCE_DEVICE_NAME();
        // Asks for the source name using the path's source adapter and id. The result is a GDI
        // view name such as \\.\DISPLAY1, the form FindDevice compares against.
        source.header.type = DISPLAYCONFIG_DEVICE_INFO_GET_SOURCE_NAME;
        source.header.size = Marshal.SizeOf(source);
        source.header.adapterId = path.sourceAdapterId;
        source.header.id = path.sourceId;
        DisplayConfigGetDeviceInfo(ref source);
        return source.viewGdiDeviceName;
    }

    private static DISPLAYCONFIG_TARGET_DEVICE_NAME TargetName(DISPLAYCONFIG_PATH_INFO path)
    {
        DISPLAYCONFIG_TARGET_DEVICE_NAME target = new DISPLAYCONFIG_TARGET_DEVICE_NAME();
        // Mirrors the source request but uses the path's target adapter and id. The whole struct
        // is returned so each caller picks the name or the connector.
        target.header.type = DISPLAYCONFIG_DEVICE_INFO_GET_TARGET_NAME;
        target.header.size = Marshal.SizeOf(target);
        target.header.adapterId = path.targetAdapterId;
        target.header.id = path.targetId;
        DisplayConfigGetDeviceInfo(ref target);
        return target;
    }
}
