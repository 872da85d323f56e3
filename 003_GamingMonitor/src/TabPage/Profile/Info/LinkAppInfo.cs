/*
 * A bindable entry for a linked application. It keeps the application's path and file name, a
 * position index, a mouse-over flag and whether its button is enabled, and each setter raises
 * PropertyChanged with the property name so list views update.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace GamingMonitor.TabPage.Profile.Info
{
    public class LinkAppInfo : INotifyPropertyChanged
    {
        private bool isMouseOver;
        public bool IsMouseOver
        {
            set
            {
                isMouseOver = value;
                OnPropertyChanged("IsMouseOver");
            }
            get
            {
                return isMouseOver;
            }
        }

        private string path;
        public string Path
        {
            set
            {
                path = value;
                OnPropertyChanged("Path");
            }
            get
            {
                return path;
            }
        }

        /// <summary>
        /// Defaults to 1 rather than 0 until a caller assigns a position.
        /// </summary>
        private int index = 1;
        public int Index
        {
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
            get
            {
                return index;
            }
        }

        private string fileName;
        public string FileName
        {
            set
            {
                fileName = value;
                OnPropertyChanged("FileName");
            }
            get
            {
                return fileName;
            }
        }

        private bool btnEnable = true;
        public bool BtnEnable
        {
            set
            {
                btnEnable = value;
                OnPropertyChanged("BtnEnable");
            }
            get
            {
                return btnEnable;
            }
        }

        /// <summary>
        /// Only the path is set here. FileName stays null until it is assigned separately, because
        /// nothing in this class derives it from the path.
        /// </summary>
        public LinkAppInfo(string _path)
        {
            // This goes through the setter, but no handler can be attached yet during
            // construction. The change notice therefore finds PropertyChanged null and is skipped.
            Path = _path;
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
