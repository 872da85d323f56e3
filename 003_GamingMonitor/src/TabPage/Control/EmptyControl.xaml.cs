/*
 * A blank tab page that meets the ITabPage contract with no behaviour of its own. Every lifecycle
 * method is empty and loading monitor status ignores its argument, so it can be shown wherever a
 * page is required without touching the monitor.
 */
using GamingMonitor.Interface;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GamingMonitor.TabPage.Control
{
    /// <summary>
    /// Interaction logic for EmptyControl.xaml
    /// </summary>
    public partial class EmptyControl : UserControl, ITabPage
    {
        /// <summary>
        /// These events are declared to satisfy the interface. None of the methods below raise
        /// them, so handlers attached to this page are not called by these methods.
        /// </summary>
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

        public EmptyControl()
        {
            // Loads the controls defined in the matching XAML.
            InitializeComponent();
        }

        public void LoadMonitorStatus(object monitorData)
        {
        }


        //Init
        public void Init()
        {
        }


        //關閉頁面時要先做什麼在這, 例如先離開線上模式
        public void Close()
        {
        }

        //選到此頁面來要做什麼
        public void Select()
        {
        }
        
        //切換到其他頁面前要做什麼
        public void Unselect()
        {
        }

        //刪除此頁面前要做什麼
        public void Delete()
        {
        }

        // Remove/Add event
        public void RemoveEvent()
        {
        }

        public void AddEvent()
        {
        }

    }

}
