/*
 * Code-behind for a draggable PIN code popup. It creates a PopupViewModel and binds it, and shows
 * the code passed to SetPinCode. On Accept or Cancel it sends the answer through the view model
 * and hides itself. A close request from the monitor control unit hides it as well.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace GamingMonitor.PopupPage
{
    /// <summary>
    /// Interaction logic for PopupWindow.xaml
    /// </summary>
    public partial class PopupWindow : Window
    {
        private PopupViewModel viewModel;

        public PopupWindow()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            viewModel = new PopupViewModel();
            viewModel.Init();
            viewModel.ClosePinCodeWindowEvent += viewModel_ClosePinCodeWindowEvent;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Marshals onto the application dispatcher so Visibility is set on the UI thread,
        /// whichever thread raised the event.
        /// </summary>
        void viewModel_ClosePinCodeWindowEvent(object sender, System.EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.Visibility = System.Windows.Visibility.Hidden;
                }));
        }

        public void SetPinCode(string code)
        {
            viewModel.SetPopupContext(code);
        }

        private void AcceptBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetPinCodeStatus(true);
            // The window is hidden rather than closed, so the instance can show a later code
            // through SetPinCode.
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetPinCodeStatus(false);
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
