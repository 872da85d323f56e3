/*
 * Finds the attached screens whose queried name contains one of MonitorHelper.MonitorModel's
 * strings, switches them to their fastest refresh rate at the current resolution, restores them,
 * and answers UI checks about their rates and support. DisplayController keeps per-instance state:
 * CheckOptimizedRefreshRateSupported fills MonitorRefreshRate with a target frequency and flags
 * per device, OptimizeRefreshRate or OnStartOptimizeRefreshRate reads it and records the devices
 * it handles in SetDeviceNameList, and RestoreRefreshRate walks that list. DisplayManager wraps
 * the Win32 EnumDisplaySettingsEx and ChangeDisplaySettingsEx calls and keeps, in static fields,
 * the first mode seen per device so a restore can reapply it. Results reach the UI through OnSet,
 * whose sender is the boxed bool outcome and whose event data is null.
 */
using MonitorControlLibrary.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using static DisplayUtil;

namespace GamingMonitor.Monitor.Display
{
    public class DisplayController
    {
        private static DisplayController instance = null;

        /// <summary>
        /// Raised with the outcome boxed as the sender (true or false) and null event data; each
        /// raise checks for subscribers first, so nothing happens when no one listens.
        /// </summary>
        public event EventHandler OnSet;

        private Dictionary<string, DisplaySettings> MonitorSettingList = new Dictionary<string, DisplaySettings>();

        /// <summary>
        /// Device names chosen by the last optimize call; RestoreRefreshRate walks this list, so it
        /// must name the devices passed to SetDisplayRefreshrate.
        /// </summary>
        private List<string> SetDeviceNameList = new List<string>();

        /// <summary>
        /// Obtained once, when the controller is built; it sends the refresh-rate command after all
        /// devices are switched.
        /// </summary>
        private RefreshRateHandler settingMessager = RefreshRateHandler.GetInstance();

        /// <summary>
        /// Keyed by the upper-cased device name: Item1 is the highest frequency found at the
        /// current resolution and Item2 the display flags of that mode. Only
        /// CheckOptimizedRefreshRateSupported fills it, and an entry of (0, 0) means no mode was
        /// recorded.
        /// </summary>
        private Dictionary<string, Tuple<int, int>> MonitorRefreshRate = new Dictionary<string, Tuple<int, int>>();

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call; the public constructor can still build separate instances, each with its own
        /// lists.
        /// </summary>
        public static DisplayController GetInstance()
        {
            if (instance == null)
                instance = new DisplayController();
            return instance;
        }

        public DisplayController()
        { }

        /// <summary>
        /// 取得所有螢幕Div DevicesName
        /// </summary>
        /// <returns></returns>
        private static List<DisplayDevice> GetDevicesFromAllScreens()
        {
            List<DisplayDevice> deviceList = new List<DisplayDevice>();
            foreach (Screen screen in Screen.AllScreens)
            {
                // FindDevice fills deviceScreen through ref and reports whether the screen's
                // device name was found.
                DisplayDevice deviceScreen = new DisplayDevice();
                // Screens FindDevice cannot resolve are left out, so the list can be shorter than
                // Screen.AllScreens.
                if (DisplayUtil.FindDevice(screen.DeviceName, ref deviceScreen))
                {
                    deviceList.Add(deviceScreen);
                }
            }
            return deviceList;
        }

        public void OptimizeRefreshRate()
        {
            try
            {
                List<DisplayDevice> deviceList = GetDevicesFromAllScreens();

                // Maps each device name to the name matched against the model strings; a screen
                // missing from it makes the indexer below throw, which the catch turns into
                // OnSet(false).
                Dictionary<string, string> screenDictionary = DisplayUtil.Query();

                SafeNativeMethods.DEVMODE dm = new SafeNativeMethods.DEVMODE();
                dm.Initialize();

                // Cleared first so the list names only the screens found by this call; screens
                // switched earlier but not found now drop out of what RestoreRefreshRate restores.
                SetDeviceNameList.Clear();

                foreach (DisplayDevice screen in deviceList)
                {
                    foreach (string model in MonitorHelper.MonitorModel)
                    {
                        // Case-insensitive substring match: a queried name of "MSI MAG271R"
                        // matches the model string "mag271r". The break adds each screen at most
                        // once even when several model strings match.
                        if (screenDictionary[screen.DeviceName].ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                        {
                            SetDeviceNameList.Add(screen.DeviceName);
                            break;
                        }
                    }
                }

                // Devices are switched in list order and the loop stops at the first failure;
                // devices switched before it stay at the new rate, and their earlier modes remain
                // recorded in DisplayManager for a restore.
                foreach (string setDeviceName in SetDeviceNameList)
                {
                    // Item1 is the target frequency and Item2 the display flags. A device with no
                    // entry throws KeyNotFoundException; the catch then ends the call with
                    // OnSet(false).
                    if (!DisplayManager.SetDisplayRefreshrate(setDeviceName, (uint)MonitorRefreshRate[setDeviceName.ToUpperInvariant()].Item1, (uint)MonitorRefreshRate[setDeviceName.ToUpperInvariant()].Item2))
                    {
                        if (OnSet != null)
                        {
                            OnSet.Invoke(false, null);
                        }
                        return;
                    }
                }

                // OnSet(true) is raised before SendRefreshRateCmd; if that send throws, the catch
                // raises OnSet(false) after the true.
                if (OnSet != null)
                {
                    OnSet.Invoke(true, null);
                }

                this.settingMessager.SendRefreshRateCmd();
            }
            catch (Exception)
            {
                // Any exception, such as a missing dictionary key or a failed Query, ends here as
                // OnSet(false); devices already switched are not put back.
                if (OnSet != null)
                {
                    OnSet.Invoke(false, null);
                }
            }
        }

        /// <summary>
        /// Same selection and switching as OptimizeRefreshRate, but success raises no OnSet: only
        /// failures are reported, and the refresh-rate command is still sent once every device is
        /// switched.
        /// </summary>
        public void OnStartOptimizeRefreshRate()
        {
            try
            {
                List<DisplayUtil.DisplayDevice> deviceList = GetDevicesFromAllScreens();

                Dictionary<string, string> screenDictionary = DisplayUtil.Query();

                SafeNativeMethods.DEVMODE dm = new SafeNativeMethods.DEVMODE();
                dm.Initialize();

                SetDeviceNameList.Clear();

                //篩選支援高更新率
                foreach (DisplayUtil.DisplayDevice screen in deviceList)
                {
                    foreach (string model in MonitorControlLibrary.Helper.MonitorHelper.MonitorModel)
                    {
                        if (screenDictionary[screen.DeviceName].ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                        {
                            SetDeviceNameList.Add(screen.DeviceName);
                            break;
                        }
                    }
                }

                foreach (string setDeviceName in SetDeviceNameList)
                {
                    if (!DisplayManager.SetDisplayRefreshrate(setDeviceName, (uint)MonitorRefreshRate[setDeviceName.ToUpperInvariant()].Item1, (uint)MonitorRefreshRate[setDeviceName.ToUpperInvariant()].Item2))
                    {
                        if (OnSet != null)
                        {
                            OnSet.Invoke(false, null);
                        }
                        return;
                    }
                }
                this.settingMessager.SendRefreshRateCmd();
            }
            catch (Exception)
            {
                if (OnSet != null)
                {
                    OnSet.Invoke(false, null);
                }
            }
        }

        /// <summary>
        /// A device that fails raises OnSet(false), and the loop goes on to the rest. The saved
        /// settings are cleared only when OnSet has a subscriber, and OnSet(true) raised then only
        /// when every device was restored; the catch clears the saved settings either way.
        /// </summary>
        public void RestoreRefreshRate()
        {
            try
            {
                bool restored = true;
                // Names come from the last optimize call; a name with no mode recorded in
                // DisplayManager counts as a failure.
                foreach (string setDeviceName in SetDeviceNameList)
                {
                    if (!DisplayManager.RestoreDisplayRefreshRate(setDeviceName))
                    {
                        restored = false;
                        if (OnSet != null)
                        {
                            OnSet.Invoke(false, null);
                        }
                    }
                }
                if (OnSet != null)
                {
                    // Empties only DisplayManager's PreDisplaySettings; the modes kept for restore
                    // stay recorded.
                    DisplayManager.ClearPreDisplaySetting();
                    if (restored)
                        OnSet.Invoke(true, null);
                }
            }
            catch (Exception)
            {
                DisplayManager.ClearPreDisplaySetting();
            }
        }

        /// <summary>
        /// 檢查目前更新率優化是否有作用中
        /// </summary>
        /// <returns></returns>
        public bool CheckCurrentRefreshRateOptimized()
        {
            // Relies on MonitorRefreshRate as filled by the last
            // CheckOptimizedRefreshRateSupported call.
            List<DisplayDevice> deviceList = GetDevicesFromAllScreens();
            Dictionary<string, string> screenDictionary = DisplayUtil.Query();

            foreach (DisplayUtil.DisplayDevice screen in deviceList)
            {
                foreach (string model in MonitorControlLibrary.Helper.MonitorHelper.MonitorModel)
                {
                    if (screenDictionary[screen.DeviceName].ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                    {
                        DisplaySettings dispalysetting;
                        // The bool result is not used; if the lookup fails, dispalysetting keeps
                        // its default Frequency of 0, which equals only an entry left at (0, 0).
                        DisplayManager.GetDisplaySettings(screen.DeviceName, out dispalysetting);
                        // Returns true as soon as a matching screen runs at the highest frequency
                        // recorded. A screen with no recorded entry throws, and this method does
                        // not catch it.
                        if (dispalysetting.Frequency == MonitorRefreshRate[screen.DeviceName.ToUpperInvariant()].Item1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        //UI上確認螢幕是否支援超頻
        public bool CheckOptimizedRefreshRateSupported()
        {
            List<DisplayDevice> deviceList = GetDevicesFromAllScreens();
            Dictionary<string, string> screenDictionary = DisplayUtil.Query();

            // Rebuilt from scratch on each call, so entries for screens no longer attached
            // disappear.
            MonitorRefreshRate.Clear();

            foreach (DisplayUtil.DisplayDevice screen in deviceList)
            {
                foreach (string model in MonitorControlLibrary.Helper.MonitorHelper.MonitorModel)
                {
                    if (screenDictionary[screen.DeviceName].ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                    {
                        // This model loop has no break, so a screen can match several model
                        // strings; the ContainsKey guard keeps Add from throwing, and the mode
                        // scan then simply runs again.
                        if (!this.MonitorRefreshRate.ContainsKey(screen.DeviceName.ToUpperInvariant()))
                        {
                            this.MonitorRefreshRate.Add(screen.DeviceName.ToUpperInvariant(), new Tuple<int, int>(0, 0));
                        }

                        // Walks the modes of every display device, not only this screen, and keeps
                        // those whose device name matches exactly.
                        using (IEnumerator<DisplaySettings> modes = DisplayManager.GetModesEnumerator())
                        {
                            while (modes.MoveNext())
                            {
                                DisplaySettings item = modes.Current;
                                if (item.DeviceName.Equals(screen.DeviceName))
                                {
                                    // The screen's current mode, read again for each candidate
                                    // mode.
                                    SafeNativeMethods.DEVMODE devmode = DisplayManager.GetDisplaySettings(screen.DeviceName);

                                    // Keeps the fastest mode at the current resolution; strict <
                                    // means the first mode listed wins among equal frequencies.
                                    // Example: at 2560x1440 with modes of 60, 144 and 165 Hz at
                                    // that size and 240 Hz at 1920x1080, the entry ends as (165,
                                    // flags of the 165 Hz mode).
                                    if ((MonitorRefreshRate[screen.DeviceName.ToUpperInvariant()].Item1 < item.Frequency)
                                        && (devmode.dmPelsWidth == item.Width) && (devmode.dmPelsHeight == item.Height))
                                    {
                                        this.MonitorRefreshRate[screen.DeviceName.ToUpperInvariant()] = new Tuple<int, int>(item.Frequency, item.Flag);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // True when any screen matched a model string, even if its entry stayed at (0, 0).
            return MonitorRefreshRate.Count > 0;
        }

        /// <summary>
        /// 檢查顯示設定是否支援 144Hz，回傳支援的
        /// </summary>
        /// <returns></returns>
        public bool CheckRefreshRateOptimized()
        {
            List<DisplayUtil.DisplayDevice> deviceList = GetDevicesFromAllScreens();
            Dictionary<string, string> screenDictionary = DisplayUtil.Query();

            foreach (DisplayUtil.DisplayDevice screen in deviceList)
            {
                foreach (string model in MonitorControlLibrary.Helper.MonitorHelper.MonitorModel)
                {
                    if (screenDictionary[screen.DeviceName].ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                    {
                        // Every matching screen must run at exactly 144 Hz right now; one at 165
                        // Hz gives false.
                        if (!DisplayManager.CheckDisplaySettings(screen.DeviceName, 144))
                        {
                            return false;
                        }
                    }
                }
            }
            // Also reached when no screen matches, so an empty match set gives true.
            return true;
        }

        /// <summary>
        /// 取得所連接螢幕的頻率
        /// </summary>
        /// <returns></returns>
        public int CheckRefreshRateValue()
        {
            List<DisplayUtil.DisplayDevice> deviceList = GetDevicesFromAllScreens();
            Dictionary<string, string> screenDictionary = DisplayUtil.Query();

            foreach (DisplayUtil.DisplayDevice screen in deviceList)
            {
                foreach (string model in MonitorControlLibrary.Helper.MonitorHelper.MonitorModel)
                {
                    if (screenDictionary[screen.DeviceName].ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                    {
                        // The current frequency of the first matching screen in Screen.AllScreens
                        // order; later screens are not read.
                        return DisplayManager.GetDisplaySettingFrequency(screen.DeviceName);
                    }
                }
            }
            // Returned when no screen matches.
            return 60;
        }

        /// <summary>
        /// 目前螢幕是否支援
        /// </summary>
        /// <returns>支援，true； 反之</returns>
        public bool CheckMonitorSupported()
        {
            // Any exception, including a screen missing from the Query result, is swallowed and
            // gives false.
            try
            {
                List<DisplayUtil.DisplayDevice> deviceList = GetDevicesFromAllScreens();
                Dictionary<string, string> screenDictionary = DisplayUtil.Query();

                foreach (DisplayUtil.DisplayDevice screen in deviceList)
                {
                    foreach (string model in MonitorControlLibrary.Helper.MonitorHelper.MonitorModel)
                    {
                        if (screenDictionary[screen.DeviceName].ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            { }
            return false;
        }

        public bool CheckMonitorSupported(int model)
        {
            try
            {
                List<DisplayUtil.DisplayDevice> deviceList = GetDevicesFromAllScreens();
                Dictionary<string, string> screenDictionary = DisplayUtil.Query();

                foreach (DisplayUtil.DisplayDevice screen in deviceList)
                {
                    // Looked up again for each screen; a model with no function set gives null,
                    // and that screen is skipped.
                    var monitor = MonitorFunctionsByModel.MonitorFunctionsUtil.GetModelFunctions(model);
                    // Unlike the other checks, this compares whole names, ignoring case, against
                    // the model's DisplaySupportList instead of searching for a substring.
                    if (monitor != null && monitor.DisplaySupportList.Exists(x => x.ToUpperInvariant() == screenDictionary[screen.DeviceName].ToUpperInvariant()))
                    {
                        return true;
                    }
                }
            }
            catch
            { }
            return false;
        }

        public bool CheckHasDisplayPort(string modelName)
        {
            List<DeviceOutputTopologyInfo> infos = DisplayUtil.QueryOutputTopology();

            foreach (DeviceOutputTopologyInfo info in infos)
            {
                // Needs the friendly name to equal modelName ignoring case and the output to be
                // external DisplayPort; the same monitor on any other output technology does not
                // count.
                if (info.FriendlyName.ToLowerInvariant().Equals(modelName.ToLowerInvariant()) && info.OutputTopology == DisplayUtil.DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY.DISPLAYCONFIG_OUTPUT_TECHNOLOGY_DISPLAYPORT_EXTERNAL)
                {
                    return true;
                }
            }
            return false;


        }
    }

    /// <summary>
    /// Read-only pairing of a DisplaySettings value and a friendly name, both fixed at
    /// construction.
    /// </summary>
    public class MonitorSettingInfo
    {
        private DisplaySettings settings;

        public DisplaySettings Settings
        {
            get
            {
                return settings;
            }
        }

        private String friendlyName;

        public String FriendlyName
        {
            get
            {
                return friendlyName;
            }
        }

        public MonitorSettingInfo(DisplaySettings _settings, String _friendlyName)
        {
            settings = _settings;
            friendlyName = _friendlyName;
        }
    }

    /// <summary>
    /// Static wrapper over the Win32 display calls; its two collections are shared by every caller
    /// in the process.
    /// </summary>
    static class DisplayManager
    {
        /// <summary>
        /// Emptied by ClearPreDisplaySetting.
        /// </summary>
        private static List<DisplaySettings> PreDisplaySettings = new List<DisplaySettings>();

        /// <summary>
        /// The first DEVMODE read for each device name before a refresh-rate change;
        /// RestoreDisplayRefreshRate reapplies it. No member removes entries, so later changes
        /// still restore to the earliest mode recorded.
        /// </summary>
        private static Dictionary<string, SafeNativeMethods.DEVMODE> DevModeDictionary = new Dictionary<string, SafeNativeMethods.DEVMODE>();

        /// <summary>
        /// Index -1 marks a current-settings object; GetDeviceMode throws InvalidOperationException
        /// when the read fails.
        /// </summary>
        public static DisplaySettings GetCurrentSettings()
        {
            return CreateDisplaySettingsObject(-1, GetDeviceMode(), "");
        }

        public static void ClearPreDisplaySetting()
        {
            PreDisplaySettings.Clear();
        }

        /// <summary>
        /// True only when the device's current frequency equals rate; a failed lookup leaves
        /// Frequency at 0, and any exception gives false.
        /// </summary>
        public static bool CheckDisplaySettings(string deviceName, uint rate)
        {
            try
            {
                DisplaySettings settings;
                GetDisplaySettings(deviceName, out settings);
                if (settings.Frequency == rate)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 60 comes back only when an exception is thrown; a lookup that fails without throwing
        /// leaves the default and returns 0.
        /// </summary>
        public static int GetDisplaySettingFrequency(string deviceName)
        {
            try
            {
                DisplaySettings settings;
                GetDisplaySettings(deviceName, out settings);
                return settings.Frequency;
            }
            catch
            {
                return 60;
            }
        }

        /// <summary>
        /// Applies mode to deviceName and turns the result code into a localized message; null
        /// means success, which is what callers test, and codes not listed also map to null.
        /// </summary>
        private static string ChangeDisplaySetting(string deviceName, ref SafeNativeMethods.DEVMODE mode)
        {
            DisplayChangeResult ret = (DisplayChangeResult)SafeNativeMethods.ChangeDisplaySettingsEx(deviceName, ref mode, IntPtr.Zero, 9, IntPtr.Zero);

            // Check for errors

            string error = null;

            switch (ret)
            {
                case DisplayChangeResult.BadDualView:
                    error = Properties.Resources.InvalidOperation_Disp_Change_BadDualView;
                    break;
                case DisplayChangeResult.BadParam:
                    error = Properties.Resources.InvalidOperation_Disp_Change_BadParam;
                    break;
                case DisplayChangeResult.BadFlags:
                    error = Properties.Resources.InvalidOperation_Disp_Change_BadFlags;
                    break;
                case DisplayChangeResult.NotUpdated:
                    error = Properties.Resources.InvalidOperation_Disp_Change_NotUpdated;
                    break;
                case DisplayChangeResult.BadMode:
                    error = Properties.Resources.InvalidOperation_Disp_Change_BadMode;
                    break;
                case DisplayChangeResult.Failed:
                    error = Properties.Resources.InvalidOperation_Disp_Change_Failed;
                    break;
                case DisplayChangeResult.Restart:
                    error = Properties.Resources.InvalidOperation_Disp_Change_Restart;
                    break;
                case DisplayChangeResult.Successful:
                default:
                    {
                        break;
                    }
            }
            return error;
        }

        /// <summary>
        /// Reads the current mode, records it for restore on first use per device, then changes
        /// only the flags and frequency, so the resolution and other fields carry over.
        /// </summary>
        public static bool SetDisplayRefreshrate(string devName, uint refreshrate, uint flag)
        {
            try
            {
                SafeNativeMethods.DEVMODE mode = GetDisplaySettings(devName);

                // Only the first mode seen is kept: after a switch from 60 to 165 Hz, a second
                // call records nothing new, so a restore still goes back to 60 Hz.
                if (!DevModeDictionary.ContainsKey(devName))
                {
                    DevModeDictionary.Add(devName, mode);
                }

                mode.dmDisplayFlags = flag;

                // Already at the target: returns true without a mode change, so the new flags are
                // not applied either.
                if (mode.dmDisplayFrequency == refreshrate)
                {
                    return true;
                }
                mode.dmDisplayFrequency = refreshrate;
                return ChangeDisplaySetting(devName, ref mode) == null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reapplies the recorded mode; false when the device was never changed through
        /// SetDisplayRefreshrate or the change fails. The record stays after a restore.
        /// </summary>
        public static bool RestoreDisplayRefreshRate(string devName)
        {
            try
            {
                if (DevModeDictionary.ContainsKey(devName))
                {
                    SafeNativeMethods.DEVMODE mode = DevModeDictionary[devName];
                    return ChangeDisplaySetting(devName, ref mode) == null;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ENUM_CURRENT_SETTINGS reads the mode in use; the call's success flag is not checked, so
        /// on failure the mode comes back as Initialize left it.
        /// </summary>
        public static SafeNativeMethods.DEVMODE GetDisplaySettings(string devName)
        {
            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();
            SafeNativeMethods.EnumDisplaySettingsEx(devName, NativeConstants.ENUM_CURRENT_SETTINGS, ref mode, 0);
            return mode;
        }

        /// <summary>
        /// Exact, case-sensitive match on the queried name; the last matching device wins, and an
        /// empty string means nothing matched.
        /// </summary>
        private static string FriendNameToDeviceName(string friendName)
        {
            string deviceName = string.Empty;

            foreach (KeyValuePair<string, string> item in DisplayUtil.Query())
            {
                if (item.Value.Equals(friendName))
                {
                    deviceName = item.Key;
                }
            }

            return deviceName;
        }

        /// <summary>
        /// Enumerate all the available settings for the display device
        /// </summary>
        /// <returns>An enumerator returning available settings for the display device</returns>
        public static IEnumerator<DisplaySettings> GetModesEnumerator()
        {
            // Lazy iterator: nothing is read until MoveNext. For each device EnumDisplayDevices
            // yields, mode indexes run from 0 until EnumDisplaySettingsEx fails, and each mode is
            // copied into a DisplaySettings with its index and the device's name.
            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();

            int idx = 0;
            SafeNativeMethods.DisplayDevice device = new SafeNativeMethods.DisplayDevice();
            // cb must hold the struct size before EnumDisplayDevices is called; the same struct is
            // reused for every device id.
            device.cb = Marshal.SizeOf(device);

            for (uint id = 0; SafeNativeMethods.EnumDisplayDevices(null, id, ref device, 0); id++)
            {
                while (SafeNativeMethods.EnumDisplaySettingsEx(device.DeviceName, idx, ref mode, 0))
                    yield return CreateDisplaySettingsObject(idx++, mode, device.DeviceName);
                // Reset so the next device's modes are counted from 0.
                idx = 0;
            }
        }

        /// <summary>
        /// Returns false and a default DisplaySettings when the current mode cannot be read;
        /// otherwise the result carries index -2.
        /// </summary>
        public static bool GetDisplaySettings(string devName, out DisplaySettings dSetting)
        {
            dSetting = new DisplaySettings();
            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();

            if (!SafeNativeMethods.EnumDisplaySettingsEx(devName, NativeConstants.ENUM_CURRENT_SETTINGS, ref mode, 0))
                return false;

            dSetting = CreateDisplaySettingsObject(-2, mode, devName);
            return true;
        }

        /// <summary>
        /// Copies the DEVMODE fields into a DisplaySettings, casting each to int; idx records the
        /// source: -1 for GetCurrentSettings, -2 for the per-device read, otherwise the mode index.
        /// </summary>
        public static DisplaySettings CreateDisplaySettingsObject(int idx, SafeNativeMethods.DEVMODE mode, string devName)
        {
            return new DisplaySettings()
            {
                Index = idx,
                Width = (int)mode.dmPelsWidth, // changed uint to int
                Height = (int)mode.dmPelsHeight, // changed uint to int
                Orientation = (Orientation)(int)mode.dmDisplayOrientation, //  changed uint to int and cast to enum
                BitCount = (int)mode.dmBitsPerPel, // changed uint to int
                Frequency = (int)mode.dmDisplayFrequency, // changed uint to int
                DeviceName = devName,
                Flag = (int)mode.dmDisplayFlags
            };
        }
        

        /// <summary>
        /// Reads the current mode with a null device name; a failed read becomes an
        /// InvalidOperationException carrying the system's error text.
        /// </summary>
        private static SafeNativeMethods.DEVMODE GetDeviceMode()
        {
            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();

            // retrieves the current resolution from it.
            if (SafeNativeMethods.EnumDisplaySettings(null, NativeConstants.ENUM_CURRENT_SETTINGS, ref mode))
            {
                return mode;
            }
            else
            {
                // throw exception.
                throw new InvalidOperationException(GetLastError());
            }
        }

        /// <summary>
        /// Turns the last Win32 error code into text; when FormatMessage returns 0, a generic
        /// resource message is used instead.
        /// </summary>
        private static string GetLastError()
        {
            int err = Marshal.GetLastWin32Error();
            string message;
            if (SafeNativeMethods.FormatMessage(FormatMessageFlags.FORMAT_MESSAGE_ALLOCATE_BUFFER | FormatMessageFlags.FORMAT_MESSAGE_FROM_SYSTEM | FormatMessageFlags.FORMAT_MESSAGE_IGNORE_INSERTS, 2048u, (uint)err, 0, out message, 0, 0) == 0)
            {
                return Properties.Resources.InvalidOperation_FatalError;
            }
            return message;
        }
    }

    /// <summary>
    /// Value type, so each assignment copies it; Index -1 or -2 marks a current-settings read,
    /// other values are enumeration indexes.
    /// </summary>
    public struct DisplaySettings
    {
        public int Index { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public Orientation Orientation { get; set; }

        public int BitCount { get; set; }

        public int Frequency { get; set; }

        public int Flag { get; set; }

        public String DeviceName { get; set; }

        public override string ToString()
        {
            // Orientation prints as its number, for example "2560 by 1440, 0, 32 Bit, 165 Hertz,
            // Name: ..., Flag: 0".
            return string.Format(CultureInfo.CurrentCulture, "{0} by {1}, {2}, {3} Bit, {4} Hertz, Name: {5}, Flag: {6}", this.Width, this.Height, (int)this.Orientation, this.BitCount, this.Frequency, this.DeviceName, this.Flag);
        }
    }
}
