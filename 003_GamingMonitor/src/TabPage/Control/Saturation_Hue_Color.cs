/*
 * Holds six integer colour channel values (R, G, B and C, M, Y) for observers such as WPF data
 * binding, and every setter stores its value and then raises PropertyChanged with that property's
 * name.
 */
using System.Windows;
using System.ComponentModel;

namespace GamingMonitor.TabPage.Control
{
    public class Saturation_Hue_Color : INotifyPropertyChanged
    {

        /// <summary>
        /// All six backing fields start at 0, and no setter checks the range, so any int value,
        /// including a negative one, is stored as given.
        /// </summary>
        private int _color_r;
        private int _color_g;
        private int _color_b;
        private int _color_c;
        private int _color_m;
        private int _color_y;


        public int Color_R
        {
            get => _color_r;
            set
            {
                _color_r = value;
                // The event fires on every assignment, even if the value is unchanged, and the
                // string must match the property name exactly for listeners to refresh.
                OnPropertyChanged("Color_R");
            }
        }
        public int Color_G
        {
            get => _color_g;
            set
            {
                _color_g = value;
                OnPropertyChanged("Color_G");
            }
        }
        public int Color_B
        {
            get => _color_b;
            set
            {
                _color_b = value;
                OnPropertyChanged("Color_B");
            }
        }

        public int Color_C
        {
            get => _color_c;
            set
            {
                _color_c = value;
                OnPropertyChanged("Color_C");
            }
        }
        public int Color_M
        {
            get => _color_m;
            set
            {
                _color_m = value;
                OnPropertyChanged("Color_M");
            }
        }
        public int Color_Y
        {
            get => _color_y;
            set
            {
                _color_y = value;
                OnPropertyChanged("Color_Y");
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            // When no handler is subscribed, nothing is raised.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }


        public Saturation_Hue_Color()
        {
        }
    }
}
