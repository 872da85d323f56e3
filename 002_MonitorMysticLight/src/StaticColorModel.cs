using System.ComponentModel;
using System.Windows.Media;

namespace MonitorMysticLight
{
    /// <summary>
    /// One LED of the static-colour panel: its 1-based number and its colour.
    /// </summary>
    public class StaticColorModel : INotifyPropertyChanged
    {
        public string Lednumber { get; set; }

        private SolidColorBrush _ledcolor;
        public SolidColorBrush Ledcolor
        {
            get { return _ledcolor; }
            set
            {
                _ledcolor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Ledcolor"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
