using GamingMonitor.Helper;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Input;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.SettingPage
{
    /// <summary>
    /// Registers the OSD functions' global hotkeys with Windows for the main window, and keeps
    /// each model's key combinations in the registry. Windows sends WM_HOTKEY with the HotkeyID.
    /// </summary>
    public class HotkeyUnit
    {
        /// <summary>
        /// The functions by HotkeyID, as the models' hotkey lists number them.
        /// </summary>
        public enum HotkeyFunction
        {
            AddBrightness = 0,
            SubtractBrightness = 2,
            InputSource = 5,
            EndAlarmClock = 8,
            StartAlarmClock = 10,
            ScreenAssistance = 12,
            ProModeSwitch = 14,
            CreatorProfile1 = 15,
            CreatorProfile2 = 16,
            CreatorProfile3 = 17,
            CreatorProfile4 = 18,
            CreatorProfile5 = 19
        }

        private const int MOD_ALT = 0x1;
        private const int MOD_CONTROL = 0x2;
        private const int MOD_SHIFT = 0x4;

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private static HotkeyUnit instance;
        private List<BaseHotkeySetting> functionList = new List<BaseHotkeySetting>();
        private SupportModels model = SupportModels.None;

        public static HotkeyUnit GetInstance()
        {
            if (instance == null)
                instance = new HotkeyUnit();
            return instance;
        }

        /// <summary>
        /// Takes the model's hotkey functions with the combinations saved for the model.
        /// </summary>
        public void InitTable(SupportModels curModel)
        {
            model = curModel;
            functionList = new List<BaseHotkeySetting>();
            BaseMonitorFunctions functions = MonitorFunctionsUtil.GetModelFunctions(curModel);
            if (functions == null || functions.HotKeyFunctionList == null)
                return;
            foreach (BaseHotkeySetting function in functions.HotKeyFunctionList)
            {
                BaseHotkeySetting setting = new BaseHotkeySetting() { HotkeyID = function.HotkeyID, FunctionName = function.FunctionName, OSDFunction = function.OSDFunction };
                string saved;
                string[] keys;
                if (RegistryUnit.TryGetKeyValue(RegistryUnit.HotkeyPath + "\\" + model, setting.HotkeyID.ToString(), out saved)
                    && (keys = saved.Split(',')).Length == 2)
                {
                    SetKeys(setting, Convert.ToInt32(keys[0]), KeyInterop.KeyFromVirtualKey(Convert.ToInt32(keys[1])));
                }
                functionList.Add(setting);
            }
        }

        public List<BaseHotkeySetting> GetFunctionList()
        {
            return functionList;
        }

        public bool AddHotkey(int id, int modifiers, int virtualKey)
        {
            return RegisterHotKey(AppSetting.GetWindowHandle(), id, modifiers, virtualKey);
        }

        public bool RemoveHotkey(int id)
        {
            return UnregisterHotKey(AppSetting.GetWindowHandle(), id);
        }

        /// <summary>
        /// Takes the entry's combination as it now stands: registers it when it has both a
        /// modifier and a key, and saves the list.
        /// </summary>
        public void ChangeSetting(int index, List<BaseHotkeySetting> list)
        {
            BaseHotkeySetting setting = list[index];
            if (setting.ModifierKey.KeyValue != 0 && setting.VirtualKey.KeyValue != 0)
                AddHotkey(setting.HotkeyID, setting.ModifierKey.KeyValue, setting.VirtualKey.KeyValue);
            SaveHotkey(list);
        }

        /// <summary>
        /// Sets the entry from a key press: with Alt held WPF reports Key.System and the key in
        /// sysKey. A press of a modifier alone, or a key without a modifier, sets nothing.
        /// </summary>
        public void SetHotkey(ModifierKeys mKeys, Key key, Key sysKey, int index, List<BaseHotkeySetting> list)
        {
            Key pressed = key == Key.System ? sysKey : key;
            int modifiers = ((mKeys & ModifierKeys.Alt) != 0 ? MOD_ALT : 0)
                | ((mKeys & ModifierKeys.Control) != 0 ? MOD_CONTROL : 0)
                | ((mKeys & ModifierKeys.Shift) != 0 ? MOD_SHIFT : 0);
            switch (pressed)
            {
                case Key.LeftAlt:
                case Key.RightAlt:
                case Key.LeftCtrl:
                case Key.RightCtrl:
                case Key.LeftShift:
                case Key.RightShift:
                case Key.None:
                    return;
            }
            if (modifiers == 0)
                return;
            SetKeys(list[index], modifiers, pressed);
            ChangeSetting(index, list);
        }

        /// <summary>
        /// Saves each entry's combination as "modifiers,key code" under the model; an entry
        /// without one is saved empty.
        /// </summary>
        public void SaveHotkey(List<BaseHotkeySetting> list)
        {
            string keyname = RegistryUnit.HotkeyPath + "\\" + model;
            foreach (BaseHotkeySetting setting in list)
            {
                bool isSet = setting.ModifierKey.KeyValue != 0 && setting.VirtualKey.KeyValue != 0;
                RegistryUnit.SetKeyValue(keyname, setting.HotkeyID.ToString(),
                    isSet ? setting.ModifierKey.KeyValue + "," + setting.VirtualKey.KeyValue : string.Empty);
            }
        }

        private static void SetKeys(BaseHotkeySetting setting, int modifiers, Key key)
        {
            if (modifiers == 0 || key == Key.None)
                return;
            setting.AltSelected = (modifiers & MOD_ALT) != 0;
            setting.CtrlSelected = (modifiers & MOD_CONTROL) != 0;
            setting.ShiftSelected = (modifiers & MOD_SHIFT) != 0;
            List<string> names = new List<string>();
            if (setting.CtrlSelected) names.Add("Ctrl");
            if (setting.AltSelected) names.Add("Alt");
            if (setting.ShiftSelected) names.Add("Shift");
            setting.ModifierKey.KeyValue = modifiers;
            setting.ModifierKey.KeyName = string.Join(" + ", names);
            setting.VirtualKey.KeyValue = KeyInterop.VirtualKeyFromKey(key);
            setting.VirtualKey.KeyName = key.ToString();
            setting.Combination = setting.ModifierKey.KeyName + " + " + setting.VirtualKey.KeyName;
        }
    }
}
