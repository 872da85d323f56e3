using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using Microsoft.Win32;
using MonitorControlLibrary;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GamingMonitor.TabPage.Control
{
    /// <summary>
    /// What the model pages share. A page's controls bind to a PageCtrlViewModel over the tab's
    /// profile; a setting control holds its profile command in Tag, and a change by the user
    /// sends that command through the view model.
    /// </summary>
    public class TabPageControl : UserControl, ITabPage
    {
        public event EventHandler OnDelect;
        public event EventHandler OnChangeProfile;
        public event EventHandler OnLoadProfileDone;
        public event EventHandler OnApplySetting;
        public event EventHandler OnSettingDone;
        public event EventHandler OnFreeSyncChange;
        public event EventHandler OnControlInitDone;
        public event EventHandler OnCheckMonitor;
        public event EventHandler OnAfterCheckCommandDone;
        public event EventHandler OnHDRContentOnOff;

        public static Array CreatorModes { get { return Enum.GetValues(typeof(PageFactory.CreatorModeType)); } }

        protected PageCtrlViewModel vm;

        /// <summary>
        /// The standard tab shows what the monitor holds; a custom tab applies its own profile.
        /// </summary>
        protected virtual bool IsStandard { get { return false; } }

        private bool isLoading;

        /// <summary>
        /// DataContext is the tab's profile, set by WindowViewModel before this call.
        /// </summary>
        public void Init()
        {
            vm = new PageCtrlViewModel();
            vm.CurProfile = DataContext as ProfileInfo;
            vm.Init();
            vm.OnMarcokeyUpdateUI += vm_OnMarcokeyUpdateUI;
            vm.OnApplySettingDone += vm_OnApplySettingDone;
            vm.OnRemote += vm_OnRemote;
            vm.OnHotkeySwitchMode += vm_OnHotkeySwitchMode;
            vm.OnHotkeyCrosshair += vm_OnHotkeyCrosshair;
            vm.OnCheckMonitorStatus += vm_OnCheckMonitorStatus;
            vm.OnOneSettingDone += vm_OnOneSettingDone;
            vm.OnAfterCheckingCommandSetting += vm_OnAfterCheckingSetting;
            vm.OnAfterCheckingProfileSetting += vm_OnAfterCheckingSetting;
            vm.OnCheckFreeSycnStatus += vm_OnCheckFreeSycnStatus;
            vm.OnDeviceDetect += vm_OnDeviceDetect;
            ((FrameworkElement)Content).DataContext = vm;
        }

        /// <summary>
        /// monitorData is the last status list read from the monitor.
        /// </summary>
        public void LoadMonitorStatus(object monitorData)
        {
            vm.UpdateProfile();
            if (IsStandard)
            {
                List<BaseCmd> status = monitorData as List<BaseCmd>;
                if (status != null)
                {
                    ProfileConverter.GetInstance().Convert(status, vm.CurProfile);
                }
                // The list may be older than the last custom tab's settings: read them again.
                vm.CheckMonitorStatus();
                vm.Init_UpdateBehaviors();
                OnLoadProfileDone?.Invoke(null, null);
            }
            else
            {
                ProfileConverter.GetInstance().UpdateSourceProfile(vm.CurProfile);
                vm.Init_UpdateBehaviors();
                isLoading = true;
                vm.ApplyProfileSetting();
            }
        }

        /// <summary>
        /// The page hands on to the window what the monitor reports of its commands.
        /// </summary>
        private void vm_OnApplySettingDone(object sender, EventArgs e)
        {
            OnApplySetting?.Invoke(null, null);
            if (isLoading)
            {
                isLoading = false;
                OnLoadProfileDone?.Invoke(null, null);
            }
        }

        private void vm_OnOneSettingDone(object sender, EventArgs e)
        {
            OnSettingDone?.Invoke(sender, null);
        }

        private void vm_OnAfterCheckingSetting(object sender, EventArgs e)
        {
            OnAfterCheckCommandDone?.Invoke(null, null);
        }

        private void vm_OnCheckFreeSycnStatus(object sender, EventArgs e)
        {
            OnFreeSyncChange?.Invoke(sender, null);
        }

        /// <summary>
        /// With no monitor attached the page's controls have nothing to send to.
        /// </summary>
        private void vm_OnDeviceDetect(bool isDetected)
        {
            Dispatcher.BeginInvoke(new Action(() => IsEnabled = isDetected));
        }

        /// <summary>
        /// A micro key changed a value of the profile: the bindings show it, and it is saved.
        /// </summary>
        private void vm_OnMarcokeyUpdateUI(object sender, EventArgs e)
        {
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// The monitor's status is read, raised on the command queue's thread: a change the page
        /// queued goes out after it, once.
        /// </summary>
        private void vm_OnCheckMonitorStatus(object sender, EventArgs e)
        {
            OnCheckMonitor?.Invoke(null, null);
            Dispatcher.BeginInvoke(new Action(() =>
            {
                vm.CheckSendingCmdStatus();
                vm.ClearCMD();
            }));
        }

        /// <summary>
        /// A setting from the phone, raised on the remote connection's thread. It is applied to
        /// this page's profile and sent on the remote path, which answers the phone when it is
        /// sent; a setting the profile holds disabled is not sent.
        /// </summary>
        private void vm_OnRemote(int Cmd, int value)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                CommandType type = (CommandType)Cmd;
                BaseCmd cmd = vm.CurProfile.BuildAllCMD(vm.GetCurentModel(), vm.CurrentUartVersion).Find(x => x.CmdType == type);
                if (cmd == null || !cmd.Enabled)
                {
                    return;
                }
                vm.ChangeProfileValue(type, value);
                vm.UpdateBehavior(type, value);
                OnChangeProfile?.Invoke(null, null);
            }));
        }

        /// <summary>
        /// The mode switch hotkey; sender is the next mode's index.
        /// </summary>
        private void vm_OnHotkeySwitchMode(object sender, EventArgs e)
        {
            SwitchMode((PageFactory.CreatorModeType)(int)sender);
        }

        private void vm_OnHotkeyCrosshair(object sender, EventArgs e)
        {
            Crosshair_Click(null, null);
        }

        public void Close()
        {
            vm.Close();
        }

        public void Select()
        {
        }

        public void Unselect()
        {
        }

        public void Delete()
        {
            vm.RemoveAllAppLink();
        }

        public void RemoveEvent()
        {
        }

        public void AddEvent()
        {
        }

        protected void Setting_Changed(object sender, EventArgs e)
        {
            FrameworkElement control = (FrameworkElement)sender;
            int value;
            if (control is Slider)
            {
                value = (int)((Slider)control).Value;
            }
            else if (control is ComboBox)
            {
                value = ((ComboBox)control).SelectedIndex;
            }
            else
            {
                value = ((CheckBox)control).IsChecked == true ? 1 : 0;
            }
            if (value < 0)
            {
                return;
            }
            BaseCmd cmd = (BaseCmd)control.Tag;
            vm.SendCMD(cmd.CmdType, value);
            // Settings that depend on this one are enabled or disabled by the model's rules.
            vm.UpdateBehavior(cmd.CmdType, value);
            OnChangeProfile?.Invoke(null, null);
        }

        protected void ColorTemperature_Changed(object sender, EventArgs e)
        {
            vm.SetColorTemperauter(((ComboBox)sender).SelectedIndex);
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// The custom colour temperature's red, green and blue, as the sliders keep them in the
        /// profile.
        /// </summary>
        protected void CustomColor_Changed(object sender, EventArgs e)
        {
            vm.SetColorValue(vm.CurProfile.Image.ColorR.CmdValue, vm.CurProfile.Image.ColorG.CmdValue, vm.CurProfile.Image.ColorB.CmdValue);
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// Tag names the command: Saturation_RGB or Saturation_CMY from the saturation sliders,
        /// Hue_RGB or Hue_CMY from the hue sliders.
        /// </summary>
        protected void SaturationHue_Changed(object sender, EventArgs e)
        {
            CommandType type = (CommandType)Enum.Parse(typeof(CommandType), (string)((FrameworkElement)sender).Tag);
            bool isSaturation = type == CommandType.Saturation_RGB || type == CommandType.Saturation_CMY;
            vm.SetSatuarationHueColor(type, isSaturation ? vm.SaturationColor : vm.HueColor);
            OnChangeProfile?.Invoke(null, null);
        }

        protected void Mode_Changed(object sender, EventArgs e)
        {
            if (((ComboBox)sender).SelectedItem == null)
            {
                return;
            }
            SwitchMode((PageFactory.CreatorModeType)((ComboBox)sender).SelectedItem);
        }

        /// <summary>
        /// CurMode is the mode the switch hotkey steps on from.
        /// </summary>
        private void SwitchMode(PageFactory.CreatorModeType mode)
        {
            vm.CurProfile.CreatorModeType = mode;
            vm.CurProfile.CurMode.CmdValue = (int)mode;
            vm.SetMode();
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// The screen assistance style the button's item names; it shows from the next start.
        /// </summary>
        protected void CrosshairStyle_Click(object sender, RoutedEventArgs e)
        {
            vm.SetCrosshair(((BaseRadioBtn)((FrameworkElement)sender).DataContext).Tag);
            vm.UpdateUI_Crosshair();
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// Screen assistance on or off, as the profile has it now.
        /// </summary>
        protected void Crosshair_Click(object sender, RoutedEventArgs e)
        {
            vm.ChangeCrosshair();
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// OFF ends the game timer; timer 1 to 4 starts with its minutes and seconds, a 0:00 one
        /// raised to one second.
        /// </summary>
        protected void GameTimer_Changed(object sender, EventArgs e)
        {
            int index = ((ComboBox)sender).SelectedIndex;
            if (index > 0)
            {
                vm.CheckMinizeAlarmClock();
                vm.SetGameTimer(index);
                vm.SetSelectedGameTimer(index);
                vm.StartGameTimer();
            }
            else if (index == 0)
            {
                vm.CloseGameTimer();
            }
            OnChangeProfile?.Invoke(null, null);
        }

        protected void RefreshRate_Click(object sender, RoutedEventArgs e)
        {
            vm.SetFPSCounter(!vm.CheckFPSCounterValue());
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// A value the binding keeps in the profile only, sent when its function starts next.
        /// </summary>
        protected void Profile_Changed(object sender, EventArgs e)
        {
            OnChangeProfile?.Invoke(null, null);
        }

        protected void PIPPBP_Changed(object sender, EventArgs e)
        {
            int index = ((ComboBox)sender).SelectedIndex;
            if (index > 0)
            {
                vm.SetPIPPBP(index);
                vm.StartPIPPBP();
            }
            else
            {
                // ClosePIPPBP sends what it queues at once: it is not to go out again after a
                // later status read.
                vm.ClosePIPPBP();
                vm.ClearCMD();
            }
            OnChangeProfile?.Invoke(null, null);
        }

        protected void DisplaySwitch_Click(object sender, RoutedEventArgs e)
        {
            vm.SetDisplaySwitch();
        }

        protected void AudioSwitch_Click(object sender, RoutedEventArgs e)
        {
            vm.SetAudioSwitch();
        }

        protected void RestoreDefault_Click(object sender, RoutedEventArgs e)
        {
            vm.RestoreDefault();
            vm.ApplyProfileSetting();
            OnChangeProfile?.Invoke(null, null);
        }

        protected void Delete_Click(object sender, RoutedEventArgs e)
        {
            OnDelect?.Invoke(vm.CurProfile.FileName, null);
        }

        /// <summary>
        /// Tag is the text box with the new name. The standard profile's and the creator modes'
        /// names, and those of the other profiles, are not taken; the icon positions and the linked
        /// applications kept under the old name follow the profile.
        /// </summary>
        protected void Rename_Click(object sender, RoutedEventArgs e)
        {
            TextBox nameBox = (TextBox)((FrameworkElement)sender).Tag;
            string newName = nameBox.Text.Trim();
            string oldName = vm.CurProfile.FileName;
            bool isTaken = newName.Length == 0 || vm.CheckDefaultProfileNameExist(newName);
            if (!isTaken)
            {
                vm.CurProfile.FileName = newName;
                isTaken = vm.CheckProfileNameExist();
                vm.CurProfile.FileName = oldName;
            }
            if (isTaken || newName == oldName)
            {
                nameBox.Text = oldName;
                return;
            }
            vm.ChangeNameWithPos(newName);
            vm.ReNameAppLink(newName, oldName);
            vm.CurProfile.FileName = newName;
            OnChangeProfile?.Invoke(null, null);
        }

        /// <summary>
        /// Each profile of a file saved as ProfileEditor saves them becomes a new tab, unless its
        /// name is taken.
        /// </summary>
        protected void Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Profile (*.txt)|*.txt" };
            WindowViewModel window = Window.GetWindow(this).DataContext as WindowViewModel;
            if (dialog.ShowDialog() != true || window == null)
            {
                return;
            }
            foreach (ProfileInfo info in ProfileEditor.GetInstance().ImportProfiles(dialog.FileName))
            {
                if (!vm.CheckDefaultProfileNameExist(info.FileName) && !MonitorCtrlUnit.GetInstance().CheckProfileNameExist(info))
                {
                    window.AddTabItem(info, true);
                }
            }
        }

        protected void AddAppLink_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Application (*.exe)|*.exe" };
            if (dialog.ShowDialog() == true)
            {
                vm.AddAppLink(dialog.FileName, System.IO.Path.GetFileNameWithoutExtension(dialog.FileName));
                OnChangeProfile?.Invoke(null, null);
            }
        }

        protected void RemoveAppLink_Click(object sender, RoutedEventArgs e)
        {
            // The first entry of the list is the add button's own and stays.
            LinkAppInfo link = ((FrameworkElement)sender).DataContext as LinkAppInfo;
            if (link.Index < 2)
            {
                return;
            }
            vm.RemoveAppLink(link.Index);
            OnChangeProfile?.Invoke(null, null);
        }
    }
}
