/*
 * Holds the bindable state of one radio-style button: its checked flag, a tag string, an image
 * brush for its background and tooltip text. Each setter stores the value and then raises
 * PropertyChanged with the property's own name, so a WPF binding picks up the change.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace GamingMonitor.TabPage.Control
{
    public class BaseRadioBtn : INotifyPropertyChanged
    {
        private bool isChecked;
        public bool IsChecked
        {
            set
            {
                isChecked = value;
                // Raised on every assignment, even when the value is unchanged. The string must
                // match the property name, or bound views will not refresh.
                OnPropertyChanged("IsChecked");
            }
            get
            {
                return isChecked;
            }
        }

        private string tag;
        public string Tag
        {
            set
            {
                tag = value;
                OnPropertyChanged("Tag");
            }
            get
            {
                return tag;
            }
        }

        private ImageBrush background;
        public ImageBrush Background
        {
            set
            {
                background = value;
                OnPropertyChanged("Background");
            }
            get
            {
                return background;
            }
        }

        private string _tooltipstring;

        public string ToolTipString
        {
            set
            {
                _tooltipstring = value;
                OnPropertyChanged("ToolTipString");
            }
            get
            {
                return _tooltipstring;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propName)
        {
            // With no subscriber attached the event is null, so setting properties before any
            // binding exists just stores the value.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
