using GamingMonitor.SettingPage.Control;
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GamingMonitor.SettingPage
{
    /// <summary>
    /// System settings of the monitor (input, audio, OSD, navi keys), the micro key's function,
    /// the global hotkeys and the start with Windows, over SettingViewModel.
    /// </summary>
    public partial class SettingControl : UserControl
    {
        private SettingViewModel viewModel;
        private MicroKeyUnit microKeyUnit = MicroKeyUnit.GetInstance();

        /// <summary>
        /// Made once the monitor is known, so the view model reads its model; saved hotkeys are
        /// registered here.
        /// </summary>
        public SettingControl()
        {
            InitializeComponent();
            viewModel = new SettingViewModel();
            DataContext = viewModel;
            viewModel.AddHotkey();
        }

        /// <summary>
        /// A registered hotkey was pressed; id is its HotkeyID.
        /// </summary>
        public void SendHotKeyFunction(int id)
        {
            viewModel.SendHotKeyFunction(id);
        }

        public void LoadMicroKeyList()
        {
            MicroKeyBox.ItemsSource = microKeyUnit.GetFunctionKetList();
            MicroKeyBox.SelectedValuePath = "FuncID";
            MicroKeyBox.SelectedValue = (int)microKeyUnit.GetModelMicroKeyFun();
            LoadMicroKeyValueList();
        }

        /// <summary>
        /// The choices of the micro key's function (a profile, an input source...) come from the
        /// handler of that function; a function without choices leaves the list empty. The unit
        /// keeps a choice by its name, a crosshair by its number.
        /// </summary>
        private void LoadMicroKeyValueList()
        {
            MicroKeyValueBox.ItemsSource = microKeyUnit.GetKeySubValueList((MonitorDevice.SupportModels)viewModel.CurrentModel);
            string value = microKeyUnit.GetMicroKeySubValue();
            int number;
            if (microKeyUnit.GetModelMicroKeyFun() == MicroKeyUnit.FuncActive.Crosshair && int.TryParse(value, out number))
            {
                MicroKeyValueBox.SelectedIndex = number;
            }
            else
            {
                MicroKeyValueBox.SelectedItem = value;
            }
        }

        private void Choice_Click(object sender, RoutedEventArgs e)
        {
            BaseSetting choice = (BaseSetting)((FrameworkElement)sender).DataContext;
            BaseCmd cmd = (BaseCmd)((FrameworkElement)sender).Tag;
            if (cmd == viewModel.SystemSetting.InputSource)
            {
                viewModel.SelectInputSource(cmd.CmdType, Convert.ToInt32(choice.Tag));
            }
            else
            {
                viewModel.SendCMD(cmd.CmdType, Convert.ToInt32(choice.Tag));
            }
            viewModel.UpdateBehavior(cmd.CmdType, Convert.ToInt32(choice.Tag));
        }

        private void Setting_Changed(object sender, EventArgs e)
        {
            FrameworkElement control = (FrameworkElement)sender;
            int value = control is Slider ? (int)((Slider)control).Value : ((ComboBox)control).SelectedIndex;
            if (value >= 0)
            {
                viewModel.SendCMD(((BaseCmd)control.Tag).CmdType, value);
                viewModel.UpdateBehavior(((BaseCmd)control.Tag).CmdType, value);
            }
        }

        private void RestoreNaviKey_Click(object sender, RoutedEventArgs e)
        {
            viewModel.RestoreDefaultNaviKey();
        }

        private void MicroKey_Changed(object sender, EventArgs e)
        {
            if (MicroKeyBox.SelectedValue != null)
            {
                microKeyUnit.ChangeOneKeyFunction((MonitorDevice.SupportModels)viewModel.CurrentModel, (MicroKeyUnit.FuncActive)MicroKeyBox.SelectedValue);
                LoadMicroKeyValueList();
            }
        }

        private void MicroKeyValue_Changed(object sender, EventArgs e)
        {
            if (MicroKeyValueBox.SelectedItem != null)
            {
                string value = microKeyUnit.GetModelMicroKeyFun() == MicroKeyUnit.FuncActive.Crosshair ? MicroKeyValueBox.SelectedIndex.ToString() : (string)MicroKeyValueBox.SelectedItem;
                microKeyUnit.ChangeOneKeyFunValue((MonitorDevice.SupportModels)viewModel.CurrentModel, value);
            }
        }

        private void EditMicroKey_Click(object sender, RoutedEventArgs e)
        {
            if (MicroKeyBox.SelectedValue != null)
            {
                microKeyUnit.SwitchToFunctionPage((MicroKeyUnit.FuncActive)MicroKeyBox.SelectedValue);
            }
        }

        private void HotkeyEnabled_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetHotkeyStatus(viewModel.HotkeyEnabled);
            if (viewModel.HotkeyEnabled)
            {
                viewModel.AddHotkey();
            }
            else
            {
                viewModel.RemoveHotkey();
            }
        }

        private void Hotkey_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            viewModel.SetHotkey(HotkeyItems.Items.IndexOf(((FrameworkElement)sender).DataContext), Keyboard.Modifiers, e.Key, e.SystemKey);
            // A modifier pressed alone unregisters the entry's keys and sets nothing, so the list's
            // combinations are registered again.
            viewModel.AddHotkey();
        }

        private void ClearHotkey_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetHotkey(HotkeyItems.Items.IndexOf(((FrameworkElement)sender).DataContext));
        }

        private void RestoreHotkey_Click(object sender, RoutedEventArgs e)
        {
            viewModel.RestoreHotkey();
            viewModel.SaveHotkeyList();
        }

        private void AutoStart_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetAutoStartUp(((CheckBox)sender).IsChecked == true);
        }
    }
}
