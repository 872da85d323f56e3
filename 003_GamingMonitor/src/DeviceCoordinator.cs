/*
 * Keeps one shared coordinator that starts a DeviceUnit worker and an HttpUnit, passes their
 * results on as its own events, and holds the monitor lists and the selected position read from
 * MonitorUnit. Init must run before any method that uses devUnit, httpUnit or monitorUnit. When a
 * device start finishes, the lists are refreshed, the selection is kept in range, and the selected
 * monitor's EDIDStr is stored as the barcode. Then the barcode check starts and OnInitialDone is
 * raised. Queries answer 0 or the Default UART version while no list is held.
 */
using MonitorControlLibrary;
using System;
using System.Collections.Generic;
using System.Windows;

using GamingMonitor.Monitor.MonitorFunctionsByModel;

namespace GamingMonitor
{
    public class DeviceCoordinator
    {
        /// <summary>
        /// Only RemoteChangeMonitor sets Remote, and only ClearDeviceSelectStatus sets it back to
        /// Local.
        /// </summary>
        public enum DeviceSelectStatus { Local, Remote };
        public enum CreatorUARTVersionType { Default = 0, SupportResponseTime = 6, SupportCustomizeLocationFunctions = 7, SupportECOSwitch = 9, NonSupportResponseTime = 16, }
        public enum ModelType { None = -1, MPG27C = 0, MPG27CQ = 1, MAG241C = 2, MAG271C = 3, MAG241CR = 4, MAG271CR = 5, MAG271CQR = 6,
                                MPG27CQ2 = 9, MAG321CQR = 10, MAG321CURV = 11, MAG271R = 12,
			                    MAG322CQRV = 13, MPG341CQR = 14,
                                PS341WU = 15, MAG271V = 16}
        public enum UARTVersionType
        {
            AspectRatio_FW16 = 16,
            FreeSyncStatus_RefreshRate_FW17 = 17,
            FreeSyncNonDisable_FW19 = 19
        }

        /// <summary>
        /// Guards the writes to deviceSelectStatus; GetDeviceSelectStatus reads it without the
        /// lock.
        /// </summary>
        object devSelLock = new object();
        private DeviceSelectStatus deviceSelectStatus = DeviceSelectStatus.Local;
        private static DeviceCoordinator instance;

        private MonitorUnit monitorUnit;
        private DeviceUnit devUnit;
        private HttpUnit httpUnit;

        private List<int> deviceModelList;
        private List<MonitorDevice> monitordeviceList;
        /// <summary>
        /// Position in monitordeviceList, not a monitor id. SelectMonitor stores any value, and
        /// devUnit_OnInitialDone is the only place that resets it.
        /// </summary>
        private int curSelecedMonitor = 0;

        public event EventHandler OnInitialDone;
        public event EventHandler OnGetModelFail;

        private bool testToggle = false;

        /// <summary>
        /// Creates the object on first use only; Init is a separate call.
        /// </summary>
        public static DeviceCoordinator GetInstance()
        {
            if (instance == null)
            {
                instance = new DeviceCoordinator();
            }

            return instance;
        }

        /// <summary>
        /// Alternates between the two outcomes, beginning with success. It raises them through
        /// devUnit, so Init must have run first.
        /// </summary>
        public void Test()
        {
            if (!testToggle)
            {
                devUnit.InitSuccess();
                testToggle = true;
            }
            else
            {
                devUnit.InitFail();
                testToggle = false;
            }
        }

        /// <summary>
        /// The handlers are attached before each Start, so an event raised once a unit is running
        /// reaches them.
        /// </summary>
        public void Init()
        {
            monitorUnit = MonitorUnit.GetInstance();

            devUnit = new DeviceUnit();
            devUnit.OnInitialDone += new EventHandler(devUnit_OnInitialDone);
            devUnit.OnGetModelFail += new EventHandler(devUnit_OnGetModelFail);
            devUnit.Start();

            httpUnit = new HttpUnit();
            httpUnit.OnCheckDone += new EventHandler(httpUnit_OnCheckDone);
            httpUnit.Start();
        }

        private void devUnit_OnGetModelFail(object sender, EventArgs e)
        {
            if (OnGetModelFail != null)
            {
                OnGetModelFail(null, null);
            }
        }

        /// <summary>
        /// The sender carries the check result as a boxed bool. On a false result, the reminder is
        /// launched on the WPF UI thread only once, since the registry flag is set afterwards. The
        /// barcode is sent on every false result.
        /// </summary>
        private void httpUnit_OnCheckDone(object sender, EventArgs e)
        {
            if (!(bool)sender)
            {
                if (!Helper.RegistryUnit.GetRegisterEnabled())
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        PELRAVELReminderLauncher.Launch(AppSetting.GetBarCode());
                    });

                    Helper.RegistryUnit.SetRegisterEnabled();
                }

                httpUnit.SendBarCode();
            }
        }

        /// <summary>
        /// Any exception is ignored; if devUnit.Dispose throws, httpUnit.Dispose is not reached.
        /// </summary>
        public void Dispose()
        {
            try
            {
                devUnit.Dispose();
                httpUnit.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// While inactive, requests are still stored by devUnit but do not wake its worker.
        /// </summary>
        public void ChangeStatus(bool isActive)
        {
            devUnit.ChangeStatus(isActive);
        }

        /// <summary>
        /// Returns the stored reference, which is null until the first successful start.
        /// </summary>
        public List<int> GetModeList()
        {
            return deviceModelList;
        }

        public List<MonitorDevice> GetMonitorDeviceList()
        {
            return monitordeviceList;
        }

        /// <summary>
        /// With no list it returns 0, the same number ModelType gives MPG27C.
        /// </summary>
        public int GetCurrentModel()
        {
            if (monitordeviceList != null && monitordeviceList.Count > 0)
            {
                return monitordeviceList[curSelecedMonitor].model;
            }

            return 0;
        }

        /// <summary>
        /// An index out of range falls back to the selected monitor. For example, with two devices,
        /// index 5 throws inside the try and returns the model at curSelecedMonitor.
        /// </summary>
        public int GetSelectedModel(int index)
        {
            if (monitordeviceList != null && monitordeviceList.Count > 0)
            {
                try
                {
                    return monitordeviceList[index].model;
                }
                catch
                {
                    return monitordeviceList[curSelecedMonitor].model;
                }
            }

            return 0;
        }

        public int GetMonitors()
        {
            return monitorUnit.GetMonitors();
        }

        public int GetUARTVersion()
        {
            if (monitordeviceList != null && monitordeviceList.Count > 0)
            {
                return monitordeviceList[curSelecedMonitor].uartVersion;
            }

            return (int)CreatorUARTVersionType.Default;
        }

        public void SelectMonitor(int index)
        {
            curSelecedMonitor = index;
        }

        public int GetSelectMonitorIndex()
        {
            return curSelecedMonitor;
        }

        /// <summary>
        /// Returns the device's own id, which can differ from its position in the list.
        /// </summary>
        public int GetMonitorIndex()
        {
            if (monitordeviceList != null && monitordeviceList.Count > 0)
            {
                return monitordeviceList[curSelecedMonitor].id;
            }

            return 0;
        }

        /// <summary>
        /// With no list, model 0 is passed to the lookup.
        /// </summary>
        public BaseMonitorFunctions GetFunctionsByModel()
        {
            return MonitorFunctionsUtil.GetModelFunctions(GetCurrentModel());
        }

        /// <summary>
        /// Only queues a Select request on the worker; curSelecedMonitor is left unchanged.
        /// </summary>
        public void ChangeMonitor(int index)
        {
            devUnit.SelectMonitor(index);
        }

        public void RemoteChangeMonitor(int index)
        {
            ChangeDeviceSelectStatus();
            devUnit.SelectMonitor(index);
        }

        /// <summary>
        /// IsDllInitial becomes true only after MonitorUnit reports the start done, not when this
        /// request is queued.
        /// </summary>
        public void InitialSDK()
        {
            devUnit.SettingChange(DeviceUnit.DeviceStatus.Initial);
        }

        public void ReleaseSDK()
        {
            devUnit.SettingChange(DeviceUnit.DeviceStatus.Release);
        }

        public bool IsDllInitial()
        {
            if (devUnit.GetDllStatus() == DeviceUnit.DeviceStatus.Initial)
                return true;

            return false;
        }

        /// <summary>
        /// The barcode is stored before CheckBarCode, and httpUnit_OnCheckDone later reads it
        /// through AppSetting.GetBarCode. With an empty list the selection becomes 0 and no barcode
        /// is set.
        /// </summary>
        private void devUnit_OnInitialDone(object sender, EventArgs e)
        {
            deviceModelList = monitorUnit.GetMonitorModelList();
            monitordeviceList = monitorUnit.GetMonitorDeviceList();

            // A selection past a shorter list goes back to the first monitor, as the library's does.
            if (curSelecedMonitor >= monitordeviceList.Count)
            {
                curSelecedMonitor = 0;
            }

            var list = GetMonitorDeviceList();

            if (list.Count > 0)
            {
                AppSetting.SetBarCode(list[GetSelectMonitorIndex()].EDIDStr);
            }

            httpUnit.CheckBarCode();

            if (OnInitialDone != null)
            {
                OnInitialDone(null, null);
            }
        }

        public DeviceSelectStatus GetDeviceSelectStatus()
        {
            return deviceSelectStatus;
        }

        public void ClearDeviceSelectStatus()
        {
            lock (devSelLock)
            {
                deviceSelectStatus = DeviceSelectStatus.Local;
            }
        }

        private void ChangeDeviceSelectStatus()
        {
            lock (devSelLock)
            {
                deviceSelectStatus = DeviceSelectStatus.Remote;
            }
        }
    }
}
