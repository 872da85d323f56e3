/*
 * Holds one option of a setting list: whether it is checked, its shown text and a tag, with each
 * setter raising PropertyChanged so a bound view refreshes.
 */
using System.ComponentModel;

namespace GamingMonitor.SettingPage.Control
{
    public class BaseSetting : INotifyPropertyChanged
    {
        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            // Raises the event even when the value is unchanged.
            set { isChecked = value; OnPropertyChanged("IsChecked"); }
        }

        private string content;

        public string Content
        {
            get { return content; }
            set { content = value; OnPropertyChanged("Content"); }
        }

        private string tag;

        public string Tag
        {
            get { return tag; }
            // Choice_Click reads Tag through Convert.ToInt32 as the command's value, so Tag must
            // hold an integer string.
            set { tag = value; OnPropertyChanged("Tag"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

    }
}
