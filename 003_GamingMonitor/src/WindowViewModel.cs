/*
 * Acts as the main window's view model: it wires the device coordinator, monitor detector, display
 * controller, monitor control unit, remote unit, LED units, micro-key unit and firmware updater
 * together, and re-raises their callbacks as its own events for the window. Init attaches handlers
 * and starts the units, and when the coordinator reports initialisation done the profile tabs are
 * loaded, the monitor list is rebuilt and the first status query is sent. Profile tabs live in
 * TabCollection, whose Tag strings are renumbered to their positions after each add or delete and
 * then saved. GetTabContent builds one page at a time into curCtrl, moving every event
 * subscription from the old page to the new one. The firmware section picks an update type from
 * the chosen files, moves a progress bar from updater messages and resets the bar on success or
 * failure.
 */
namespace GamingMonitor
{
    using GamingMonitor.Helper;
    using GamingMonitor.Interface;
    using GamingMonitor.Message;
    using MsgSender = GamingMonitor.Message.MsgSender;
    using GamingMonitor.Monitor;
    using GamingMonitor.Monitor.DeviceDetector;
    using GamingMonitor.Monitor.Display;
    using GamingMonitor.Monitor.FunctionKey;
    using GamingMonitor.Monitor.MysticLight;
    using GamingMonitor.Monitor.Remote;
    using GamingMonitor.Monitor.Remote.FileExchander;
    using static GamingMonitor.Monitor.Remote.Package;
    using GamingMonitor.Monitor.SteelSeries;
    using GamingMonitor.MutilLanguage;
    using GamingMonitor.TabPage;
    using GamingMonitor.TabPage.Profile;
    using GamingMonitor.TabPage.Profile.Info;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using FWUpdaterDll;
    using MonitorControlLibrary;
    using FWUpdaterDll.Interface;

    /// <summary>
    /// Registers itself with the micro-key unit through IMicroKey during Init, so key presses for
    /// it arrive through onMicroKeyPressed.
    /// </summary>
    public class WindowViewModel: INotifyPropertyChanged, IMicroKey
    {
        /// <summary>
        /// Which function area is active; SetFunctionStatus stores it and GetCurrentFuncStatus
        /// reads it back, with no other use in this class.
        /// </summary>
        public enum FunctionStatus
        {
            Main,
            SplitWindow,
            Tool,
            OneKey
        }

        /// <summary>
        /// Does no work. Init must be called before any method that touches the units, since those
        /// fields stay null until then; only monitorCtrlUnit is filled by its field initializer.
        /// </summary>
        public WindowViewModel()
        {
        }

        /// <summary>
        /// Replaced wholesale in devCoordinator_OnInitialDone by the tab list from PageUnit; the
        /// setter notifies so bindings switch to the new collection instead of watching the old
        /// one.
        /// </summary>
        public ObservableCollection<TabInfo> TabCollection
        {
            get
            {
                return tabCollection;
            }
            set
            {
                tabCollection = value;
                OnPropertyChanged("TabCollection");
            }
        }

        /// <summary>
        /// Numeric model id from the coordinator, reread after initialisation and after each
        /// monitor switch; until then it holds the value from _currentmodel's initializer.
        /// </summary>
        public int CurrentModel
        {
            get
            {
                return _currentmodel;
            }
            set
            {
                _currentmodel = value;
                OnPropertyChanged("CurrentModel");
            }
        }

        /// <summary>
        /// All tabs are deselected first so that only the new tab ends up selected.
        /// </summary>
        public void AddTabItem(ProfileInfo info, bool isImport)
        {
            foreach (TabInfo tab in TabCollection)
            {
                tab.TabSelected = false;
            }
            // The linked apps are passed through the control unit with the profile file name
            // before the tab is built, so the stored profile holds the list the unit returns.
            info.LinkAppList = monitorCtrlUnit.ModifyAppList(info.LinkAppList, info.FileName);
            // TabCollection.Count before the add is the new tab's position, e.g. three existing
            // tabs give position 3.
            TabCollection.Add(PageUnit.CreateTabInfo(PageFactory.PageType.Custom, info, TabCollection.Count));
            monitorCtrlUnit.AddNewPorifleWithIconPos(isImport);
            TabCollection.Last().TabSelected = true;
            // ProfileChanged renumbers every Tag and starts the save timer, so the added profile
            // gets persisted.
            ProfileChanged(null, null);
        }

        /// <summary>
        /// Removes the first tab whose profile FileName equals tabName; an unknown name changes
        /// nothing, and unlike DeleteProfile the remaining Tags are not renumbered here.
        /// </summary>
        public void RemoveTabItem(string tabName)
        {
            TabInfo deleteTabInfo = null;
            foreach (TabInfo curTabInfo in TabCollection)
            {
                if (curTabInfo.Info.FileName.Equals(tabName))
                {
                    deleteTabInfo = curTabInfo;
                    break;
                }
            }

            if (deleteTabInfo != null)
            {
                TabCollection.Remove(deleteTabInfo);
            }
        }

        /// <summary>
        /// Builds the page for the tab whose FileName is tabName and makes it the current page.
        /// Returns null when no tab matches; if the factory returns null, the old page has already
        /// been closed and unhooked, curCtrl is left null and the loop moves on to later tabs.
        /// </summary>
        public UserControl GetTabContent(string tabName, object monitorData)
        {
            foreach (TabInfo curTabInfo in TabCollection)
            {
                if (curTabInfo.Info.FileName.Equals(tabName))
                {
                    // The previous page is closed and every handler removed before it is replaced;
                    // without this the old page would keep raising events into this view model
                    // alongside the new one.
                    if (curCtrl != null)
                    {
                        (curCtrl as ITabPage).Close();
                        (curCtrl as ITabPage).OnDelect -= DeleteTab;
                        (curCtrl as ITabPage).OnChangeProfile -= ProfileChanged;
                        (curCtrl as ITabPage).OnLoadProfileDone -= LoadProfileDone;
                        (curCtrl as ITabPage).OnApplySetting -= WindowViewModel_OnApplySetting;
                        (curCtrl as ITabPage).OnSettingDone -= WindowViewModel_OnSettingDone;
                        (curCtrl as ITabPage).OnFreeSyncChange -= WindowViewModel_OnFreeSyncChange;
                        (curCtrl as ITabPage).OnCheckMonitor -= WindowViewModel_OnCheckMonitor;
                        (curCtrl as ITabPage).OnAfterCheckCommandDone -= WindowViewModel_OnAfterCheckCommandDone;
                        (curCtrl as ITabPage).OnHDRContentOnOff -= WindowViewModel_OnHDRContentOnOff;
                    }

                    // The tab's page type and the current model together decide which control the
                    // factory builds.
                    curCtrl = PageFactory.newInstance(curTabInfo.Type, GetCurModelType());
                    if (curCtrl != null)
                    {
                        // The tab's position Tag is copied onto the profile, because the page is
                        // bound to Info rather than to the tab.
                        curTabInfo.Info.Tag = curTabInfo.Tag;
                        curCtrl.DataContext = curTabInfo.Info;

                        (curCtrl as ITabPage).Init();
                        (curCtrl as ITabPage).OnDelect += DeleteTab;
                        (curCtrl as ITabPage).OnChangeProfile += ProfileChanged;
                        (curCtrl as ITabPage).OnLoadProfileDone += LoadProfileDone;
                        (curCtrl as ITabPage).OnApplySetting += WindowViewModel_OnApplySetting;
                        (curCtrl as ITabPage).OnSettingDone += WindowViewModel_OnSettingDone;
                        (curCtrl as ITabPage).OnFreeSyncChange += WindowViewModel_OnFreeSyncChange;
                        (curCtrl as ITabPage).OnCheckMonitor += WindowViewModel_OnCheckMonitor;
                        (curCtrl as ITabPage).OnAfterCheckCommandDone += WindowViewModel_OnAfterCheckCommandDone;
                        (curCtrl as ITabPage).OnHDRContentOnOff += WindowViewModel_OnHDRContentOnOff;
                        (curCtrl as ITabPage).LoadMonitorStatus(monitorData);

                        // Handlers are attached after Init and before LoadMonitorStatus, so any
                        // event the page raises while loading status already reaches this class.
                        return curCtrl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same flow as GetTabContent but matches the tab by its Tag string, e.g. "2" for the third
        /// tab after renumbering, and unhooks the previous page without calling Close on it.
        /// </summary>
        public UserControl GetTabContentByIndex(string index, object monitorData)
        {
            foreach (TabInfo curTabInfo in TabCollection)
            {
                if (curTabInfo.Tag.Equals(index))
                {
                    if (curCtrl != null)
                    {
                        (curCtrl as ITabPage).OnDelect -= DeleteTab;
                        (curCtrl as ITabPage).OnChangeProfile -= ProfileChanged;
                        (curCtrl as ITabPage).OnLoadProfileDone -= LoadProfileDone;
                        (curCtrl as ITabPage).OnApplySetting -= WindowViewModel_OnApplySetting;
                        (curCtrl as ITabPage).OnSettingDone -= WindowViewModel_OnSettingDone;
                        (curCtrl as ITabPage).OnFreeSyncChange -= WindowViewModel_OnFreeSyncChange;
                        (curCtrl as ITabPage).OnCheckMonitor -= WindowViewModel_OnCheckMonitor;
                        (curCtrl as ITabPage).OnAfterCheckCommandDone -= WindowViewModel_OnAfterCheckCommandDone;
                        (curCtrl as ITabPage).OnHDRContentOnOff -= WindowViewModel_OnHDRContentOnOff;
                    }

                    // As in GetTabContent, a null result leaves curCtrl null and the search
                    // continues.
                    curCtrl = PageFactory.newInstance(curTabInfo.Type, GetCurModelType());
                    if (curCtrl != null)
                    {
                        curTabInfo.Info.Tag = curTabInfo.Tag;
                        curCtrl.DataContext = curTabInfo.Info;

                        (curCtrl as ITabPage).Init();
                        (curCtrl as ITabPage).OnDelect += DeleteTab;
                        (curCtrl as ITabPage).OnChangeProfile += ProfileChanged;
                        (curCtrl as ITabPage).OnLoadProfileDone += LoadProfileDone;
                        (curCtrl as ITabPage).OnApplySetting += WindowViewModel_OnApplySetting;
                        (curCtrl as ITabPage).OnSettingDone += WindowViewModel_OnSettingDone;
                        (curCtrl as ITabPage).OnFreeSyncChange += WindowViewModel_OnFreeSyncChange;
                        (curCtrl as ITabPage).OnCheckMonitor += WindowViewModel_OnCheckMonitor;
                        (curCtrl as ITabPage).OnAfterCheckCommandDone += WindowViewModel_OnAfterCheckCommandDone;
                        (curCtrl as ITabPage).OnHDRContentOnOff += WindowViewModel_OnHDRContentOnOff;
                        (curCtrl as ITabPage).LoadMonitorStatus(monitorData);

                        return curCtrl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Stops the remote unit only; it is not closed here as it is in Close.
        /// </summary>
        public void TCPStop()
        {
            RemoteUnit.Stop();
        }

        /// <summary>
        /// Shuts each unit down in turn. namedPipeClient is null-checked because it is only created
        /// once the coordinator reports initialisation done; the other fields are dereferenced
        /// directly, so Init must have run.
        /// </summary>
        public void Close()
        {
            devCoordinator.Dispose();
            monitorCtrlUnit.Dispose();
            monitorDetector.Dispose();
            if (namedPipeClient != null)
            {
                namedPipeClient.Close();
            }
            // The remote unit is stopped before it is closed.
            RemoteUnit.Stop();
            RemoteUnit.Close();
            fwUpdater.Release();
        }

        /// <summary>
        /// Passes a session activity change to each unit. Unlike Close, namedPipeClient is used
        /// without a null check, so devCoordinator_OnInitialDone must have run first.
        /// </summary>
        public void SessionChange(bool isActive)
        {
            devCoordinator.ChangeStatus(isActive);
            monitorCtrlUnit.ChangeStatus(isActive);
            monitorDetector.ChangeStatus(isActive);
            namedPipeClient.ChangeStatus(isActive);
            ChangeRemoteStatus(isActive);
            fwUpdater.ChangeStatus(isActive);
        }

        /// <summary>
        /// Starts the remote unit on an active session and stops it otherwise, whenever
        /// CheckRemoteEnabled allows.
        /// </summary>
        private void ChangeRemoteStatus(bool isActive)
        {
            if (CheckRemoteEnabled())
            {
                if (isActive)
                {
                    RemoteUnit.Start();
                }
                else
                {
                    RemoteUnit.Stop();
                }
            }
        }

        /// <summary>
        /// True only with two or more monitors; one or none gives false.
        /// </summary>
        public bool SupportMonitors()
        {
            if (monitorList.Count > 1)
            {
                return true;
            }
            return false;
        }

        public int GetMonitorNumber()
        {
            return monitorList.Count;
        }

        /// <summary>
        /// value is an offset from the current monitor, not an index: with CurSelectedMonitor 1,
        /// value -1 selects monitor 0 and value +1 selects monitor 2. Returns false for an index
        /// outside the list.
        /// </summary>
        public bool SelectMonitor(int value)
        {
            int index = CurSelectedMonitor + value;

            // The arrow buttons are updated before the range check; an out-of-range index matches
            // none of UpdateUI_SelectMonitor's branches and leaves them as they were.
            UpdateUI_SelectMonitor(index);

            if (index >= 0 && index < monitorList.Count)
            {
               
                // The remote client is told the device is changing before the switch itself
                // starts.
                ChangeRemoteCheckStatus(GamingMonitor.Monitor.Remote.Unit.RemoteStatus.Check);
                SendMessageToClient(ConnectType.ServerDeviceChanged, MonitorControlLibrary.CommandType.SETSYS_POWER, "");
                
                // The setter also resets the page init status and tells the coordinator which
                // monitor is selected, so it runs before ChangeMonitor.
                CurSelectedMonitor = index;
                CurMonitorTitle = monitorList[CurSelectedMonitor].ID;
               
                // The coordinator receives the MonitorInfo Index, not the list position.
                ChangeMonitor(monitorList[CurSelectedMonitor].Index);
                // The model is reread after the switch so CurrentModel matches the newly selected
                // monitor.
                CurrentModel = devCoordinator.GetCurrentModel();

                // Sends the new list position through MsgSender once the switch is done.
                MsgSender.SendSwitchMonitorMsg(CurSelectedMonitor, 0);  

                return true;
            }
            return false;
        }

        /// <summary>
        /// Remote-driven variant of SelectMonitor: no ServerDeviceChanged message goes to the
        /// client and the coordinator's RemoteChangeMonitor is used instead of ChangeMonitor.
        /// Returns false for an out-of-range index.
        /// </summary>
        public bool RemoteSelectMonitor(int value)
        {
            int index = CurSelectedMonitor + value;

            UpdateUI_SelectMonitor(index);

            if (index >= 0 && index < monitorList.Count)
            {
                ChangeRemoteCheckStatus(GamingMonitor.Monitor.Remote.Unit.RemoteStatus.Check);

                CurSelectedMonitor = index;
                CurMonitorTitle = monitorList[CurSelectedMonitor].ID;

                devCoordinator.RemoteChangeMonitor(monitorList[CurSelectedMonitor].Index);
                CurrentModel = devCoordinator.GetCurrentModel();

                MsgSender.SendSwitchMonitorMsg(CurSelectedMonitor, 0);

                return true;
            }
            return false;
        }

        public void MonitorDeviceChange()
        {
            monitorDetector.DeviceChanged();
        }

        public void CheckAppLinkStatus(string path)
        {
            monitorCtrlUnit.CheckAppLinkQueue(path);
        }

        public void SendMessageToClient(ConnectType connectType, CommandType commandType, string commandValue)
        {
            monitorCtrlUnit.SendMessageToClient(connectType, commandType, commandValue);
        }

        public void ChangeRemoteCheckStatus(GamingMonitor.Monitor.Remote.Unit.RemoteStatus status)
        {
            monitorCtrlUnit.ChangeRemoteCheckStatus(status);
        }

        /// <summary>
        /// Handlers are attached to each unit before it is started or initialised, so an early
        /// event is not lost. The coordinator is initialised first, the firmware updater started
        /// next, and the monitor detector started last.
        /// </summary>
        public void Init()
        {
            devCoordinator = DeviceCoordinator.GetInstance();
            devCoordinator.OnInitialDone += new EventHandler(devCoordinator_OnInitialDone);
            devCoordinator.OnGetModelFail += new EventHandler(devCoordinator_OnGetModelFail);
            // Init is called after both handlers are attached, so an immediate OnInitialDone or
            // OnGetModelFail is still received.
            devCoordinator.Init();

            profileMagr = new ProfileManager();

            monitorDetector = MonitorDetector.GetInstance();
            monitorDetector.OnStartupDetected += new MonitorDetector.dlg_StartupDetected(monitorDetector_OnStartupDetected);
            monitorDetector.OnDetected += new MonitorDetector.dlg_Detected(monitorDetector_OnDetected);

            displayController = DisplayController.GetInstance();
            displayController.OnSet += new EventHandler(displayController_OnSet);

            SteelSeriesUnit = new GamingMonitor.Monitor.SteelSeries.Unit();

            // monitorCtrlUnit comes from its field initializer, so it already exists here without
            // a GetInstance call in this method.
            monitorCtrlUnit.RemotePowerOn              += new EventHandler(monitorCtrlUnit_RemotePowerOn);
            monitorCtrlUnit.RemoteDeviceChange         += new EventHandler(monitorCtrlUnit_RemoteDeviceChange);
            monitorCtrlUnit.OnSettingRGBLED            += new EventHandler(monitorCtrlUnit_OnSettingRGBLED);
            monitorCtrlUnit.OnGetMonitorStatus         += new EventHandler(monitorCtrlUnit_OnGetMonitorStatus);
            monitorCtrlUnit.OnInitGetMonitorStatusDone += new EventHandler(monitorCtrlUnit_OnInitGetMonitorStatusDone);
            monitorCtrlUnit.OnOneKeySwitchProfile += new MonitorCtrlUnit.dlg_OnOneKeySwitchProfile(MonitorCtrlUnit_OnOneKeySwitchProfile);
            monitorCtrlUnit.OnOneKeyChecking += new MonitorCtrlUnit.dlg_OneKeyChecking(monitorCtrlUnit_OnOneChecking);
            // The control unit's HDR event goes to the same forwarder that pages use, so the
            // window sees one OnHDRContentOnOff for both sources.
            monitorCtrlUnit.OnHDROnOff += new EventHandler(WindowViewModel_OnHDRContentOnOff);

            RemoteUnit = GamingMonitor.Monitor.Remote.Unit.GetInstance();
            RemoteUnit.OnRemote += new GamingMonitor.Monitor.Remote.Unit.Remote_OnRemote(RemoteUnit_OnRemote);
            RemoteUnit.ShowPinCodeEvent += new EventHandler(RemoteUnit_ShowPinCodeEvent);
            RemoteUnit.Init();

            LEDReceiver = Receiver.GetInstance();

            LEDUnit = GamingMonitor.Monitor.MysticLight.Unit.GetInstance();

            // CheckRemoteEnabled returns true, so the remote unit is started on every Init.
            if (CheckRemoteEnabled())
            {
                RemoteUnit.Start();
            }

            microKeyUnit = MicroKeyUnit.GetInstance();
            // Registers this class as a key function; its presses come back through
            // onMicroKeyPressed.
            microKeyUnit.AddKeyFunction(this);
            microKeyUnit.OnEditKeyFunction += new MicroKeyUnit.dlg_EditKeyFunction(MicroKeyUnit_OnEditKeyFunction);

            fwUpdater = GamingMonitor.Monitor.FWUpdater.GetInstance();
            fwUpdater.OnUpdatingStatus += new GamingMonitor.Monitor.FWUpdater.dlg_OnUpdatingStatus(FwUpdater_OnUpdatingStatus);
            fwUpdater.OnUpdateFailed += new GamingMonitor.Monitor.FWUpdater.dlg_OnUpdateFailed(FwUpdater_OnUpdateFailed);
            fwUpdater.Start();

            // Started last, after every handler in this method is attached and every unit field is
            // set, so detection callbacks find them ready.
            monitorDetector.Start();
        }

        /// <summary>
        /// Chooses a localized failure text by update type; a type not listed keeps the previous
        /// text. OnUpdateFWFailed is raised with that text already set, then the bar is hidden, the
        /// button shown and both progress counters zeroed.
        /// </summary>
        private void FwUpdater_OnUpdateFailed()
        {
            switch (fwUpdater.GetCurUpdateType())
            {
                case UpdateType.UpdateEDID:
                    UpdateFailedText = LanguageProvider.FindString(LanguageProvider.ResourceType.EDIDUpadteFailed);
                    break;
                case UpdateType.UpdateFWAndEDIDWithoutBackup:
                case UpdateType.UpdateFWAndEDIDWithBackupColor:
                    UpdateFailedText = LanguageProvider.FindString(LanguageProvider.ResourceType.FirmwareAndEDIDUpdateFailed);
                    break;
                case UpdateType.UpdateFWWithBackupEDIDAndColor:
                    UpdateFailedText = LanguageProvider.FindString(LanguageProvider.ResourceType.FirmwareUpdateFailed);
                    break;
                default:
                    break;
            }

            if (OnUpdateFWFailed != null)
            {
                OnUpdateFWFailed();
            }

            // pValue is cleared with ProgressValue so the next update's first message is measured
            // from zero.
            IsProgressVisible = false;
            FWButtonVisible = true;
            ProgressValue = 0;
            pValue = 0;
        }

        /// <summary>
        /// Each completed stage (firmware, DCU or EDID) adds one to ProgressValue. Done picks
        /// the success text by the current update type and raises OnUpdateFWDone. It then hides the
        /// bar and restores the button, the same reset the failure path does.
        /// </summary>
        private void FwUpdater_OnUpdatingStatus(UpdatingStatus status)
        {
            // Three statuses fall through to the same single step; any status not listed here does
            // nothing.
            switch (status)
            {
                case UpdatingStatus.DisableISP:
                case UpdatingStatus.Completed_DCU:
                case UpdatingStatus.EDIDUpdate:
                    ProgressValue += 1;
                    break;
                case UpdatingStatus.Done:
                    switch (fwUpdater.GetCurUpdateType())
                    {
                        case UpdateType.UpdateEDID:
                            UpdateSucceedText = LanguageProvider.FindString(LanguageProvider.ResourceType.EDIDUpdateSucceed);
                            break;
                        case UpdateType.UpdateFWAndEDIDWithoutBackup:
                        case UpdateType.UpdateFWAndEDIDWithBackupColor:
                            UpdateSucceedText = LanguageProvider.FindString(LanguageProvider.ResourceType.FirmwareAndEDIDUpdateSucceed);
                            break;
                        case UpdateType.UpdateFWWithBackupEDIDAndColor:
                            UpdateSucceedText = LanguageProvider.FindString(LanguageProvider.ResourceType.FirmwareUpdateSucceed);
                            break;
                        default:
                            break;
                    }

                    // The event is raised after UpdateSucceedText is set, so handlers can already
                    // show it.
                    if (OnUpdateFWDone != null)
                    {
                        OnUpdateFWDone();
                    }

                    IsProgressVisible = false;
                    FWButtonVisible = true;
                    ProgressValue = 0;
                    pValue = 0;
                    break;

            }
        }

        /// <summary>
        /// Runs the assignment through the application dispatcher so the property change is raised
        /// on the UI thread. OneKeyCheckDone is the inverse of isDone, so it is true while a check
        /// is still running.
        /// </summary>
        private void monitorCtrlUnit_OnOneChecking(bool isDone)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { OneKeyCheckDone = !isDone; }));
        }

        private void MicroKeyUnit_OnEditKeyFunction(MicroKeyUnit.FuncActive func)
        {
            if (OnEditFunction != null)
            {
                OnEditFunction(func);
            }
        }

        private void MonitorCtrlUnit_OnOneKeySwitchProfile()
        {
            if (OnOneKeyProfileSwitch != null)
            {
                OnOneKeyProfileSwitch();
            }
        }

        /// <summary>
        /// Passes the control unit's sender on, with null args.
        /// </summary>
        void monitorCtrlUnit_OnInitGetMonitorStatusDone(object sender, EventArgs e)
        {
            if (OnInitGetMonitorStatusDone != null)
            {
                OnInitGetMonitorStatusDone(sender, null);
            }
        }

        void monitorCtrlUnit_OnSettingRGBLED(object sender, EventArgs e)
        {
            if (OnSettingRGBLED != null)
            {
                OnSettingRGBLED(null, null);
            }
        }

        /// <summary>
        /// The sender carries the monitor offset as a boxed int, so a sender of another type throws
        /// InvalidCastException. The bool from RemoteSelectMonitor is passed on as the sender of
        /// RemoteDeviceChange, true when the index was in range.
        /// </summary>
        void monitorCtrlUnit_RemoteDeviceChange(object sender, EventArgs e)
        {
            bool result = RemoteSelectMonitor((int)sender);

            if (RemoteDeviceChange != null)
            {
                RemoteDeviceChange(result, null);
            }
        }

        void monitorCtrlUnit_RemotePowerOn(object sender, EventArgs e)
        {
            if (RemotePowerOn != null)
            {
                RemotePowerOn(null, null);
            }
        }

        void RemoteUnit_ShowPinCodeEvent(object sender, EventArgs e)
        {
            if (ShowPinCodeEvent != null)
            {
                ShowPinCodeEvent(sender, e);
            }
        }

        /// <summary>
        /// Cmd and value are not used. Remote commands are dropped while a firmware update runs;
        /// otherwise only OnRemote is raised, with null sender and args.
        /// </summary>
        void RemoteUnit_OnRemote(int Cmd, int value)
        {
            if (fwUpdater.IsFWUpdating())
            {
                return;
            }

            if (OnRemote != null)
            {
                OnRemote(null, null);
            }
        }

        /// <summary>
        /// Returns true unconditionally, so every remote guard in this class passes.
        /// </summary>
        private static bool CheckRemoteEnabled()
        {
            return true;
        }

        void displayController_OnSet(object sender, EventArgs e)
        {
            if (OnDisplaySetting != null)
            {
                OnDisplaySetting(sender, e);
            }
        }

        /// <summary>
        /// Forwarded with null sender and args; UpdateMonitors raises the same event when the
        /// coordinator lists no monitor.
        /// </summary>
        void devCoordinator_OnGetModelFail(object sender, EventArgs e)
        {
            if (OnGetModelFail != null)
            {
                OnGetModelFail(null, null);
            }
        }

        /// <summary>
        /// Runs after the coordinator finishes initialising: the control unit is started, tabs are
        /// loaded and handed to it, app links registered, the pipe client started, the monitor list
        /// rebuilt, and the first status query sent unless a firmware update is in progress.
        /// </summary>
        void devCoordinator_OnInitialDone(object sender, EventArgs e)
        {
            CurrentModel = devCoordinator.GetCurrentModel();
            monitorCtrlUnit.Start();

            pageUnit = PageUnit.GetInstance();
            pConverter = ProfileConverter.GetInstance();
            TabCollection = pageUnit.LoadTabList();
            // The control unit receives the same collection instance that TabCollection now holds.
            monitorCtrlUnit.InitProfileCollection(TabCollection);
            LoadAllAppLinkList();

            namedPipeClient = NamedPipeClient.GetInstance();
            namedPipeClient.OnReceiveMessage += new EventHandler(namedPipeClient_OnReceiveMessage);
            namedPipeClient.OnDisconnect += new EventHandler(namedPipeClient_OnDisconnect);
            namedPipeClient.Start();

            // UpdateMonitors must run before LoadMonitorStatus, which reads monitorList at
            // CurSelectedMonitor.
            UpdateMonitors();

            if (!fwUpdater.IsFWUpdating())
            {
                // LoadMonitorStatus reads TabCollection[0], so the loaded tab list needs at least
                // one tab.
                LoadMonitorStatus();
            }
        }

        void WindowViewModel_OnHDRContentOnOff(object sender, EventArgs e)
        {
            if (OnHDRContentOnOff != null)
            {
                OnHDRContentOnOff(sender, null);
            }
        }

        void WindowViewModel_OnAfterCheckCommandDone(object sender, EventArgs e)
        {
            if (OnAfterCheckCommandDone != null)
            {
                OnAfterCheckCommandDone(null, null);
            }
        }

        void WindowViewModel_OnCheckMonitor(object sender, EventArgs e)
        {
            if (OnCheckMonitor != null)
            {
                OnCheckMonitor(null, null);
            }
        }

        void WindowViewModel_OnFreeSyncChange(object sender, EventArgs e)
        {
            if (OnFreeSyncChange != null)
            {
                OnFreeSyncChange(sender, null);
            }
        }

        /// <summary>
        /// OnSettingDone is forwarded only once the coordinator reports its DLL initialised;
        /// settings-done events before that are dropped.
        /// </summary>
        void WindowViewModel_OnSettingDone(object sender, EventArgs e)
        {
            if (devCoordinator.IsDllInitial())
            {
                if (OnSettingDone != null)
                {
                    OnSettingDone(null, null);
                }
            }
        }

        void WindowViewModel_OnApplySetting(object sender, EventArgs e)
        {
            if (OnApplySetting != null)
            {
                OnApplySetting(null, null);
            }
        }

        void monitorCtrlUnit_OnGetMonitorStatus(object sender, EventArgs e)
        {
            if (OnGetMonitorStatus != null)
            {
                OnGetMonitorStatus(sender, null);
            }
        }

        /// <summary>
        /// At startup a detected monitor initialises the SDK; with none detected,
        /// OnStartDeviceDetect is raised instead.
        /// </summary>
        void monitorDetector_OnStartupDetected(bool isDetected)
        {
            if (isDetected)
            {
                devCoordinator.InitialSDK();
            }
            else
            {
                if (OnStartDeviceDetect != null)
                {
                    OnStartDeviceDetect(null, null);
                }
            }
        }

        /// <summary>
        /// Listeners hear of the change first, with the detected flag as sender; the selection
        /// reset and SDK work follow.
        /// </summary>
        void monitorDetector_OnDetected(bool isDetected)
        {
            if (OnDeviceChanged != null)
            {
                OnDeviceChanged(isDetected, null);
            }

            // reset
            if (TabCollection.Count != 0 & isDetected == true)
            {
                TabCollection[0].TabSelected = true;
                // Going through the CurSelectedMonitor setter resets the page init status and
                // tells the coordinator monitor 0 is selected.
                CurSelectedMonitor = 0;
            }
            // Blocks the calling thread for 500 ms before the SDK is touched.
            System.Threading.Thread.Sleep(500);

            if (isDetected)
            {
                devCoordinator.InitialSDK();

                if (CheckRemoteEnabled())
                {
                    ChangeRemoteCheckStatus(GamingMonitor.Monitor.Remote.Unit.RemoteStatus.Check);
                    SendMessageToClient(ConnectType.ServerDeviceChanged, CommandType.SETSYS_POWER, "");  
                }
                // Cleared on every arrival of a device; OnStartCheckRefreshRate is what sets it
                // back to true.
                OnStartRefreshRateSetDone = false;
            }
            else
            {
                // With no device the SDK is released, the client is told no device is active, and
                // the remote status is turned off.
                devCoordinator.ReleaseSDK();

                if (CheckRemoteEnabled())
                {
                    ChangeRemoteCheckStatus(GamingMonitor.Monitor.Remote.Unit.RemoteStatus.Check);
                    SendMessageToClient(ConnectType.ServerNonDeviceActive, CommandType.SETSYS_POWER, "");
                    SetRemoteStatus(false);
                }
            }
        }

        /// <summary>
        /// The pipe is closed on disconnect and is not restarted here.
        /// </summary>
        void namedPipeClient_OnDisconnect(object sender, EventArgs e)
        {
            namedPipeClient.Close();
        }

        /// <summary>
        /// Incoming pipe messages are accepted and ignored.
        /// </summary>
        void namedPipeClient_OnReceiveMessage(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only records which profile is to go: OnDeleteProfile is raised with the name as sender,
        /// and the name is kept in deleteProfileName for DeleteProfile, which does the removal.
        /// </summary>
        private void DeleteTab(object sender, EventArgs e)
        {
            if (OnDeleteProfile != null)
            {
                OnDeleteProfile(sender, null);
            }
            deleteProfileName = sender as string;
        }

        /// <summary>
        /// Deletes the profile named by the last DeleteTab. The current page's Delete runs first,
        /// then the matching tab is removed and Tags renumbered from 0: tags 0, 1, 2, 3 with tab 2
        /// removed become 0, 1, 2.
        /// </summary>
        public void DeleteProfile()
        {
            int curTab = 0;
            (curCtrl as ITabPage).Delete();
          
            foreach (TabInfo curTabInfo in TabCollection)
            {
                if (curTabInfo.Info.FileName.Equals(deleteProfileName))
                {
                    TabCollection.Remove(curTabInfo);
                    break;
                }
            }

            foreach (TabInfo curTempTabInfo in TabCollection)
            {
                curTempTabInfo.Tag = curTab.ToString();
                curTab++;
            }

            // First throws InvalidOperationException when no tab is left, so at least one tab must
            // remain after the removal.
            TabCollection.First().TabSelected = true;
            // ProfileChanged hands the shortened list to the profile manager and starts its save
            // timer.
            ProfileChanged(null, null);
        }

        public bool CheckSteelSeriesInstalled()
        {
            return SteelSeriesUnit.CheckAppInstalled();
        }

        public void LaunchSteelSeries()
        {
            SteelSeriesUnit.LaunchApp();
        }

        public bool CheckMysticLightInstalled()
        {
            return LEDUnit.CheckAppInstalled();
        }

        /// <summary>
        /// Tries launch routes in order: the main executable in the first registry folder when a
        /// helper executable is present there, otherwise the executable in the second registry
        /// folder; when that path is empty, the monitor LED is turned on and LEDUnit launches its
        /// app. Start failures are swallowed.
        /// </summary>
        public void LaunchMysticLight()
        {
            string programFilePath = RegistryUnit.GetDragonCenterPath();
            if (File.Exists(programFilePath + @"\Mystic_Light\LEDKeeper2.exe"))
            {
                try
                {
                    // Disposing the Process object only releases its handle; the started program
                    // keeps running.
                    using (System.Diagnostics.Process cmdProcess = new System.Diagnostics.Process())
                    {
                        cmdProcess.StartInfo.FileName = programFilePath + @"\DragonCenter.exe";
                        cmdProcess.Start();
                    }
                }
                catch
                {
                }
                
            }
            else
            {
                string mlProgramFilePath = RegistryUnit.GetMysticLight3Path();
                if (string.IsNullOrEmpty(mlProgramFilePath))
                {
                    
                    // The LED is switched on before the fallback launch.
                    SetRGBLEDOn();
                    LEDUnit.LaunchApp();
                }
                else
                {
                    try
                    {
                        using (System.Diagnostics.Process cmdProcess = new System.Diagnostics.Process())
                        {
                            cmdProcess.StartInfo.FileName = mlProgramFilePath + @"\SMysticLight.exe";
                            cmdProcess.Start();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Starts the calibration tool only when its fixed install folder exists; any start failure
        /// is swallowed.
        /// </summary>
        public void LaunchTrueColor()
        {
            string TC32Path = @"C:\Program Files\Portrait Displays\True Color Calibration";
            try
            {
                if (System.IO.Directory.Exists(TC32Path) == true)
                {
                    using (System.Diagnostics.Process cmdProcess = new System.Diagnostics.Process())
                    {
                        cmdProcess.StartInfo.FileName = TC32Path + @"\TrueColorCalibration.exe";
                        cmdProcess.Start();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renumbers every Tag to its position, hands the list to the profile manager and starts
        /// its save timer. AddTabItem and DeleteProfile both end here, so Tags match positions
        /// after either.
        /// </summary>
        public void ProfileChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < TabCollection.Count; i++)
            {
                TabCollection[i].Tag = i.ToString();
            }

            profileMagr.SetProfiles(tabCollection);
            profileMagr.StartSaveTimer();
        }

        /// <summary>
        /// The reply depends on how the switch was started. Local sends ServerDeviceChangeDone.
        /// Remote sends RemoteServerDeviceChangeDone and then clears the select status. Any other
        /// status sends nothing.
        /// </summary>
        void LoadProfileDone(object sender, EventArgs e)
        {
            if (OnLoadProfileDone != null)
            {
                OnLoadProfileDone(null, null);
            }

            // The remote check status is set before the reply below is chosen.
            ChangeRemoteCheckStatus(GamingMonitor.Monitor.Remote.Unit.RemoteStatus.Check);

            if (devCoordinator.GetDeviceSelectStatus() == DeviceCoordinator.DeviceSelectStatus.Local)
            {
                SendMessageToClient(ConnectType.ServerDeviceChangeDone, CommandType.SETSYS_POWER, "");
                System.Console.WriteLine("LoadProfileDone ServerDeviceChangeDone");
            }
            else if (devCoordinator.GetDeviceSelectStatus() == DeviceCoordinator.DeviceSelectStatus.Remote)
            {
                SendMessageToClient(ConnectType.RemoteServerDeviceChangeDone, CommandType.SETSYS_POWER, "");
                System.Console.WriteLine("LoadProfileDone RemoteServerDeviceChangeDone");
                devCoordinator.ClearDeviceSelectStatus();
            }
        }

        /// <summary>
        /// Rebuilds monitorList from the coordinator; each entry is built from the device id and a
        /// localized label with a 1-based number, e.g. the label and "-2" for the second monitor.
        /// </summary>
        private void UpdateMonitors()
        {
            monitorList.Clear();

            string monitorText = LanguageProvider.FindString(LanguageProvider.ResourceType.Monitor);

            List<MonitorDevice> monitors = devCoordinator.GetMonitorDeviceList();
            // GetMonitors gives the count; the device list must hold at least that many entries,
            // since monitors[i] is read for each i below it.
            if (devCoordinator.GetMonitors() > 0)
            {
                for (int i = 0; i < devCoordinator.GetMonitors(); i++)
                {
                    monitorList.Add(new MonitorInfo(monitors[i].id, monitorText + "-" + (i + 1).ToString()));
                }
                // The selection follows the coordinator's, which goes back to the first monitor
                // when the list became shorter.
                curSelecedMonitor = devCoordinator.GetSelectMonitorIndex();
                CurMonitorTitle = monitorList[devCoordinator.GetSelectMonitorIndex()].ID;
            }
            else
            {
                // No monitors is reported to the window as a model failure.
                if (OnGetModelFail != null)
                {
                    OnGetModelFail(null, null);
                }
            }

            // The buttons are set against the filled list.
            UpdateUI_SelectMonitor(CurSelectedMonitor);
        }

        /// <summary>
        /// Enables the arrows by position. With three monitors, 0 gives left off and right on, 1
        /// gives both on, 2 gives left on and right off; an index outside 0 to Count-1 matches no
        /// branch and leaves both unchanged.
        /// </summary>
        private void UpdateUI_SelectMonitor(int index)
        {

            if (index == 0)
            {
                LeftButtonEnable = false;
                RightButtonEnable = true;
            }
            else if (0 < index && index < monitorList.Count-1)
            {
                LeftButtonEnable = true;
                RightButtonEnable = true;
            }
            else if (index == monitorList.Count - 1)
            {
                LeftButtonEnable = true;
                RightButtonEnable = false;
            }
        }

        public void ChangeMonitor(int number)
        {
            devCoordinator.ChangeMonitor(number);
        }

        /// <summary>
        /// Builds the initial status query from the first tab's profile and global settings for the
        /// current model and sends it to the selected monitor. When the UART version is 9, an FPS
        /// indicator command with value 0 and DelayTime 2000 goes first.
        /// </summary>
        private void LoadMonitorStatus()
        {
            CMDs cmds = new CMDs();
            List<BaseCmd> listCmds = new List<BaseCmd>();

            if (devCoordinator.GetUARTVersion() == 9)
            {
                listCmds.Add(new BaseCmd{ CmdType = CommandType.SETSYS_FPS_INDICATOR_002, CmdValue = 0, DelayTime = 2000 });
            }
            listCmds.AddRange(TabCollection[0].Info.BuildGetCommand(GetCurModelType(), devCoordinator.GetUARTVersion()));
            listCmds.AddRange(TabCollection[0].Info.Global.GetCmds(GetCurModelType()));
            cmds.SetCMDs(listCmds);

            // Refresh-rate display is stopped before the query is sent.
            monitorCtrlUnit.StopShowRefreshRate();

            // No query is sent when no monitor is listed, which also keeps the index below from
            // failing.
            if (monitorList.Count > 0)
            {
                monitorCtrlUnit.InitMonitorStatus(cmds, monitorList[CurSelectedMonitor].Index);
            }
        }

        /// <summary>
        /// Registers app links with the control unit. Both loops start at 1, so the tab at position
        /// 0 and the first entry of each link list are skipped; a tab with three links registers
        /// only its second and third.
        /// </summary>
        private void LoadAllAppLinkList()
        {
            for (int i = 1; i < TabCollection.Count; i++)
            {
                for (int j = 1; j < TabCollection[i].Info.LinkAppList.Count(); j++)
                {
                    monitorCtrlUnit.AddAppLink(TabCollection[i].Info.LinkAppList[j].Path, TabCollection[i].Info.FileName);
                }
            }
        }

        public void SetOptimizeRefreshRate()
        {
            displayController.OptimizeRefreshRate();
        }

        public void OnStartSetOptimizeRefreshRate()
        {
            displayController.OnStartOptimizeRefreshRate();
        }

        public void RestoreRefreshRate()
        {
            displayController.RestoreRefreshRate();
        }

        public void ChangeSettingStatus(bool isSent)
        {
            monitorCtrlUnit.SetSendStatus(isSent);
        }

        public bool CheckDisplaySetting()
        {
            return displayController.CheckRefreshRateOptimized();
        }

        public bool CheckMonitorOptimized()
        {
            return displayController.CheckCurrentRefreshRateOptimized();
        }

        public bool CheckOptimizeSupported()
        {
            return displayController.CheckOptimizedRefreshRateSupported();
        }

        public bool IsSupportedMonitor()
        {
            return displayController.CheckMonitorSupported(CurrentModel);
        }


        public void SetRemoteStatus(bool enabled)
        {
            monitorCtrlUnit.SetRemoteStatus(enabled);
        }

        public void CheckRefreshRateValue()
        {
            monitorCtrlUnit.SetRefreshRateValue(displayController.CheckRefreshRateValue());
        }

        /// <summary>
        /// Casts the coordinator's numeric model to the enum; a number with no named member still
        /// casts and gives an unnamed enum value.
        /// </summary>
        public MonitorDevice.SupportModels GetCurModelType()
        {
            return (MonitorDevice.SupportModels)devCoordinator.GetCurrentModel();
        }

        public MonitorDevice.SupportModels GetSelecteedModeType(int index)
        {
            return (MonitorDevice.SupportModels)devCoordinator.GetSelectedModel(index);
        }

        /// <summary>
        /// Raises OnSettingRGBLED, sets the current profile's RGB LED command value to 1 and sends
        /// just that command to the monitor the coordinator reports.
        /// </summary>
        public void SetRGBLEDOn()
        {
            if (OnSettingRGBLED != null)
            {
                OnSettingRGBLED(null, null);
            }

            CMDs cmds = new CMDs();
            ProfileInfo curProfile = monitorCtrlUnit.GetCurrentProfile();
            curProfile.Global.RGBLED.CmdValue = 1;
            cmds.SetCMDs(curProfile.Global.RGBLED);
            monitorCtrlUnit.SendCMD(cmds, devCoordinator.GetMonitorIndex());
        }

        /// <summary>
        /// Sends a single command with value 0 to the coordinator's current monitor.
        /// </summary>
        public void SetPenDriverOff()
        {
            CMDs cmds = new CMDs();
            cmds.SetCMDs(new BaseCmd() { CmdType = CommandType.SETPCPM_PENDRIVERREMOVE, CmdValue = 0});
            monitorCtrlUnit.SendCMD(cmds, devCoordinator.GetMonitorIndex());
        }

        /// <summary>
        /// Forwards the raw message and value to the LED receiver unchanged.
        /// </summary>
        public void ReceiveLEDMsg(int msg, int value)
        {
            LEDReceiver.Receive(msg, value);
        }

        public void SetPreProfile(string name)
        {
            monitorCtrlUnit.SetPreProfile(name);
        }

        public void AddEvent()
        {
            (curCtrl as ITabPage).AddEvent();
        }

        public void SendSwitchMainPanelMsg()
        {
            MsgSender.SendToSelfMsg(0, 0);
        }

        /// <summary>
        /// Stores the model check in IsSupportMicroKey so bindings update, then returns that stored
        /// value.
        /// </summary>
        public bool IsSupportOneKey()
        {
            if (ModelFactory.IsSupportOneKey(GetCurModelType()))
            {
                IsSupportMicroKey = true;
            }
            else
            {
                IsSupportMicroKey = false;
            }

            return _issupportmicrokey;
        }

        /// <summary>
        /// Opens a fixed document path with its associated program; any start failure is swallowed.
        /// </summary>
        public void OpenPolicyFile()
        {
            using (System.Diagnostics.Process cmdProcess = new System.Diagnostics.Process())
            {
                try
                {
                    cmdProcess.StartInfo.FileName = @"C:\Program Files\GamingOSD\About PELRAVEL App\02-PELRAVEL Privacy Policy - English MSFT EULA Page.docx";
                    cmdProcess.Start();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens the page with the default handler; if that throws, a second attempt goes to a
        /// named browser executable, and exceptions from that attempt reach the caller.
        /// </summary>
        public void NavigateToLink()
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://ai.arcsoft.com.cn/service.html"));
            }
            catch
            {
                System.Diagnostics.Process.Start("IExplore.exe", "https://ai.arcsoft.com.cn/service.html");
            }
        }

        /// <summary>
        /// Events re-raised for the window. Most carry null sender and args, but some pass data as
        /// sender: OnDeviceChanged carries the detected flag, RemoteDeviceChange the selection
        /// result and OnDeleteProfile the profile name.
        /// </summary>
        public event EventHandler OnGetMonitorStatus;
        public event EventHandler OnLoadProfileDone;
        public event EventHandler OnApplySetting;
        public event EventHandler OnSettingDone;
        public event EventHandler OnInitialDone;
        public event EventHandler OnDeviceChanged;
        public event EventHandler OnDeleteProfile;
        public event EventHandler OnStartDeviceDetect;
        public event EventHandler OnGetModelFail;
        public event EventHandler OnDisplaySetting;
        public event EventHandler OnFreeSyncChange;
        public event EventHandler OnRemote;
        public event EventHandler ShowPinCodeEvent;
        public delegate void dlg_OnUpdateFWDone();
        public event dlg_OnUpdateFWDone OnUpdateFWDone;
        public delegate void dlg_OnUpdateFWFailed();
        public event dlg_OnUpdateFWFailed OnUpdateFWFailed;
        public event EventHandler RemotePowerOn;
        public event EventHandler RemoteDeviceChange;
        public event EventHandler OnSettingRGBLED;
        public event EventHandler OnInitGetMonitorStatusDone;
        public event EventHandler OnCheckMonitor;
        public event EventHandler OnAfterCheckCommandDone;
        public event EventHandler OnHDRContentOnOff;

        public bool AmbientLightEnabled
        {
            get
            {
                return ambientLightEnabled;
            }
            set
            {
                ambientLightEnabled = value;
                OnPropertyChanged("AmbientLightEnabled");
            }
        }

        /// <summary>
        /// True while a one-key check is running, as set from monitorCtrlUnit_OnOneChecking.
        /// </summary>
        public bool OneKeyCheckDone
        {
            get
            {
                return onekeyCheckDone;
            }
            set
            {
                onekeyCheckDone = value;
                OnPropertyChanged("OneKeyCheckDone");
            }
        }

        public void SetFunctionStatus(FunctionStatus status)
        {
            currentFuncStatus = status;
        }

        public FunctionStatus GetCurrentFuncStatus()
        {
            return currentFuncStatus;
        }

        public bool OneKeyEnable
        {
            get
            {
                return onekeyEnable;
            }
            set
            {
                onekeyEnable = value;
                OnPropertyChanged("OneKeyEnable");
            }
        }

        private Visibility optimizeVisibe = Visibility.Collapsed;
        public Visibility OptimizeVisibe
        {
            get
            {
                return optimizeVisibe;
            }
            set
            {
                optimizeVisibe = value;
                OnPropertyChanged("OptimizeVisibe");
            }
        }

        public void ChangeDeviceStatus(MonitorCtrlUnit.PageInitStatus status)
        {
            monitorCtrlUnit.ChangeInitStatus(status);
        }

        /// <summary>
        /// Marks the refresh-rate step as started, clears the waiting flag in AppSetting, and sends
        /// a RefreshRate key press with an empty value through the micro-key unit.
        /// </summary>
        public void OnStartCheckRefreshRate()
        {
            OnStartRefreshRateSetDone = true;
            AppSetting.WaitToDoRefreshRate = false;
            microKeyUnit.ReceiveKey(MicroKeyUnit.FuncActive.RefreshRate, string.Empty);
        }

        public bool LeftButtonEnable
        {
            get
            {
                return leftButtonEnable;
            }
            set
            {
                leftButtonEnable = value;
                OnPropertyChanged("LeftButtonEnable");
            }
        }

        public bool RightButtonEnable
        {
            get
            {
                return rightButtonEnable;
            }
            set
            {
                rightButtonEnable = value;
                OnPropertyChanged("RightButtonEnable");
            }
        }

        public int CurSelectedMonitor
        {
            get
            {
                return curSelecedMonitor;
            }
            set
            {
                // Page init status is reset before the new index is stored and passed to the
                // coordinator; UpdateMonitors writes the field directly and skips all three steps.
                ChangeDeviceStatus(MonitorCtrlUnit.PageInitStatus.Init);
                curSelecedMonitor = value;
                devCoordinator.SelectMonitor(curSelecedMonitor);
                OnPropertyChanged("CurSelectedMonitor");
            }
        }

        public string CurMonitorTitle
        {
            get
            {
                return curMonitorTitle;
            }
            set
            {
                curMonitorTitle = value;
                OnPropertyChanged("CurMonitorTitle");
            }
        }

        /// <summary>
        /// Reinitialises the SDK through the coordinator, the same call made when a monitor is
        /// detected.
        /// </summary>
        public void RefreshDll()
        {
            devCoordinator.InitialSDK();
        }

        /// <summary>
        /// Prepares the updater for the current model and window handle and resets the firmware
        /// view: counters zeroed, device name set with a leading space, and not ready until
        /// CheckReadyToUpdate says otherwise.
        /// </summary>
        public void InitFWStatus()
        {
            fwUpdater.Init(
                (MonitorControlLibrary.MonitorDevice.SupportModels)devCoordinator.GetCurrentModel(),
                AppSetting.GetWindowHandle());
            ProgressValue = 0;
            pValue = 0;
            FWDeviceName = " " + GetCurModelType().ToString();
            IsReadyToUpdate = false;

        }


        public bool IsFWUpdateSupport()
        {
            return fwUpdater.CheckSupport((MonitorControlLibrary.MonitorDevice.SupportModels)devCoordinator.GetCurrentModel());
        }

        public bool OpenFWFile(string path)
        {
            return fwUpdater.OpenFile(path);
        }

        /// <summary>
        /// The update type comes from the chosen files. On a successful start the bar is shown and
        /// the button hidden; FwUpdater_OnUpdatingStatus on Done or FwUpdater_OnUpdateFailed
        /// restores both.
        /// </summary>
        public bool StartFWUpdate()
        {
            bool result = fwUpdater.StartUpdateFW(
                devCoordinator.GetMonitorIndex(), 
                selectUpdateFunction(), 
                (MonitorControlLibrary.MonitorDevice.SupportModels)devCoordinator.GetCurrentModel()
                );

            if (result)
            {
                IsProgressVisible = true;
                FWButtonVisible = false;
            }

            return result;
        }

        /// <summary>
        /// Turns firmware-transfer messages into moves of the progress bar. Only a wParam
        /// equal to MSG_UPDATING_STATUS is handled. lParam goes to GetFWSize, and pValue holds the
        /// whole-number progress recorded the last time the bar moved.
        /// </summary>
        public void ReceiveFWUpdatingMsg(int wParam, int lParam)
        {
            if (wParam == FWUpdaterDll.MsgSender.MSG_UPDATING_STATUS)
            {
                // The updater converts lParam into the progress figure compared with pValue below.
                double progress = fwUpdater.GetFWSize(lParam);
                System.Console.WriteLine(progress);
                // The bar advances by as much as the whole part of progress is above pValue.
                // Example: pValue 41 and progress 43.7 give 43 - 41 = 2, so ProgressValue goes
                // up by two and pValue becomes 43. A progress of 41.9 changes nothing.
                if ((int)progress > pValue)
                {
                    // ProgressValue is capped at 100, the default ProgressMaxValue. A step that
                    // reaches 100 or more pins it to 100.
                    if (ProgressValue + (int)progress - pValue >= 100)
                    {
                        ProgressValue = 100;
                        pValue = 0;
                    }
                    else
                    {
                        ProgressValue += (int)progress - pValue;
                    }
                    // pValue takes the new whole progress after either branch.
                    pValue = (int)progress;

                    System.Console.WriteLine("Progress:" + ProgressValue);
                }
            }
        }

        public bool CheckFWOnUpdating()
        {
            return fwUpdater.IsFWUpdating();
        }

        public void SetCheckFWPanelVisible(bool isVisible)
        {
            CheckFWPanelVisible = isVisible;
        }

        public bool OpenEDIDFiles(string path)
        {

            return fwUpdater.OpenEDIDFile(path);
        }

        /// <summary>
        /// Maps the model's supported function and which file texts are filled to an update type.
        /// With backup support, both files give firmware and EDID with backup, firmware alone gives
        /// firmware with backup, EDID alone gives EDID. Without backup only both files qualify.
        /// Anything else, including no files, gives None.
        /// </summary>
        private UpdateType selectUpdateFunction()
        {
            DeviceUpdateFunction fun = fwUpdater.CheckSupportFunction((MonitorControlLibrary.MonitorDevice.SupportModels)devCoordinator.GetCurrentModel());
            switch (fun)
            {
                case DeviceUpdateFunction.SupportFirmwareUpdateButNotSupportBackup:
                    if (!string.IsNullOrEmpty(FWFileText) && !string.IsNullOrEmpty(EDIDFilesText))
                    {
                        return UpdateType.UpdateFWAndEDIDWithoutBackup;
                    }
                    break;
                case DeviceUpdateFunction.SupportFirmwareUpdateAndBackup:
                    if (!string.IsNullOrEmpty(FWFileText) && !string.IsNullOrEmpty(EDIDFilesText))
                    {
                        return UpdateType.UpdateFWAndEDIDWithBackupColor;
                    }
                    else if (!string.IsNullOrEmpty(FWFileText) && string.IsNullOrEmpty(EDIDFilesText))
                    {
                        return UpdateType.UpdateFWWithBackupEDIDAndColor;
                    }
                    else if (string.IsNullOrEmpty(FWFileText) && !string.IsNullOrEmpty(EDIDFilesText))
                    {
                        return UpdateType.UpdateEDID;
                    }
                    break;
                default:
                    break;
            }

            return UpdateType.None;
        }

        /// <summary>
        /// Ready exactly when selectUpdateFunction returns one of its four non-None types.
        /// </summary>
        public void CheckReadyToUpdate()
        {

            UpdateType type = selectUpdateFunction();
            if (type == UpdateType.UpdateFWWithBackupEDIDAndColor ||
                type == UpdateType.UpdateFWAndEDIDWithBackupColor ||
                type == UpdateType.UpdateFWAndEDIDWithoutBackup ||
                type == UpdateType.UpdateEDID)
            {
                IsReadyToUpdate = true;
            }
            else
            {
                IsReadyToUpdate = false;
            }
        }

        public bool CheckCurrentModelHasDPPort()
        {
            // The display controller is given the model enum's name as a string.
            string curModel = ((MonitorControlLibrary.MonitorDevice.SupportModels)devCoordinator.GetCurrentModel()).ToString();
            return displayController.CheckHasDisplayPort(curModel);
        }
        /// <summary>
        /// Profile tabs in display order; after ProfileChanged each Tag is its position as a
        /// string.
        /// </summary>
        private ObservableCollection<TabInfo> tabCollection = new ObservableCollection<TabInfo>();
        /// <summary>
        /// Monitors from the coordinator; CurSelectedMonitor indexes this list, and each entry's
        /// Index is what the coordinator is given.
        /// </summary>
        private List<MonitorInfo> monitorList = new List<MonitorInfo>();
        /// <summary>
        /// The single page built last by GetTabContent or GetTabContentByIndex; its events stay
        /// hooked to this class until the next page replaces it.
        /// </summary>
        private UserControl curCtrl;
        /// <summary>
        /// Null until devCoordinator_OnInitialDone creates it.
        /// </summary>
        private NamedPipeClient namedPipeClient;
        private MonitorDetector monitorDetector;
        private ProfileManager profileMagr;
        private ProfileConverter pConverter;
        private GamingMonitor.Monitor.SteelSeries.Unit SteelSeriesUnit;
        private DeviceCoordinator devCoordinator;
        private DisplayController displayController;
        private GamingMonitor.Monitor.Remote.Unit RemoteUnit;
        private GamingMonitor.Monitor.MysticLight.Receiver LEDReceiver;
        private Monitor.MysticLight.Unit LEDUnit;
        private GamingMonitor.Monitor.FWUpdater fwUpdater;

        private MicroKeyUnit microKeyUnit;
        private bool _issupportmicrokey;
        public delegate void dlg_onRecognizeTaskFinished();
        public dlg_onRecognizeTaskFinished OnRecognizeTaskFinished;
        public delegate void dlg_onAmbientLightTaskFinished();
        public dlg_onAmbientLightTaskFinished OnAmbientLightTaskFinished;
        /// <summary>
        /// Set by OnStartCheckRefreshRate and cleared each time a monitor is detected.
        /// </summary>
        public bool OnStartRefreshRateSetDone = false;
        public delegate void dlg_onEditFunction(MicroKeyUnit.FuncActive func);
        public dlg_onEditFunction OnEditFunction;
        private PageUnit pageUnit;
        private bool ambientLightEnabled = false;
        private bool onekeyCheckDone;
        private FunctionStatus currentFuncStatus;
        private bool onekeyEnable;
        private bool leftButtonEnable;
        private int curSelecedMonitor;
        /// <summary>
        /// Whole-number progress last applied in ReceiveFWUpdatingMsg; zeroed together with
        /// ProgressValue at init, success and failure.
        /// </summary>
        private int pValue;
        /// <summary>
        /// Model value used until the coordinator reports one.
        /// </summary>
        private int _currentmodel = (int)MonitorDevice.SupportModels.PS341WU;

        private bool isProgressVisible;
        public bool IsProgressVisible
        {
            get
            {
                return isProgressVisible;
            }
            set
            {
                isProgressVisible = value;
                OnPropertyChanged("IsProgressVisible");
            }
        }

        private bool fwButtonVisible = true;
        public bool FWButtonVisible
        {
            get
            {
                return fwButtonVisible;
            }
            set
            {
                fwButtonVisible = value;
                OnPropertyChanged("FWButtonVisible");
            }
        }

        private bool isReadyToUpdate = false;
        public bool IsReadyToUpdate
        {
            get
            {
                return isReadyToUpdate;
            }
            set
            {
                isReadyToUpdate = value;
                OnPropertyChanged("IsReadyToUpdate");
            }
        }

        private string fwDeviceName = string.Empty;
        public string FWDeviceName
        {
            get
            {
                return fwDeviceName;
            }
            set
            {
                fwDeviceName = value;
                OnPropertyChanged("FWDeviceName");
            }
        }

        private bool checkFWPanelVisible = false;
        public bool CheckFWPanelVisible
        {
            get
            {
                return checkFWPanelVisible;
            }
            set
            {
                checkFWPanelVisible = value;
                OnPropertyChanged("CheckFWPanelVisible");
            }
        }

        private string devModel = string.Empty;
        public string DevModel
        {
            get
            {
                return devModel;
            }
            set
            {
                devModel = value;
                OnPropertyChanged("DevModel");
            }
        }

        private string fwStatusText = string.Empty;
        public string FWStatusText
        {
            get
            {
                return fwStatusText;
            }
            set
            {
                fwStatusText = value;
                OnPropertyChanged("FWStatusText");
            }
        } 

        /// <summary>
        /// ReceiveFWUpdatingMsg caps the bar at a fixed 100 rather than reading this property.
        /// </summary>
        private int progressMaxValue = 100;
        public int ProgressMaxValue
        {
            get
            {
                return progressMaxValue;
            }
            set
            {
                progressMaxValue = value;
                OnPropertyChanged("ProgressMaxValue");
            }
        }

        private int progressValue;
        public int ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        } 

        private int updateFileFontSize = 14;
        public int UpdateFileFontSize
        {
            get
            {
                return updateFileFontSize;
            }
            set
            {
                updateFileFontSize = value;
                OnPropertyChanged("UpdateFileFontSize");
            }
        }

        private string updateSucceedText = string.Empty;
        public string UpdateSucceedText
        {
            get
            {
                return updateSucceedText;
            }
            set
            {
                updateSucceedText = value;
                OnPropertyChanged("UpdateSucceedText");
            }
        }

        private string updateFailedText = string.Empty;
        public string UpdateFailedText
        {
            get
            {
                return updateFailedText;
            }
            set
            {
                updateFailedText = value;
                OnPropertyChanged("UpdateFailedText");
            }
        }

        /// <summary>
        /// Non-empty text counts as a chosen EDID file in selectUpdateFunction.
        /// </summary>
        private string edidFilesText = string.Empty;
        public string EDIDFilesText
        {
            get
            {
                return edidFilesText;
            }
            set
            {
                edidFilesText = value;
                OnPropertyChanged("EDIDFilesText");
            }
        }

        /// <summary>
        /// Non-empty text counts as a chosen firmware file in selectUpdateFunction.
        /// </summary>
        private string fwFileText = string.Empty;
        public string FWFileText
        {
            get
            {
                return fwFileText;
            }
            set
            {
                fwFileText = value;
                OnPropertyChanged("FWFileText");
            }
        }

        public List<string> SplitWindowFuncList { get { return splitWindowFuncList; } }
        /// <summary>
        /// Fixed entries for the split-window choice list.
        /// </summary>
        private List<string> splitWindowFuncList = new List<string>() { "Window", "Application" };


        private int selectedTempMode = -1;

        /// <summary>
        /// Created with the object, so Init can attach handlers to it before any other unit is
        /// obtained.
        /// </summary>
        private MonitorCtrlUnit monitorCtrlUnit = MonitorCtrlUnit.GetInstance();

        /// <summary>
        /// Set by DeleteTab and read by DeleteProfile.
        /// </summary>
        private string deleteProfileName = string.Empty;
        private bool rightButtonEnable = true;
        private string curMonitorTitle = string.Empty;
        private string refreshrateText;
        private string refreshrateTagText;

        public string RefreshRateText
        {
            get
            {
                return refreshrateText;
            }
            set
            {
                refreshrateText = value;
                OnPropertyChanged("RefreshRateText");
            }
        }

        public string RefreshRateTagText
        {
            get
            {
                return refreshrateTagText;
            }
            set
            {
                refreshrateTagText = value;
                OnPropertyChanged("RefreshRateTagText");
            }
        }

        public string DisplaySettingCountText
        {
            get
            {
                return displaySettingCountText;
            }
            set
            {
                displaySettingCountText = value;
                OnPropertyChanged("DisplaySettingCountText");
            }
        }

        public bool IsSupportMicroKey
        {
            get
            {
                return _issupportmicrokey;
            }
            set
            {
                _issupportmicrokey = value;
                OnPropertyChanged("IsSupportMicroKey");
            }
        }

        public UserControl CurCtrl
        {
            get
            {
                return curCtrl;
            }
            set
            {
                curCtrl = value;
                OnPropertyChanged("CurCtrl");
            }
        }

        /// <summary>
        /// Reports ShowWindow as the function type of this key registration.
        /// </summary>
        public MicroKeyUnit.FunctionType GetMicroKeyType()
        {
            return MicroKeyUnit.FunctionType.ShowWindow;
        }

        /// <summary>
        /// value is not passed on; the action travels as the sender of OnMicroKeyPressedEvent.
        /// </summary>
        public void onMicroKeyPressed(MicroKeyUnit.FuncActive act, int value)
        {
            if (this.OnMicroKeyPressedEvent != null)
            {
                this.OnMicroKeyPressedEvent(act, null);
            }
        }

        /// <summary>
        /// No sub-values are offered, so callers receive null.
        /// </summary>
        public List<string> GetKeySubValues(MicroKeyUnit.FuncActive act)
        {
            return null;
        }

        public event EventHandler OnMicroKeyPressedEvent;

        public delegate void del_OnOneKeyProfileSwitch();
        public event del_OnOneKeyProfileSwitch OnOneKeyProfileSwitch;

        /// <summary>
        /// Starts as 15 followed by the localized word for second.
        /// </summary>
        private string displaySettingCountText = "15 " + LanguageProvider.FindString(LanguageProvider.ResourceType.Second);
        public delegate void dlg_OnDeleteFaceFile(int idx);
        public event dlg_OnDeleteFaceFile OnDeleteFaceFile;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged on the calling thread with this instance as sender and the given
        /// name.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        /// <summary>
        /// Sets the firmware file font size by the current culture's two-letter language: 12 for
        /// es, tr and ru, 13 for fr and ja, 14 for any other.
        /// </summary>
        public void ChangeLayoutByCulture()
        {
            switch (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName)
            {
                case "es":
                case "tr":
                case "ru":
                    UpdateFileFontSize = 12;
                    break;
                case "fr":
                case "ja":
                    UpdateFileFontSize = 13;
                    break;
                default:
                    UpdateFileFontSize = 14;
                    break;
            }

        }
    }
}
