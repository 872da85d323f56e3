/*
 * Holds one tab's profile, page kind, selection state and tag for data binding, raising
 * PropertyChanged when Info, Tag or TabSelected is set; Type is fixed at construction.
 */
using GamingMonitor.TabPage.Profile;
using System.ComponentModel;

namespace GamingMonitor.TabPage
{
    public class TabInfo : INotifyPropertyChanged
    {
        private PageFactory.PageType type;
        public PageFactory.PageType Type
        {
            get { return type; }
        }

        private ProfileInfo info;
        public ProfileInfo Info
        {
            get { return info; }
            set
            {
                info = value;
                OnPropertyChanged("Info");
            }
        }

        private string tag;
        public string Tag
        {
            get { return tag; }
            set
            {
                tag = value;
                OnPropertyChanged("Tag");
            }
        }

        private bool tabSelected;
        public bool TabSelected
        {
            get { return tabSelected; }
            set
            {
                tabSelected = value;
                OnPropertyChanged("TabSelected");
            }
        }

        /// <summary>
        /// Assigning through the properties raises PropertyChanged, but no handler can be attached
        /// yet, so nothing is notified during construction.
        /// </summary>
        public TabInfo(bool _tabSelected, PageFactory.PageType _type, ProfileInfo _info, string _tag)
        {
            Info = _info;
            type = _type;
            TabSelected = _tabSelected;
            Tag = _tag;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The property name is the binding path, so a name that does not match the property would
        /// leave bound controls stale.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }
    }
}
