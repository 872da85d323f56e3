using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using MysticLightLibrary;

namespace MonitorMysticLight
{
    /// <summary>
    /// The main window's DataContext: the LED colours of the current device and the state of the
    /// mode and colour controls.
    /// </summary>
    public class WindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One entry per LED, in LED order.
        /// </summary>
        public ObservableCollection<StaticColorModel> LedNumColor { get; } = new ObservableCollection<StaticColorModel>();

        /// <summary>
        /// Entry i runs from LED i+1 to LED i+2; on a ring one more entry runs from the last LED
        /// back to LED 1.
        /// </summary>
        public ObservableCollection<GradientColorModel> LedGradientNumColor { get; } = new ObservableCollection<GradientColorModel>();

        private bool _colorSelectAll = LEDStateSetting.GetColorSelectAll();
        public bool ColorSelectAll
        {
            get { return _colorSelectAll; }
            set { _colorSelectAll = value; RaisePropertyChanged(); }
        }

        private StaticColorModel _selectedColor;
        public StaticColorModel SelectedColor
        {
            get { return _selectedColor; }
            set { _selectedColor = value; RaisePropertyChanged(); }
        }

        private bool _isColorMenuClosed = true;
        public bool IsColorMenuClosed
        {
            get { return _isColorMenuClosed; }
            set { _isColorMenuClosed = value; RaisePropertyChanged(); }
        }

        private NuvotonVer _currentDeviceVer;
        public NuvotonVer CurrentDeviceVer
        {
            get { return _currentDeviceVer; }
            set { _currentDeviceVer = value; RaisePropertyChanged(); }
        }

        private bool _isStaticMode;
        public bool IsStaticMode
        {
            get { return _isStaticMode; }
            set { _isStaticMode = value; RaisePropertyChanged(); }
        }

        private LEDMsg.CmdMode _currentLEDMode;
        public LEDMsg.CmdMode CurrentLEDMode
        {
            get { return _currentLEDMode; }
            set { _currentLEDMode = value; RaisePropertyChanged(); }
        }

        private Uri _mediaSource;
        public Uri MediaSource
        {
            get { return _mediaSource; }
            set { _mediaSource = value; RaisePropertyChanged(); }
        }

        public int CurrentGradientColorMaxmizeCount { get; set; }

        private int selectGradientLed;

        /// <summary>
        /// Marks the 1-based LED whose neighbouring gradients follow ChangeSelectGradientColor.
        /// </summary>
        public void SetSelectGradientColor(int lednumber)
        {
            selectGradientLed = lednumber;
        }

        /// <summary>
        /// Gives the selected LED's colour to the gradient ending at it and the one starting from
        /// it; LED 1 on a ring also ends the closing gradient.
        /// </summary>
        public void ChangeSelectGradientColor(Color color)
        {
            int index = selectGradientLed - 1;
            if (index > 0 && index - 1 < LedGradientNumColor.Count)
            {
                LedGradientNumColor[index - 1].StopColor = color;
            }
            if (index >= 0 && index < LedGradientNumColor.Count)
            {
                LedGradientNumColor[index].StartColor = color;
            }
            if (index == 0 && LedGradientNumColor.Count > 0 && LedGradientNumColor.Count == LedNumColor.Count)
            {
                LedGradientNumColor[LedGradientNumColor.Count - 1].StopColor = color;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
