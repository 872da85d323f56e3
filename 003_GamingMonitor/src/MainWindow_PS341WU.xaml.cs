using GamingMonitor.Monitor.Remote.FileExchander;
using GamingMonitor.PopupPage;
using GamingMonitor.SettingPage;
using GamingMonitor.TabPage;
using GamingMonitor.TabPage.Profile;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace GamingMonitor
{
    /// <summary>
    /// The main window: the monitor selection, the profile tabs and their page, the system
    /// settings and the firmware update, over WindowViewModel. Its title is the one the other
    /// programs find it by, and its message hook takes what they post to it.
    /// </summary>
    public partial class MainWindow_PS341WU : Window
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int WM_WTSSESSION_CHANGE = 0x02B1;
        private const int WTS_CONSOLE_CONNECT = 0x1;
        private const int WTS_CONSOLE_DISCONNECT = 0x2;
        private const int WM_HOTKEY = 0x0312;

        [DllImport("wtsapi32.dll")]
        private static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);

        private WindowViewModel viewModel;
        private MicroKeyUnit microKeyUnit;
        private SettingControl settingControl;
        private PopupWindow pinWindow;
        private object monitorData;
        private bool statusLoaded;

        /// <summary>
        /// The micro key unit and the view model come after InitializeComponent: building the model
        /// table looks up this window's background brushes.
        /// </summary>
        public MainWindow_PS341WU()
        {
            InitializeComponent();
            microKeyUnit = MicroKeyUnit.GetInstance();
            viewModel = new WindowViewModel();
            DataContext = viewModel;
            viewModel.OnInitGetMonitorStatusDone += viewModel_OnInitGetMonitorStatusDone;
            viewModel.OnGetMonitorStatus += viewModel_OnGetMonitorStatus;
            viewModel.OnDeleteProfile += viewModel_OnDeleteProfile;
            viewModel.ShowPinCodeEvent += viewModel_ShowPinCodeEvent;
            viewModel.OnMicroKeyPressedEvent += viewModel_OnMicroKeyPressedEvent;
            viewModel.OnStartDeviceDetect += viewModel_OnStartDeviceDetect;
            viewModel.OnGetModelFail += viewModel_OnGetModelFail;
            viewModel.OnDeviceChanged += viewModel_OnDeviceChanged;
            viewModel.OnDisplaySetting += viewModel_OnDisplaySetting;
            viewModel.OnUpdateFWDone += () => ShowStatus(viewModel.UpdateSucceedText);
            viewModel.OnUpdateFWFailed += () => ShowStatus(viewModel.UpdateFailedText);
            viewModel.OnApplySetting += (sender, e) => viewModel.ChangeSettingStatus(true);
            viewModel.OnSettingDone += (sender, e) => viewModel.ChangeSettingStatus(false);
            viewModel.OnOneKeyProfileSwitch += viewModel_OnOneKeyProfileSwitch;
            viewModel.OnEditFunction += viewModel_OnEditFunction;
            microKeyUnit.OnChangeControlMonitor += microKeyUnit_OnChangeControlMonitor;
            NamedPipeClient.GetInstance().OnReceiveMessage += (sender, e) => viewModel.CheckAppLinkStatus(sender as string);
            viewModel.Init();
            viewModel.ChangeLayoutByCulture();
            microKeyUnit.Start();
            GamingMonitor.Message.MsgSender.LaunchWinDetector();
        }

        /// <summary>
        /// Started with -autostart or -key, the window stays hidden until asked for.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            AppSetting.SetWindowHandle(hwnd);
            WTSRegisterSessionNotification(hwnd, 0);
            HwndSource.FromHwnd(hwnd).AddHook(WndProc);
            if (AppSetting.OnAutoStart || AppSetting.OnStart)
            {
                Dispatcher.BeginInvoke(new Action(Hide));
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case (int)MysticLightLibrary.LEDMsg.WinMsg.ActiveAPP:
                    ShowMainWindow();
                    break;
                case GamingMonitor.Message.MsgSender.BtnDetectMsg:
                    // wParam is the index of the monitor whose key was pressed.
                    microKeyUnit.ChangeStatus(wParam.ToInt32());
                    break;
                case GamingMonitor.Message.MsgSender.MonitorSelfEventMsg:
                    ShowMainPanel();
                    break;
                case FWUpdaterDll.MsgSender.MSG_USER_EVENT:
                    viewModel.ReceiveFWUpdatingMsg(wParam.ToInt32(), lParam.ToInt32());
                    break;
                case WM_DEVICECHANGE:
                    viewModel.MonitorDeviceChange();
                    break;
                case WM_WTSSESSION_CHANGE:
                    if (wParam.ToInt32() == WTS_CONSOLE_CONNECT)
                    {
                        viewModel.SessionChange(true);
                    }
                    else if (wParam.ToInt32() == WTS_CONSOLE_DISCONNECT)
                    {
                        viewModel.SessionChange(false);
                    }
                    break;
                case (int)MysticLightLibrary.LEDMsg.WinMsg.ForceSync:
                case (int)MysticLightLibrary.LEDMsg.WinMsg.SwitchDevice:
                    viewModel.ReceiveLEDMsg(wParam.ToInt32(), lParam.ToInt32());
                    break;
                case WM_HOTKEY:
                    settingControl?.SendHotKeyFunction(wParam.ToInt32());
                    break;
            }
            return IntPtr.Zero;
        }

        private void ShowMainWindow()
        {
            Show();
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }
            Activate();
        }

        private void ShowMainPanel()
        {
            SettingPanel.Visibility = Visibility.Collapsed;
            MainPanel.Visibility = Visibility.Visible;
        }

        private void ShowTab(TabInfo tab)
        {
            if (tab != null)
            {
                viewModel.CurCtrl = viewModel.GetTabContent(tab.Info.FileName, monitorData);
            }
        }

        /// <summary>
        /// The first status read of the monitor is done: its page opens, and what waited for the
        /// monitor's model starts (the settings view, the micro key's setting, a -key start, the
        /// monitor selection and refresh-rate buttons). The first time, the open tab is the
        /// profile that the app links go back to.
        /// </summary>
        private void viewModel_OnInitGetMonitorStatusDone(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                monitorData = sender;
                TabInfo selected = viewModel.TabCollection.FirstOrDefault(t => t.TabSelected);
                if (!statusLoaded && selected != null)
                {
                    viewModel.SetPreProfile(selected.Info.FileName);
                }
                statusLoaded = true;
                // The settings view takes its values from the OnConvertDone that opening the tab raises.
                if (settingControl == null)
                {
                    settingControl = new SettingControl();
                }
                ShowTab(selected);
                // The monitor selection shows only with two monitors or more.
                PreviousMonitorButton.Visibility = NextMonitorButton.Visibility = viewModel.SupportMonitors() ? Visibility.Visible : Visibility.Collapsed;
                viewModel.OptimizeVisibe = viewModel.IsSupportedMonitor() && viewModel.CheckCurrentModelHasDPPort() ? Visibility.Visible : Visibility.Collapsed;
                microKeyUnit.LoadMicrokeySetting();
                if (AppSetting.OnStart)
                {
                    AppSetting.OnStart = false;
                    microKeyUnit.ChangeStatus(AppSetting.OnStartIndex);
                }
            }));
        }

        private void viewModel_OnGetMonitorStatus(object sender, EventArgs e)
        {
            monitorData = sender;
        }

        /// <summary>
        /// WindowViewModel stores the name after raising the event, so the delete runs later.
        /// </summary>
        private void viewModel_OnDeleteProfile(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(viewModel.DeleteProfile));
        }

        /// <summary>
        /// Raised on the remote connection's thread; sender is the PIN code.
        /// </summary>
        private void viewModel_ShowPinCodeEvent(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                if (pinWindow == null)
                {
                    pinWindow = new PopupWindow();
                }
                pinWindow.SetPinCode(Convert.ToString(sender));
                pinWindow.Show();
                pinWindow.Activate();
            }));
        }

        private void viewModel_OnMicroKeyPressedEvent(object sender, EventArgs e)
        {
            if ((MicroKeyUnit.FuncActive)sender == MicroKeyUnit.FuncActive.Foreground)
            {
                Dispatcher.BeginInvoke(new Action(ShowMainWindow));
            }
        }

        private void viewModel_OnStartDeviceDetect(object sender, EventArgs e)
        {
            ShowStatus("No monitor detected");
        }

        private void viewModel_OnGetModelFail(object sender, EventArgs e)
        {
            ShowStatus("No supported monitor found");
        }

        /// <summary>
        /// sender is true when a monitor was attached, false when it was removed.
        /// </summary>
        private void viewModel_OnDeviceChanged(object sender, EventArgs e)
        {
            ShowStatus((bool)sender ? "Monitor connected" : "Monitor removed");
        }

        /// <summary>
        /// sender is true when the refresh rate was set or restored, false when a screen refused.
        /// </summary>
        private void viewModel_OnDisplaySetting(object sender, EventArgs e)
        {
            ShowStatus((bool)sender ? "Refresh rate changed" : "Refresh rate could not be changed");
        }

        private void ShowStatus(string text)
        {
            Dispatcher.BeginInvoke(new Action(() => StatusText.Text = text));
        }

        /// <summary>
        /// A linked app or a hotkey selected another profile: its tab opens.
        /// </summary>
        private void viewModel_OnOneKeyProfileSwitch()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                TabList.SelectedItem = viewModel.TabCollection.FirstOrDefault(t => t.TabSelected);
            }));
        }

        /// <summary>
        /// The micro key's function is edited on the profile page.
        /// </summary>
        private void viewModel_OnEditFunction(MicroKeyUnit.FuncActive func)
        {
            Dispatcher.BeginInvoke(new Action(ShowMainPanel));
        }

        /// <summary>
        /// The key of a monitor other than the selected one was pressed: that monitor (the
        /// library's index) becomes the selected one.
        /// </summary>
        private void microKeyUnit_OnChangeControlMonitor(int index)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                int position = DeviceCoordinator.GetInstance().GetMonitorDeviceList().FindIndex(m => m.id == index);
                if (position >= 0)
                {
                    viewModel.SelectMonitor(position - viewModel.CurSelectedMonitor);
                }
            }));
        }

        /// <summary>
        /// The tab the user picks is the profile to go back to when the app in front is not linked.
        /// </summary>
        private void TabList_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TabInfo tab = TabList.SelectedItem as TabInfo;
            if (tab != null)
            {
                viewModel.SetPreProfile(tab.Info.FileName);
            }
        }

        private void TabList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Pages open once the monitor's status has been read.
            if (statusLoaded)
            {
                ShowTab(TabList.SelectedItem as TabInfo);
            }
        }

        private void AddProfile_Click(object sender, RoutedEventArgs e)
        {
            int number = viewModel.TabCollection.Count;
            string name = NewProfileName(number);
            while (viewModel.TabCollection.Any(t => t.Info.FileName == name))
            {
                name = NewProfileName(++number);
            }
            ProfileInfo info = PageUnit.GetInstance().GetProfileInfo(PageFactory.CreatorModeType.User, name);
            if (info != null)
            {
                viewModel.AddTabItem(info, false);
            }
        }

        private static string NewProfileName(int number)
        {
            return MutilLanguage.LanguageProvider.FindString(MutilLanguage.LanguageProvider.ResourceType.DefaultTabHeader) + " " + number;
        }

        private void PreviousMonitor_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SelectMonitor(-1);
        }

        private void NextMonitor_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SelectMonitor(1);
        }

        private void MainPanel_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SendSwitchMainPanelMsg();
        }

        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            if (settingControl == null)
            {
                return;
            }
            if (viewModel.IsSupportOneKey())
            {
                settingControl.LoadMicroKeyList();
            }
            SettingPanel.Content = settingControl;
            MainPanel.Visibility = Visibility.Collapsed;
            SettingPanel.Visibility = Visibility.Visible;
        }

        private void MysticLight_Click(object sender, RoutedEventArgs e)
        {
            viewModel.LaunchMysticLight();
        }

        /// <summary>
        /// Initializes the monitor library again, which lists the monitors anew.
        /// </summary>
        private void DetectMonitors_Click(object sender, RoutedEventArgs e)
        {
            viewModel.RefreshDll();
        }

        private void SteelSeries_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel.CheckSteelSeriesInstalled())
            {
                viewModel.LaunchSteelSeries();
            }
        }

        private void TrueColor_Click(object sender, RoutedEventArgs e)
        {
            viewModel.LaunchTrueColor();
        }

        private void PrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            viewModel.OpenPolicyFile();
        }

        /// <summary>
        /// The supported check reads each screen's highest rate, which the optimize step sets.
        /// </summary>
        private void OptimizeRefreshRate_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel.CheckOptimizeSupported())
            {
                viewModel.SetOptimizeRefreshRate();
            }
        }

        private void RestoreRefreshRate_Click(object sender, RoutedEventArgs e)
        {
            viewModel.RestoreRefreshRate();
        }

        private void Firmware_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel.IsFWUpdateSupport())
            {
                viewModel.InitFWStatus();
                viewModel.SetCheckFWPanelVisible(true);
            }
        }

        private void OpenFWFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                viewModel.FWFileText = viewModel.OpenFWFile(dialog.FileName) ? dialog.FileName : string.Empty;
            }
            viewModel.CheckReadyToUpdate();
        }

        /// <summary>
        /// The EDID files of all ports lie in one folder: picking one of them picks the folder.
        /// </summary>
        private void OpenEDIDFiles_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                string folder = System.IO.Path.GetDirectoryName(dialog.FileName);
                viewModel.EDIDFilesText = viewModel.OpenEDIDFiles(folder) ? folder : string.Empty;
            }
            viewModel.CheckReadyToUpdate();
        }

        private void StartFWUpdate_Click(object sender, RoutedEventArgs e)
        {
            viewModel.StartFWUpdate();
        }

        private void CloseFirmware_Click(object sender, RoutedEventArgs e)
        {
            if (!viewModel.CheckFWOnUpdating())
            {
                viewModel.SetCheckFWPanelVisible(false);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            viewModel.Close();
            Application.Current.Shutdown();
        }
    }
}
