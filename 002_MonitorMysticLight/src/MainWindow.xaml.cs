/*
 * Main-window logic for a desktop LED lighting panel. The user picks an effect mode and per-LED
 * static colors for one of possibly several monitors. Choices are persisted through
 * LEDStateSetting, and a separate controller process is told to apply them with MsgSender window
 * messages. The controller posts messages back, and WndProc handles them: monitor count, device
 * switch, remote mode or color changes. Those messages drive UpdateDeviceVerState, LoadLedNumber
 * and UpdateUI, which rebuild the view model's LED color and gradient lists and the mode radio
 * buttons. The window lives in the tray: closing hides it, and only the tray Exit item ends the
 * application.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MonitorMysticLight.StaticPanels;
using MysticLightLibrary;
using MysticLightLibrary.Command;
using MysticLightLibrary.Interface;
using GamingMonitor.MutilLanguage;
using System.Windows.Interop;
using MonitorMysticLight.Helper;
using Microsoft.Win32;
using NotifyIcon = System.Windows.Forms.NotifyIcon;
using MouseButtons = System.Windows.Forms.MouseButtons;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;
using MenuItem = System.Windows.Forms.MenuItem;
using ContextMenu = System.Windows.Forms.ContextMenu;


namespace MonitorMysticLight
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Terminal-session change notification (lock, unlock, user switch). WndProc answers it by
        /// re-running InitUI so the panel reflects the stored state again.
        /// </summary>
        private const int WM_WTSSESSION_CHANGE = 0x02B1;
        /// <summary>
        /// Kept so Window_Closed can remove the WndProc hook it added.
        /// </summary>
        private HwndSource hwndSrc;
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Shared picker instance taken in Init. It is closed before drags, window moves, device
        /// switches and every UpdateUI, so a popup never stays open over state that has just
        /// changed.
        /// </summary>
        private ColorPickerControl ColorPickerCtrl;
        /// <summary>
        /// Primary screen width at the last resize. SystemEvents_UserPreferenceChanged compares
        /// against it so that unrelated preference changes do not rescale the window.
        /// </summary>
        private double cSystemWidth;

        private int _monitorcount;
        /// <summary>
        /// Setting the count resets navigation to the first-monitor state. With two or more
        /// monitors the label shows and only Next is enabled; with zero or one both buttons are
        /// disabled. UpdateMonitorSwitch refines the buttons afterwards for other indexes.
        /// </summary>
        public int MonitorCount
        {
            get { return _monitorcount; }
            set
            {
                _monitorcount = value;
                if (_monitorcount > 1)
                {
                    LbMonitorCount.Visibility = Visibility.Visible;
                    BtnNextMonitor.IsEnabled = true;
                    BtnPreviousMonitor.IsEnabled = false;
                }
                else
                {
                    LbMonitorCount.Visibility = Visibility.Collapsed;
                    BtnNextMonitor.IsEnabled = false;
                    BtnPreviousMonitor.IsEnabled = false;
                }
                RaisePropertyChanged("MonitorCount");
            }
        }

        private int _numberofmonitor;
        /// <summary>
        /// One-based position of the shown monitor; UpdateMonitorSwitch sets it from a zero-based
        /// index.
        /// </summary>
        public int NumberOfMonitor
        {
            get { return _numberofmonitor; }
            set
            {
                _numberofmonitor = value;
                RaisePropertyChanged("NumberOfMonitor");
            }
        }
        /// <summary>
        /// Key of the selected LED in LEDStateSetting.LEDNumList as a string, e.g. "3". It stays ""
        /// until InitUI reads the stored value.
        /// </summary>
        private string selectedLedNumber = "";
        private WindowViewModel viewmodel = new WindowViewModel();
        /// <summary>
        /// Mirrored into viewmodel.IsColorMenuClosed by the color menu's open and close handlers.
        /// </summary>
        private bool IsColorMenuClosed = true;
        /// <summary>
        /// Current window size. It starts at the 1180 by 615 base and
        /// MonitorResolutionChange_ResizeUI scales it.
        /// </summary>
        private double mainwindowHeight = 615;
        private double mainwindowWidth = 1180;
        /// <summary>
        /// InitializeComponent must run first because Init touches named controls. DataContext is
        /// set before Init so the view model changes made during InitUI are visible.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = viewmodel;
            Init();
            MonitorResolutionChange_ResizeUI();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The window handle exists only once the source is initialized, so the hook for controller
        /// messages is added here rather than in the constructor.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            hwndSrc = PresentationSource.FromVisual(this) as HwndSource;
            hwndSrc.AddHook(WndProc);
            // WM_WTSSESSION_CHANGE comes only to a window registered for it.
            Win32Api.WTSRegisterSessionNotification(hwndSrc.Handle, 0);
        }

        /// <summary>
        /// Undoes the subscriptions made in Init and the WndProc hook, then hides and disposes the
        /// tray icon so it does not linger after exit. Any exception during this cleanup is
        /// swallowed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {

            try
            {
                foreach (IStaticPanel control in StaticPanel.Children.OfType<UserControl>())
                {
                    control.OnLogoLightSwitch -= NXGLogoLightSwitch_Click;
                    control.OnPopupClosed -= Staticpanel_OnPopupClosed;
                }
                if (hwndSrc != null)
                {
                    hwndSrc.RemoveHook(WndProc);
                }

                if (notifyIcon != null)
                {
                    notifyIcon.Visible = false;
					notifyIcon.Dispose();
				}
			}
			catch { }
        }
        /// <summary>
        /// DragMove throws InvalidOperationException when the left button is no longer down, so
        /// both catches keep a quick click from failing.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ColorPickerCtrl.CloseColorPicker();
                this.DragMove();
            }
            catch (System.InvalidOperationException)
            {
            }
            catch (Exception)
            {

            }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            ColorPickerCtrl.CloseColorPicker();
        }
        private void BtnWindowMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Close only hides the window. The tray Open item or an ActiveAPP message brings it back,
        /// and only the tray Exit item shuts down.
        /// </summary>
        private void BtnWindowClose_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The panel stays disabled until the controller replies with a SwitchDevice setting event,
        /// which WndProc uses to update the view and re-enable it.
        /// </summary>
        private void BtnNextMonitor_Click(object sender, RoutedEventArgs e)
        {
            MainPanel.IsEnabled = false;
            ColorPickerCtrl.CloseColorPicker();
            MsgSender.Send((int)LEDMsg.WinMsg.SwitchDevice, (int)SwitchState.Next);
        }

        private void BtnPreviousMonitor_Click(object sender, RoutedEventArgs e)
        {
            MainPanel.IsEnabled = false;
            ColorPickerCtrl.CloseColorPicker();
            MsgSender.Send((int)LEDMsg.WinMsg.SwitchDevice, (int)SwitchState.Previous);
        }

        /// <summary>
        /// Tag holds the one-based LED number. In select-all mode, clicking the already selected
        /// LED re-points SelectedColor to LedNumColor[tag - 1]; this relies on the list being
        /// ordered so that index equals number minus one (Tag "3" gives LedNumColor[2]). Otherwise
        /// the matching gradient and color model are selected and the choice is persisted with
        /// SetLedNumber. If no model matches, the previous selectedLedNumber is saved again.
        /// </summary>
        private void Select_led(object sender, RoutedEventArgs e)
        {
            RadioButton radio_led = sender as RadioButton;
            int tagnum = Convert.ToInt32(radio_led.Tag);
            if (viewmodel.ColorSelectAll)
            {
                if (selectedLedNumber == radio_led.Tag.ToString())
                {
                    if (viewmodel.LedNumColor.Count > 0)
                    {
                        viewmodel.SelectedColor = viewmodel.LedNumColor[tagnum - 1];
                    }
                }
            }
            else
            {
                viewmodel.SetSelectGradientColor(tagnum);
                foreach (StaticColorModel item in viewmodel.LedNumColor)
                {
                    if (item.Lednumber == radio_led.Tag.ToString())
                    {
                        viewmodel.SelectedColor = item;
                        selectedLedNumber = item.Lednumber;
                    }
                }
                LEDStateSetting.SetLedNumber(selectedLedNumber);
            }
        }

        /// <summary>
        /// Live preview only: sender is the picked Color itself, and the colors are written into
        /// the view model. Nothing is persisted here; ContextMenu_Closed or
        /// Staticpanel_OnPopupClosed commit or revert later. The brush is made by parsing the
        /// Color's string form.
        /// </summary>
        private void PickerChangeColor(object sender, EventArgs e)
        {
            if (viewmodel.SelectedColor == null) { return; }

            Color color = (Color)sender;
            BrushConverter brushConverter = new BrushConverter();
            System.Windows.Media.SolidColorBrush SelectedBrush = (System.Windows.Media.SolidColorBrush)brushConverter.ConvertFromString(color.ToString());

            // Select-all paints every LED and turns every gradient segment into a flat band of the
            // same color.
            if (viewmodel.ColorSelectAll)
            {
                foreach (StaticColorModel item in viewmodel.LedNumColor)
                {
                    item.Ledcolor = SelectedBrush;
                }
                foreach (GradientColorModel item in viewmodel.LedGradientNumColor)
                {
                    item.StartColor = color;
                    item.StopColor = color;
                }

            }
            else
            {
                viewmodel.SelectedColor.Ledcolor = SelectedBrush;
                viewmodel.ChangeSelectGradientColor(color);
            }

        }

        #region led mode selection
        /// <summary>
        /// Each mode handler goes through SwitchMode, which persists the mode and tells the
        /// controller. They are subscribed and unsubscribed as a group by AddLedModeCheckedEvent
        /// and RemoveLedModeCheckedEvent.
        /// </summary>
        private void RbtnMeteor_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Meteor);
        }

        private void RbtnWaterDrop_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Meteor);
        }

        private void RbtnStatc_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Static);
        }

        private void RbtnRandom_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Random);
        }

        private void RbtnRainbow_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Rainblow);
        }

        private void RbtnMarquee_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Marquee);
        }

        private void RbtnLightning_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Lightning);
        }

        private void RbtnFlashing_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Flashing);
        }

        private void RbtnDisable_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Disable);
        }

        private void RbtnBreathing_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Breathing);
        }

        private void RbtnAudio_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Audio);
        }

        private void RbtnSynchronize_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Synchronize);
        }

        #endregion led mode selection

        private void ColorMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Subscribes again what ContextMenu_Closed removes.
            System.Windows.Controls.ContextMenu contextMenu = sender as System.Windows.Controls.ContextMenu;
            contextMenu.Closed += ContextMenu_Closed;
            ((ColorPicker)contextMenu.Items.OfType<Border>().Single().Child).OnChageColor += PickerChangeColor;
            // Lets bindings know a picker is open; ContextMenu_Closed sets it back.
            IsColorMenuClosed = false;
            viewmodel.IsColorMenuClosed = IsColorMenuClosed;
        }

        /// <summary>
        /// Commits or reverts the preview when the color menu closes. With ApplySetting set, the
        /// colors go into LEDNumList (all LEDs or the selected one) and are saved under the current
        /// device version. ForceSync with the stored mode then makes the controller re-apply them,
        /// and the flag is cleared so a later close without Apply reverts.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.ContextMenu).Closed -= ContextMenu_Closed;
            System.Windows.Controls.ContextMenu contextMenu = sender as System.Windows.Controls.ContextMenu;
            IsColorMenuClosed = true;
            viewmodel.IsColorMenuClosed = IsColorMenuClosed;
            // The picker is the Child of the menu's only Border item; Single throws if there is
            // not exactly one.
            ColorPicker picker = (ColorPicker)contextMenu.Items.OfType<Border>().Single().Child;
            picker.OnChageColor -= PickerChangeColor;
            if (picker.ApplySetting)
            {

                if (viewmodel.ColorSelectAll)
                {
                    foreach (StaticColorModel item in viewmodel.LedNumColor)
                    {
#pragma warning disable CS0618 // 類型或成員已經淘汰
                        LEDStateSetting.LEDNumList[item.Lednumber] = item.Ledcolor.ToString();
#pragma warning restore CS0618 // 類型或成員已經淘汰
                    }
                    // Saving under the device version string keeps a separate color list per
                    // device version.
                    LEDStateSetting.SaveLEDNumList(viewmodel.CurrentDeviceVer.ToString());

                }
                else
                {
#pragma warning disable CS0618 // 類型或成員已經淘汰
                    LEDStateSetting.LEDNumList[selectedLedNumber] = viewmodel.SelectedColor.Ledcolor.ToString();
#pragma warning restore CS0618 // 類型或成員已經淘汰

                    LEDStateSetting.SaveLEDNumList(viewmodel.CurrentDeviceVer.ToString());
                }
                MsgSender.Send((int)LEDMsg.WinMsg.ForceSync, LEDStateSetting.GetMode());
                picker.ApplySetting = false;
            }
            else
            {
                // Without Apply, the single selected LED gets its stored color fed back through
                // PickerChangeColor. The Color is passed as sender, which is what that handler
                // casts.
                if (viewmodel.ColorSelectAll == false)
                {
#pragma warning disable CS0618 // 類型或成員已經淘汰
                    PickerChangeColor(ColorConverter.ConvertFromString(LEDStateSetting.LEDNumList[selectedLedNumber]), null);
#pragma warning restore CS0618 // 類型或成員已經淘汰
                }
            }
        }

        /// <summary>
        /// Same commit path for the static panels' own popup, but it always writes every LED.
        /// Without Apply, LoadLedNumber reloads the stored colors over the preview.
        /// </summary>
        private void Staticpanel_OnPopupClosed(object sender, RoutedEventArgs e)
        {
            ColorPicker picker = sender as ColorPicker;
            if (picker.ApplySetting)
            {
                foreach (StaticColorModel item in viewmodel.LedNumColor)
                {
#pragma warning disable CS0618 // 類型或成員已經淘汰
                    LEDStateSetting.LEDNumList[item.Lednumber] = item.Ledcolor.ToString();
#pragma warning restore CS0618 // 類型或成員已經淘汰
                }
                LEDStateSetting.SaveLEDNumList(viewmodel.CurrentDeviceVer.ToString());
                MsgSender.Send((int)LEDMsg.WinMsg.ForceSync, LEDStateSetting.GetMode());
                picker.ApplySetting = false;
            }
            else
            {
                LoadLedNumber();
            }
        }

        /// <summary>
        /// The right button opens the tray context menu, so only other buttons restore the window.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                ShowInForeground();
        }

        private void mnOpen_Click(object sender, EventArgs e)
        {
            ShowInForeground();
        }

        private void mnExit_Click(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Persists the logo light toggle and asks the controller to sync, passing a fixed argument
        /// rather than the current mode.
        /// </summary>
        private void NXGLogoLightSwitch_Click(object sender, RoutedEventArgs e)
        {
            LEDStateSetting.SetDragonShieldLightEnable((sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked.Value);
            MsgSender.Send((int)LEDMsg.WinMsg.ForceSync, 100);
        }

        /// <summary>
        /// Every message returns IntPtr.Zero and handled is never set, so WPF keeps processing
        /// them. SettingChanged carries an event id in wParam and its payload in lParam.
        /// </summary>
        IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {

                case WM_WTSSESSION_CHANGE:
                    try
                    {
                        // Failures while re-reading state after a session change are swallowed so
                        // the message loop is not disrupted.
                        InitUI();
                    }
                    catch { }
                    break;


                case (int)LEDMsg.WinMsg.SettingChanged:
                    switch (wParam.ToInt32())
                    {
                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.SettingAudioLEDMode:
                            break;
                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.SettingAmbientLight:
                            break;

                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.SettingPELRAVELAmbientTool:
                            break;
                        // The controller has closed control, so input is blocked until a later
                        // message enables the panel.
                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.CloseControlInterface:
                            MainPanel.IsEnabled = false;
                            break;
                        // lParam is the monitor count, and the panel is usable only when it is
                        // above zero. Device state and mode are reloaded, and setting MonitorCount
                        // resets the buttons, so the label restarts at monitor 1.
                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.SentMonitorCount:
                            int monitorcount = lParam.ToInt32();
                            if (monitorcount > 0)
                            {
                                MainPanel.IsEnabled = true;
                            }
                            else
                            {
                                MainPanel.IsEnabled = false;
                            }
                            UpdateDeviceVerState();
                            UpdateUI((LEDMsg.CmdMode)LEDStateSetting.GetMode());
                            MonitorCount = monitorcount;
                            LbMonitorCount.Content = $"{LanguageProvider.FindString(LanguageProvider.ResourceType.Monitor)}-1";
                            break;

                        // After a ROM update completes or fails, the panel stays disabled until a
                        // later SentMonitorCount or SwitchDevice event enables it.
                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.EASROMUpdateCompeted:
                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.EASROMUpdateFaild:
                            MainPanel.IsEnabled = false;
                            ColorPickerCtrl.CloseColorPicker();
                            break;

                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.SwitchDevice:
                            // lParam is the zero-based index of the device the controller switched
                            // to.
                            UpdateMonitorSwitch(lParam.ToInt32());
                            MainPanel.IsEnabled = true;
                            break;
                        case (int)MysticLightLibrary.LEDMsg.SettingEvent.RemoteCallCmdMode:
                            // For a remote color change the stored selection and colors are
                            // reloaded first. RemoteSwitchMode then updates only the UI, without
                            // sending the mode back.
                            if (lParam.ToInt32() == (int)LEDMsg.CmdMode.SetLEDNumber)
                            {
                                RemoteUpdateColorSet();
                            }
                            RemoteSwitchMode((LEDMsg.CmdMode)lParam.ToInt32());

                            break;
                    }

                    break;

                // Another process asks this window to come to the front.
                case (int)LEDMsg.WinMsg.ActiveAPP:
                    ShowInForeground();
                    break;
            }
            return IntPtr.Zero;
        }

/// <summary>
/// If the controller window is not found by its title, the controller executable next to this app
/// is launched and the panel is disabled until the controller reports monitors. Mode handlers are
/// wired only after InitUI, so the radio button that UpdateUI checks at startup does not trigger
/// SwitchMode through these subscriptions and resend the mode.
/// </summary>
private void Init()
{
    if(!MsgSender.CheckWindowExist("PELRAVEL Creator MysticLight Controller"))
    {
        ProcessHelper.Launch(AppDomain.CurrentDomain.BaseDirectory + "\\CreatorMysticLightController.exe"); 
        MainPanel.IsEnabled = false; 
    }
#pragma warning disable CS0618 // 類型或成員已經淘汰
    SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
#pragma warning restore CS0618 // 類型或成員已經淘汰
    SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
    // Each panel reports logo toggles and popup closes here; Window_Closed removes these handlers.
    foreach (IStaticPanel control in StaticPanel.Children.OfType<UserControl>())
    {
        control.OnLogoLightSwitch += NXGLogoLightSwitch_Click;
        control.OnPopupClosed += Staticpanel_OnPopupClosed;
    }
    // Assigned before InitUI because UpdateUI calls CloseColorPicker on it.
    ColorPickerCtrl = ColorPickerControl.GetInstance();
    InitUI();
    AddLedModeCheckedEvent();
    InitialTray();
}

        /// <summary>
        /// UserPreferenceChanged fires for many reasons, so the window is rescaled only when the
        /// primary width differs from the cached one. Errors are swallowed.
        /// </summary>
        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            try
            {
                if (this.cSystemWidth != SystemParameters.PrimaryScreenWidth)
                {
                    MonitorResolutionChange_ResizeUI();
                }
            }
            catch { }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            MonitorResolutionChange_ResizeUI();
        }

        /// <summary>
        /// Reads the stored selected LED, device index and device count. Setting MonitorCount first
        /// resets the buttons. For an index above zero, UpdateMonitorSwitch fixes the buttons and
        /// reloads device and mode state. For index zero the label shows monitor 1 and only the
        /// device state is reloaded. Conversion failures are swallowed, but the final UpdateUI
        /// still applies the stored mode.
        /// </summary>
        private void InitUI()
        {
            selectedLedNumber = LEDStateSetting.GetLedNum().ToString();
            try
            {
                int deviceindex = Convert.ToInt32(LEDStateSetting.GetCurrentDeviceIndex());
                MonitorCount = Convert.ToInt32(LEDStateSetting.GetDeviceCount());
                if (deviceindex > 0)
                {
                    UpdateMonitorSwitch(deviceindex);
                }
                else
                {
                    LbMonitorCount.Content = $"{LanguageProvider.FindString(LanguageProvider.ResourceType.Monitor)}-1";
                    UpdateDeviceVerState();
                }
                // No devices reported means there is nothing to control, so the panel is disabled.
                if (MonitorCount < 1)
                {
                    MainPanel.IsEnabled = false;
                }
            }
            catch { }
            UpdateUI((LEDMsg.CmdMode)LEDStateSetting.GetMode());
        }

        /// <summary>
        /// Builds the tray icon only once. The balloon timeout is in milliseconds, and the system
        /// may show it for a different time.
        /// </summary>
        private void InitialTray()
        {
            if (notifyIcon == null)
            {

                notifyIcon = new NotifyIcon();
                notifyIcon.Text = "Creator MysticLight";
#pragma warning disable CS0618 // 類型或成員已經淘汰
                notifyIcon.Icon = CreatorMysticLight.Properties.Resources.mystic_light_creator_app_icon;
#pragma warning restore CS0618 // 類型或成員已經淘汰
                notifyIcon.BalloonTipText = "Creator MysticLight";
                notifyIcon.MouseClick += new MouseEventHandler(this.notifyIcon_MouseClick);
#pragma warning disable CS0618 // 類型或成員已經淘汰
                notifyIcon.ContextMenu = new ContextMenu(InitMenuItems());
#pragma warning restore CS0618 // 類型或成員已經淘汰
                notifyIcon.Visible = true;
                notifyIcon.ShowBalloonTip(500);
            }
        }

        /// <summary>
        /// Restores from hidden or minimized and then asks the OS to focus the window handle.
        /// Exceptions are swallowed.
        /// </summary>
        private void ShowInForeground()
        {
            try
            {
                //Show window if windows was hide
                if (!IsVisible)
                    Show();

                //Resume window if window is minimized
                if (WindowState == WindowState.Minimized)
                    WindowState = WindowState.Normal;
                Win32Api.FocusWindow(new WindowInteropHelper(this).Handle);
            }
            catch (Exception)
            {
            }
        }
        private MenuItem[] InitMenuItems()
        {
            MenuItem mnOpen = new MenuItem(LanguageProvider.FindString(LanguageProvider.ResourceType.Open));
            mnOpen.Click += new EventHandler(mnOpen_Click);
            // A WinForms menu item whose text is "-" is drawn as a separator between Open and
            // Exit.
            MenuItem mnLine = new MenuItem("-");
            MenuItem mnExit = new MenuItem(LanguageProvider.FindString(LanguageProvider.ResourceType.Exit));
            mnExit.Click += new System.EventHandler(mnExit_Click);
            return new MenuItem[] { mnOpen, mnLine, mnExit };
        }

        /// <summary>
        /// Reached from the tray Exit item. Dispose(bool) ends the application through
        /// Application.Current.Shutdown.
        /// </summary>
        private void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {


            Application.Current.Shutdown();
        }
        /// <summary>
        /// Refreshes LEDNumList from the store and then takes one of two paths. If LED models
        /// already exist, their brushes are overwritten in place and the gradient segments between
        /// neighbours are recolored. If none exist, the LED and gradient lists are built from
        /// scratch for the current device version. Either way, the stored selected LED becomes the
        /// selected color.
        /// </summary>
        private void LoadLedNumber()
        {
            LEDStateSetting.SyncLEDNumberListData();
            //update leds color
            if (viewmodel.LedNumColor.Count > 0)
            {
                foreach (var item in LEDStateSetting.LEDNumList)
                {

                    // Keys are one-based LED numbers, so key "3" maps to list index 2.
                    int index = Convert.ToInt32(item.Key) - 1;
                    viewmodel.LedNumColor[index].Ledcolor = (System.Windows.Media.SolidColorBrush)new BrushConverter().ConvertFromString(item.Value);
                    // The first LED has no predecessor segment. For LED n above 1, segment n-2
                    // runs from LED n-1 to LED n; for example LED 3 updates LedGradientNumColor[1]
                    // from LedNumColor[1] to LedNumColor[2].
                    if ((index + 1) > 1)
                    {
                        Color startcolor = (Color)ColorConverter.ConvertFromString(viewmodel.LedNumColor[(index + 1) - 2].Ledcolor.ToString());
                        Color endcolor = (Color)ColorConverter.ConvertFromString(viewmodel.LedNumColor[index].Ledcolor.ToString());
                        viewmodel.LedGradientNumColor[index - 1].StartColor = startcolor;
                        viewmodel.LedGradientNumColor[index - 1].StopColor = endcolor;
                    }
                }
            }
            else
            {

                foreach (var item in LEDStateSetting.LEDNumList)
                {
                    StaticColorModel stcolor = new StaticColorModel();
                    stcolor.Lednumber = item.Key;
                    stcolor.Ledcolor = (System.Windows.Media.SolidColorBrush)new BrushConverter().ConvertFromString(item.Value);
                    // Each segment needs the previous LED already added to LedNumColor, so this
                    // path relies on the dictionary yielding keys in ascending order starting at
                    // "1".
                    if (Convert.ToInt32(stcolor.Lednumber) > 1)
                    {
                        Color startcolor = (Color)ColorConverter.ConvertFromString(viewmodel.LedNumColor[Convert.ToInt32(stcolor.Lednumber) - 2].Ledcolor.ToString());
                        Color endcolor = (Color)ColorConverter.ConvertFromString(stcolor.Ledcolor.ToString());
                        GradientColorModel gradientColor = new GradientColorModel { StartColor = startcolor, StopColor = endcolor };
                        // The panel whose MysticVer matches the device decides the gradient shape
                        // and the LED count of a full ring.
                        foreach (IStaticPanel control in StaticPanel.Children)
                        {
                            if (viewmodel.CurrentDeviceVer == control.MysticVer)
                            {
                                // Stored for the circle-closing check below.
                                viewmodel.CurrentGradientColorMaxmizeCount = control.MaxmizeGradientCount;
                                switch (control.ColorDirection)
                                {
                                    case GradientColorDirection.LeftToRight:
                                        gradientColor.CreateHorizontalGradientColor(control.ColorDirection);
                                        break;
                                    case GradientColorDirection.RightToLeft:
                                        gradientColor.CreateHorizontalGradientColor(control.ColorDirection);
                                        break;
                                    case GradientColorDirection.UpToDown:
                                        gradientColor.CreateVerticalGradientColor(control.ColorDirection);
                                        break;
                                    case GradientColorDirection.Circle:
                                        gradientColor.CreateCircleGradientColor(Convert.ToInt32(stcolor.Lednumber), control.MaxmizeGradientCount);
                                        break;

                                }
                                break;
                            }
                        }

                        viewmodel.LedGradientNumColor.Add(gradientColor);
                        // For circular layouts, the last LED also gets a closing segment back to
                        // the first. With a ring of 8, LED 8 links to LedNumColor[8 - 8], which is
                        // LED 1. Single throws unless exactly one panel matches the device
                        // version, and the catch then just skips the closing segment.
                        try
                        {
                            if (StaticPanel.Children.Cast<IStaticPanel>().Single(s => s.MysticVer == viewmodel.CurrentDeviceVer).ColorDirection == GradientColorDirection.Circle
                            && (Convert.ToInt32(stcolor.Lednumber) == viewmodel.CurrentGradientColorMaxmizeCount))
                            {
                                Color startcolorCircle = (Color)ColorConverter.ConvertFromString(stcolor.Ledcolor.ToString());
                                Color endcolorCircle = (Color)ColorConverter.ConvertFromString(viewmodel.LedNumColor[Convert.ToInt32(stcolor.Lednumber) - viewmodel.CurrentGradientColorMaxmizeCount].Ledcolor.ToString());
                                GradientColorModel gradientColorModel = new GradientColorModel { StartColor = startcolorCircle, StopColor = endcolorCircle };
                                gradientColorModel.CreateCircleGradientColor(Convert.ToInt32(stcolor.Lednumber), viewmodel.CurrentGradientColorMaxmizeCount);
                                viewmodel.LedGradientNumColor.Add(gradientColorModel);
                            }
                        }
                        catch { }

                    }
                    // Added after its segment so the next LED can read it as its predecessor.
                    viewmodel.LedNumColor.Add(stcolor);
                }
            }
            // The stored LED is the selected one from the start, as Select_led expects.
            viewmodel.SelectedColor = viewmodel.LedNumColor.FirstOrDefault(s => s.Lednumber == selectedLedNumber);
            viewmodel.SetSelectGradientColor(Convert.ToInt32(selectedLedNumber));
        }

        /// <summary>
        /// Rebuilds only the gradient list from stored colors, taking predecessor colors from the
        /// existing LedNumColor. Unlike LoadLedNumber, it builds no circle shape or closing
        /// segment.
        /// </summary>
        private void UpdateGradientColor()
        {
            if (viewmodel.LedGradientNumColor.Count != 0)
            {
                viewmodel.LedGradientNumColor.Clear();
            }
            foreach (var item in LEDStateSetting.LEDNumList)
            {
                StaticColorModel stcolor = new StaticColorModel();
                stcolor.Lednumber = item.Key;
                stcolor.Ledcolor = (System.Windows.Media.SolidColorBrush)new BrushConverter().ConvertFromString(item.Value);
                if (Convert.ToInt32(stcolor.Lednumber) > 1)
                {
                    Color startcolor = (Color)ColorConverter.ConvertFromString(viewmodel.LedNumColor[Convert.ToInt32(stcolor.Lednumber) - 2].Ledcolor.ToString());
                    Color endcolor = (Color)ColorConverter.ConvertFromString(stcolor.Ledcolor.ToString());
                    GradientColorModel gradientColor = new GradientColorModel { StartColor = startcolor, StopColor = endcolor };
                    foreach (IStaticPanel control in StaticPanel.Children)
                    {
                        if (viewmodel.CurrentDeviceVer == control.MysticVer)
                        {
                            switch (control.ColorDirection)
                            {
                                case GradientColorDirection.LeftToRight:
                                    gradientColor.CreateHorizontalGradientColor(control.ColorDirection);
                                    break;
                                case GradientColorDirection.RightToLeft:
                                    gradientColor.CreateHorizontalGradientColor(control.ColorDirection);
                                    break;
                                case GradientColorDirection.UpToDown:
                                    gradientColor.CreateVerticalGradientColor(control.ColorDirection);
                                    break;
                            }
                            break;
                        }
                    }

                    viewmodel.LedGradientNumColor.Add(gradientColor);
                }
            }
        }

        /// <summary>
        /// number is zero-based and the label is one-based. With 3 monitors, number 1 shows monitor
        /// 2 and enables both buttons, while number 2 shows monitor 3 and enables only Previous.
        /// Device state and mode UI are then reloaded for the newly shown device.
        /// </summary>
        private void UpdateMonitorSwitch(int number)
        {
            NumberOfMonitor = number + 1;
            LbMonitorCount.Content = $"{LanguageProvider.FindString(LanguageProvider.ResourceType.Monitor)}-" + NumberOfMonitor;
            if (NumberOfMonitor < 2)
            {
                BtnNextMonitor.IsEnabled = true;
                BtnPreviousMonitor.IsEnabled = false;
            }
            else if (NumberOfMonitor >= 2 && NumberOfMonitor < MonitorCount)
            {
                BtnNextMonitor.IsEnabled = true;
                BtnPreviousMonitor.IsEnabled = true;
            }
            else if (NumberOfMonitor >= MonitorCount)
            {
                BtnNextMonitor.IsEnabled = false;
                BtnPreviousMonitor.IsEnabled = true;
            }
            UpdateDeviceVerState();
            UpdateUI((LEDMsg.CmdMode)LEDStateSetting.GetMode());
        }




        /// <summary>
        /// The stored version string is parsed case-insensitively; Enum.Parse throws on an unknown
        /// name. Default is rewritten and saved as other_version.
        /// </summary>
        private void UpdateDeviceVerState()
        {
            NuvotonVer ver = (NuvotonVer)Enum.Parse(typeof(NuvotonVer), LEDStateSetting.GetDeviceCommandVer(), true);
            if (ver == NuvotonVer.Default)
            {
                ver = NuvotonVer.other_version;
                LEDStateSetting.SetDeviceCommandVer(ver.ToString());
            }
            //No control device
            if (ver == NuvotonVer.other_version)
            {
                viewmodel.CurrentDeviceVer = ver;

                if (viewmodel.LedGradientNumColor.Count > 0)
                {
                    viewmodel.LedGradientNumColor.Clear();
                }
                if (viewmodel.LedNumColor.Count > 0)
                {
                    viewmodel.LedNumColor.Clear();
                }
            }
            else
            {
                //Device is same ver with previous select
                if (ver == viewmodel.CurrentDeviceVer)
                {
                    // For the same version the existing models are kept and loaded only if empty,
                    // so the user's in-progress view is not rebuilt.
                    if (viewmodel.LedNumColor.Count == 0)
                    {
                        LoadLedNumber();
                    }
                }
                //Device is not same ver with previous select
                else
                {
                    // For a new version both lists are cleared first, because LoadLedNumber's
                    // build path appends to them and needs them empty.
                    viewmodel.CurrentDeviceVer = ver;
                    if (viewmodel.LedNumColor.Count > 0)
                    {
                        viewmodel.LedNumColor.Clear();
                    }
                    if (viewmodel.LedGradientNumColor.Count > 0)
                    {
                        viewmodel.LedGradientNumColor.Clear();
                    }
                    LoadLedNumber();
                }

            }
        }

        /// <summary>
        /// Sets the static flag and the current mode, closes the picker, and hides the preview GIF
        /// unless the mode has one. It then checks the matching radio button. Checking raises
        /// Checked, which is why SwitchMode and RemoteSwitchMode unhook the mode handlers around
        /// this call.
        /// </summary>
        private void UpdateUI(LEDMsg.CmdMode mode)
        {
            if (mode == LEDMsg.CmdMode.Static)
            {
                viewmodel.IsStaticMode = true;
            }
            else
            {
                viewmodel.IsStaticMode = false;
            }
            viewmodel.CurrentLEDMode = mode;
            ColorPickerCtrl.CloseColorPicker();
            GifImage.Visibility = Visibility.Hidden;
            switch (mode)
            {

                case LEDMsg.CmdMode.Static:
                    RbtnStatc.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Audio:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Gaming-Echo-black.gif");
                    RbtnAudio.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Breathing:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Breathing-black.gif");
                    RbtnBreathing.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Disable:
                    RbtnDisable.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Flashing:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Flashing-black.gif");
                    RbtnFlashing.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Lightning:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Lightning-black.gif");
                    RbtnLightning.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Marquee:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Marquee-black.gif");
                    RbtnMarquee.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Rainblow:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Rainbow-black.gif");
                    RbtnRainbow.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Random:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Random-black.gif");
                    RbtnRandom.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Meteor:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Meteor-black.gif");
                    RbtnMeteor.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.Synchronize:
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri(@"pack://application:,,,/EffectImage/Synchronize-black.gif");
                    RbtnSynchronize.IsChecked = true;
                    break;
                case LEDMsg.CmdMode.WaterDrop:
                    break;

            }
        }

        /// <summary>
        /// Disabling collapses the grid's checkboxes (also disabled) and rectangles; enabling shows
        /// them again.
        /// </summary>
        private void UpdateColorPickerControlState(Grid controls, bool isEnable)
        {
            foreach (Control control in controls.Children.OfType<CheckBox>())
            {
                control.IsEnabled = isEnable;
                if (isEnable == false)
                {
                    control.Visibility = Visibility.Collapsed;
                }
                else
                {
                    control.Visibility = Visibility.Visible;
                }
            }
            foreach (Rectangle control in controls.Children.OfType<Rectangle>())
            {
                if (isEnable == false)
                {
                    control.Visibility = Visibility.Collapsed;
                }
                else
                {
                    control.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Syncs the grid's checkboxes with ColorSelectAll: all unchecked when it is off, all
        /// checked when it is on.
        /// </summary>
        private void UpdateColorBoxControlState(Grid controls)
        {
            if (viewmodel.ColorSelectAll == false)
            {
                foreach (CheckBox control in controls.Children.OfType<CheckBox>())
                {
                    if (control is CheckBox cb)
                    {
                        if (cb.IsChecked.Value)
                        {
                            cb.IsChecked = false;
                        }
                    }
                }
            }
            else
            {
                foreach (CheckBox control in controls.Children.OfType<CheckBox>())
                {
                    if (control is CheckBox cb)
                    {
                        cb.IsChecked = true;
                    }
                }
            }
        }
        /// <summary>
        /// Paired with RemoveLedModeCheckedEvent so UpdateUI can set IsChecked without re-entering
        /// SwitchMode.
        /// </summary>
        private void AddLedModeCheckedEvent()
        {
            RbtnAudio.Checked += RbtnAudio_Checked;
            RbtnBreathing.Checked += RbtnBreathing_Checked;
            RbtnDisable.Checked += RbtnDisable_Checked;
            RbtnFlashing.Checked += RbtnFlashing_Checked;
            RbtnLightning.Checked += RbtnLightning_Checked;
            RbtnMarquee.Checked += RbtnMarquee_Checked;
            RbtnRainbow.Checked += RbtnRainbow_Checked;
            RbtnRandom.Checked += RbtnRandom_Checked;
            RbtnStatc.Checked += RbtnStatc_Checked;
            RbtnMeteor.Checked += RbtnMeteor_Checked;
            RbtnSynchronize.Checked += RbtnSynchronize_Checked;
        }
        private void RemoveLedModeCheckedEvent()
        {
            RbtnAudio.Checked -= RbtnAudio_Checked;
            RbtnBreathing.Checked -= RbtnBreathing_Checked;
            RbtnDisable.Checked -= RbtnDisable_Checked;
            RbtnFlashing.Checked -= RbtnFlashing_Checked;
            RbtnLightning.Checked -= RbtnLightning_Checked;
            RbtnMarquee.Checked -= RbtnMarquee_Checked;
            RbtnRainbow.Checked -= RbtnRainbow_Checked;
            RbtnRandom.Checked -= RbtnRandom_Checked;
            RbtnStatc.Checked -= RbtnStatc_Checked;
            RbtnMeteor.Checked -= RbtnMeteor_Checked;
            RbtnSynchronize.Checked -= RbtnSynchronize_Checked;
        }

        /// <summary>
        /// Persists the mode, tells the controller to apply it, and then refreshes the UI with the
        /// handlers detached. Without detaching, the IsChecked change in UpdateUI would call
        /// SwitchMode again.
        /// </summary>
        private void SwitchMode(LEDMsg.CmdMode mode)
        {
#pragma warning disable CS0618 // 類型或成員已經淘汰
            LEDStateSetting.SetMode((int)mode);
#pragma warning disable CS0618 // 類型或成員已經淘汰
            MsgSender.Send((int)LEDMsg.WinMsg.ForceSync, (int)mode);
            RemoveLedModeCheckedEvent();
            UpdateUI(mode);
            AddLedModeCheckedEvent();
        }

        /// <summary>
        /// The controller already has this mode, so only the UI changes and nothing is sent back.
        /// </summary>
        private void RemoteSwitchMode(LEDMsg.CmdMode mode)
        {


            RemoveLedModeCheckedEvent();
            UpdateUI(mode);
            AddLedModeCheckedEvent();

        }

        /// <summary>
        /// Picks up the LED selection the controller stored before reloading colors, so
        /// LoadLedNumber selects the right LED.
        /// </summary>
        private void RemoteUpdateColorSet()
        {
            selectedLedNumber = LEDStateSetting.GetLedNum().ToString();

            LoadLedNumber();

        }

        /// <summary>
        /// Primary widths up to 1920 scale the window linearly, and wider screens keep the base
        /// size. For example, 1280 gives 1280 / 1920 = 0.667, so the window becomes about 787 by
        /// 410. The same ratio is passed to every static panel.
        /// </summary>
        private void MonitorResolutionChange_ResizeUI()
        {

            MysticLightLibrary.NativeMethod.getScalingFactor();
            double zoomRatio = 1;
            cSystemWidth = SystemParameters.PrimaryScreenWidth;
            if (SystemParameters.PrimaryScreenWidth <= 1920)
            {
                zoomRatio = 1920 - (1920 - SystemParameters.PrimaryScreenWidth);
                zoomRatio /= 1920;
            }
            mainwindowHeight = 615 * zoomRatio;
            mainwindowWidth = 1180 * zoomRatio;
            foreach (UserControl control in StaticPanel.Children.OfType<UserControl>())
            {
                ((IStaticPanel)control).UIScaling = zoomRatio;
            }
            this.Height = mainwindowHeight;
            this.Width = mainwindowWidth;
        }

        /// <summary>
        /// When the marquee text is taller than the sender's set Height, the font is shrunk by the
        /// square root of the height ratio. For example, Height 20 and actual height 40 give a
        /// factor of 0.707, so size 14 becomes floor(9.9) = 9.
        /// </summary>
        private void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is TextBlock tbk)
            {
                var tbkheight = tbk.Height;
                if (TxbMarquee.ActualHeight > tbkheight)
                {
                    var factor = Math.Sqrt(tbkheight / TxbMarquee.ActualHeight);
                    TxbMarquee.FontSize = Math.Floor(TxbMarquee.FontSize * factor);
                }

            }

        }

        /// <summary>
        /// Persists the select-all choice so it survives restarts.
        /// </summary>
        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            LEDStateSetting.SetColorSelectAll(true);
        }

        private void RbColorSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            LEDStateSetting.SetColorSelectAll(false);
        }

        /// <summary>
        /// Restores default colors in the store and rebuilds the view from them. It then switches
        /// to select-all and has the controller re-apply the current mode.
        /// </summary>
        private void BtnLoadDefaultColor_Click(object sender, RoutedEventArgs e)
        {
            LEDStateSetting.RestoreDefaultColor();
            LoadLedNumber();
            viewmodel.ColorSelectAll = true;
            MsgSender.Send((int)LEDMsg.WinMsg.ForceSync, LEDStateSetting.GetMode());
        }
    }
}
