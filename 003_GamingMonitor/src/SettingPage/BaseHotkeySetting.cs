using MonitorControlLibrary;
using System.ComponentModel;

namespace GamingMonitor.SettingPage
{
    /// <summary>
    /// A key of a hotkey: the Windows key code (0 for none) and the text shown for it.
    /// </summary>
    public class HotkeyKey : INotifyPropertyChanged
    {
        private int keyValue;
        public int KeyValue
        {
            get { return keyValue; }
            set { keyValue = value; OnPropertyChanged("KeyValue"); }
        }

        private string keyName = string.Empty;
        public string KeyName
        {
            get { return keyName; }
            set { keyName = value; OnPropertyChanged("KeyName"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }

    /// <summary>
    /// One OSD function that a global hotkey can start: its id (registered with Windows and sent
    /// back with the press), its name, and the key combination set for it.
    /// </summary>
    public class BaseHotkeySetting : INotifyPropertyChanged
    {
        public int HotkeyID { get; set; }

        public string FunctionName { get; set; }

        public CommandType OSDFunction { get; set; }

        /// <summary>
        /// MOD_ALT, MOD_CONTROL and MOD_SHIFT combined, as RegisterHotKey takes them.
        /// </summary>
        public HotkeyKey ModifierKey { get; set; } = new HotkeyKey();

        public HotkeyKey VirtualKey { get; set; } = new HotkeyKey();

        private string combination = string.Empty;
        public string Combination
        {
            get { return combination; }
            set { combination = value; OnPropertyChanged("Combination"); }
        }

        private bool altSelected;
        public bool AltSelected
        {
            get { return altSelected; }
            set { altSelected = value; OnPropertyChanged("AltSelected"); }
        }

        private bool ctrlSelected;
        public bool CtrlSelected
        {
            get { return ctrlSelected; }
            set { ctrlSelected = value; OnPropertyChanged("CtrlSelected"); }
        }

        private bool shiftSelected;
        public bool ShiftSelected
        {
            get { return shiftSelected; }
            set { shiftSelected = value; OnPropertyChanged("ShiftSelected"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
