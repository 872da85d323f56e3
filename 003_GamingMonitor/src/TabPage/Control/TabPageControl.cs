using GamingMonitor.Interface;
using GamingMonitor.TabPage.Profile;
using GamingMonitor.TabPage.Profile.Info;
using Microsoft.Win32;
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

        private void vm_OnApplySettingDone(object sender, EventArgs e)
        {
            if (isLoading)
            {
                isLoading = false;
                OnLoadProfileDone?.Invoke(null, null);
            }
        }

        /// <summary>
        /// A micro key changed a value of the profile: the bindings show it, and it is saved.
        /// </summary>
        private void vm_OnMarcokeyUpdateUI(object sender, EventArgs e)
        {
            OnChangeProfile?.Invoke(null, null);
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
            vm.SendCommands();
            OnChangeProfile?.Invoke(null, null);
        }

        protected void Mode_Changed(object sender, EventArgs e)
        {
            if (((ComboBox)sender).SelectedItem == null)
            {
                return;
            }
            vm.CurProfile.CreatorModeType = (PageFactory.CreatorModeType)((ComboBox)sender).SelectedItem;
            vm.SetMode();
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
                vm.ClosePIPPBP();
            }
            OnChangeProfile?.Invoke(null, null);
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
