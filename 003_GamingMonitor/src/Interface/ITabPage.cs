using System;

namespace GamingMonitor.Interface
{
    /// <summary>
    /// A page shown in a tab of the main window. The window view model hooks these events when
    /// the page is selected and unhooks them when it leaves.
    /// </summary>
    public interface ITabPage
    {
        event EventHandler OnDelect;
        event EventHandler OnChangeProfile;
        event EventHandler OnLoadProfileDone;
        event EventHandler OnApplySetting;
        event EventHandler OnSettingDone;
        event EventHandler OnFreeSyncChange;
        event EventHandler OnControlInitDone;
        event EventHandler OnCheckMonitor;
        event EventHandler OnAfterCheckCommandDone;
        event EventHandler OnHDRContentOnOff;

        void LoadMonitorStatus(object monitorData);
        void Init();
        void Close();
        void Select();
        void Unselect();
        void Delete();
        void RemoveEvent();
        void AddEvent();
    }
}
