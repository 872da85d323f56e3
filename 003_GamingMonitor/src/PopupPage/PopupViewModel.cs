/*
 * Holds the text shown in a PIN code popup, passes the user's accept or reject answer to the
 * shared MonitorCtrlUnit instance, and relays that unit's close request to the window as
 * ClosePinCodeWindowEvent. Init must run before SetPinCodeStatus, because Init is where the unit
 * is fetched.
 */
using System;
using System.ComponentModel;

namespace GamingMonitor.PopupPage
{
    class PopupViewModel : INotifyPropertyChanged
    {
        private string popupContext;
        private MonitorCtrlUnit monitorCtrlUnit;

        public void Init()
        {
            monitorCtrlUnit = MonitorCtrlUnit.GetInstance();
            monitorCtrlUnit.ClosePinCodeWindowsEvent += monitorCtrlUnit_ClosePinCodeWindowsEvent;
        }

        public event EventHandler ClosePinCodeWindowEvent;

        /// <summary>
        /// Re-raises with null sender and arguments, so subscribers learn only that a close was
        /// requested.
        /// </summary>
        void monitorCtrlUnit_ClosePinCodeWindowsEvent(object sender, EventArgs e)
        {
            if(ClosePinCodeWindowEvent != null)
            {
                ClosePinCodeWindowEvent(null,null);
            }
        }

        public string PopupContext
        {
            get { return popupContext; }
            // Only SetPopupContext changes the text, and each change raises PropertyChanged so the
            // bound view updates.
            private set { popupContext = value; OnPropertyChanged("PopupContext"); }
        }

        public void SetPopupContext(string text)
        {
            PopupContext = text;
        }

        public void SetPinCodeStatus(bool accepted)
        {
            monitorCtrlUnit.SetRemotePinCodeStatus(accepted);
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
