/*
 * Process-wide front end for a single DeviceUnit: GetInstance hands out one shared coordinator,
 * Init builds and starts the unit and subscribes to its events, and the public methods pass calls
 * straight through to it. Init has to run before any other instance method, since each of them
 * dereferences the unit it creates. Events from the unit are raised again to this class's
 * subscribers with null sender and arguments. The coordinator also keeps a Local/Remote flag for
 * who chose the current monitor, set by RemoteChangeMonitor and reset by ClearDeviceSelectStatus.
 */
using MonitorControlLibrary;
using System;

namespace MonitorMicroKeyDetector.Device
{
    public class DeviceCoordinator
    {
        public enum DeviceSelectStatus
        {
            Local,
            Remote
        }

        /// <summary>
        /// Members without explicit values count on from the previous one, so MPG27C to MAG271CQR
        /// are 0 to 6, MPG27CQ2 is 9, MAG321CQR is 10, MAG271R is 12 and MAG271V is 16.
        /// </summary>
        public enum ModelType
        {
            MPG27C,
            MPG27CQ,
            MAG241C,
            MAG271C,
            MAG241CR,
            MAG271CR,
            MAG271CQR,
            MPG27CQ2 = 9,
            MAG321CQR,
            MAG271R = 12,
            MAG271V = 16
        }

        public enum UARTVersionType
        {
            AspectRatio_FW16 = 16,
            /// <summary>
            /// Takes 17, one past the previous member.
            /// </summary>
            FreeSyncStatus_RefreshRate_FW17
        }

        public delegate void dlg_NotAdmin(int index);

        public event EventHandler OnInitialDone;

        public event EventHandler OnGetModelFail;

        private DeviceSelectStatus deviceSelectStatus;
        /// <summary>
        /// Guards writes to deviceSelectStatus; GetDeviceSelectStatus reads it without taking the
        /// lock.
        /// </summary>
        private readonly object devSelLock = new object();
        private static DeviceCoordinator instance;
        private DeviceUnit devUnit;
        public dlg_NotAdmin NotAdmin;
        private bool testTriggle;

        public static DeviceCoordinator GetInstance()
        {
            if (instance == null)
            {
                instance = new DeviceCoordinator();
            }
            return instance;
        }

        public void Init()
        {
            this.devUnit = new DeviceUnit();
            this.devUnit.OnInitialDone += new EventHandler(this.devUnit_OnInitialDone);
            this.devUnit.OnGetModelFail += new EventHandler(this.devUnit_OnGetModelFail);
            this.devUnit.NotAdmin += new DeviceUnit.dlg_NotAdmin(this.devUnit_NotAdmin);
            this.devUnit.Start();
        }

        private void devUnit_NotAdmin(int index)
        {
            this.NotAdmin?.Invoke(index);
        }

        private void devUnit_OnGetModelFail(object sender, EventArgs e)
        {
            this.OnGetModelFail?.Invoke(null, null);
        }

        /// <summary>
        /// Any exception from the unit's teardown, including the NullReferenceException when Init
        /// never ran, is discarded.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.devUnit.Dispose();
            }
            catch (Exception)
            {
            }
        }

        public void ChangeBtnStatus(bool status)
        {
            this.devUnit.ChangeBtnStatus(status);
        }

        public void ChangeStatus(bool isRunning)
        {
            this.devUnit.ChangeStatus(isRunning);
        }

        public void ChangeMonitor(int index)
        {
            this.devUnit.SelectMonitor(index);
        }

        public void RemoteChangeMonitor(int index)
        {
            // Marks the selection as Remote before switching, so a later GetDeviceSelectStatus
            // shows who made it; ChangeMonitor leaves the flag as it is.
            this.ChangeDeviceSelectStatus();
            this.devUnit.SelectMonitor(index);
        }

        public void InitialSDK()
        {
            this.devUnit.SettingChange(DeviceUnit.DeviceStatus.Initial);
        }

        public void ReleaseSDK()
        {
            this.devUnit.SettingChange(DeviceUnit.DeviceStatus.Release);
        }

        public bool IsDllInitial()
        {
            // Reports the unit's last stored state, not a live query; any other DeviceStatus,
            // including None, gives false.
            if (this.devUnit.GetDllStatus() == DeviceUnit.DeviceStatus.Initial)
            {
                return true;
            }
            return false;
        }

        private void devUnit_OnInitialDone(object sender, EventArgs e)
        {
            this.OnInitialDone?.Invoke(null, null);
        }

        public DeviceSelectStatus GetDeviceSelectStatus()
        {
            return this.deviceSelectStatus;
        }

        public void ClearDeviceSelectStatus()
        {
            lock (this.devSelLock)
            {
                this.deviceSelectStatus = DeviceSelectStatus.Local;
            }
        }

        private void ChangeDeviceSelectStatus()
        {
            lock (this.devSelLock)
            {
                this.deviceSelectStatus = DeviceSelectStatus.Remote;
            }
        }
    }
}
