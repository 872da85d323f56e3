/*
 * Fronts one device controller for a caller. Initialize creates the controller for a model through
 * DeviceFactory, OpenFWFile and OpenEDIDFile store native file pointers in fields, and UpdateFW
 * hands those pointers, the port list and the model's Setting byte to the controller. Initialize
 * must come first, because every other device call returns false or 0 while no controller exists.
 * The files must be opened before UpdateFW, which passes the stored pointers along as they are.
 * Status events from the controller are re-raised as OnUpdatingStatus. Only Initialize and Release
 * take insLock.
 */
using FWUpdaterDll.Interface;
using MonitorControlLibrary;
using System;
using System.Collections.Generic;

namespace FWUpdaterDll
{
    public class FWDeviceUnit
    {
        private object insLock = new object();
        private object devLock = new object();
        private IntPtr FWFilePtr = IntPtr.Zero;
        private IDeviceControl deviceControl;
        /// <summary>
        /// Default model until Initialize sets it; OpenFWFile derives the model byte from it.
        /// </summary>
        private MonitorDevice.SupportModels curModel = MonitorDevice.SupportModels.MAG274UF_A;
        private List<PortInfo> portEDIDInfoList = new List<PortInfo>();

        public delegate void dlg_OnUpdateFWFailed();
        public event dlg_OnUpdateFWFailed OnUpdateFWFailed;

        public delegate void dlg_OnReUpdateFW();
        public event dlg_OnReUpdateFW OnReUpdateFW;

        public delegate void dlg_OnUpdatingStatus(UpdatingStatus status);
        public event dlg_OnUpdatingStatus OnUpdatingStatus;

        /// <summary>
        /// If the factory returns null, the old controller has already been released and the field
        /// is left null.
        /// </summary>
        public bool Initialize(MonitorDevice.SupportModels model)
        {
            lock (insLock)
            {
                // The previous controller is detached and released before the new one is created,
                // so two controllers are never both holding the native library.
                Release();
                deviceControl = DeviceFactory.NewInstance(model);
                if (deviceControl == null)
                    return false;
                try
                {
                    curModel = model;
                    FWFilePtr = IntPtr.Zero;
                    portEDIDInfoList.Clear();
                }
                catch
                {
                    return false;
                }
                // Removing before adding keeps exactly one subscription. Removal works with a new
                // delegate because delegates compare equal by target and method.
                deviceControl.OnUpdatingStatus -= new EventHandler(DeviceControl_OnUpdatingStatus);
                deviceControl.OnUpdatingStatus += new EventHandler(DeviceControl_OnUpdatingStatus);
                return deviceControl.Initialize();
            }

        }

        /// <summary>
        /// The status arrives as the sender, not in the EventArgs, and is cast; a sender that is
        /// not an UpdatingStatus makes the cast throw.
        /// </summary>
        private void DeviceControl_OnUpdatingStatus(object sender, EventArgs e)
        {
            if (OnUpdatingStatus != null)
            {
                OnUpdatingStatus((UpdatingStatus)sender);
            }
        }
        /// <summary>
        /// The controller stays assigned after release, so a second call releases it again.
        /// Initialize relies on this method to detach the old controller before replacing it.
        /// </summary>
        public bool Release()
        {
            lock (insLock)
            {
                if (deviceControl == null)
                    return false;
                deviceControl.OnUpdatingStatus -= new EventHandler(DeviceControl_OnUpdatingStatus);
                return deviceControl.Release();
            }
        }

        public bool OpenFWFile(string path)
        {
            // Cleared first, so any failure leaves FirmwareFileSelected returning false.
            FWFilePtr = IntPtr.Zero;
            if (deviceControl == null)
                return false;
            try
            {
                // The model byte is the enum's numeric value plus 0x30, truncated to a byte. A
                // value of 1 gives 0x31, and 230 gives 0x116, which is kept as 0x16.
                byte modelIdx = (byte)((int)curModel + 0x30);
                FWFilePtr = deviceControl.OpenFile(path, modelIdx);
            }
            catch
            {
                return false;
            }
            if (FWFilePtr == IntPtr.Zero)
                return false;
            return true;
        }


        /// <summary>
        /// Every port file must be found and must open, or false is returned. The list is cleared
        /// first and again on a failure partway through, so it holds either every port or none.
        /// </summary>
        public bool OpenEDIDFile(string path)
        {
            portEDIDInfoList.Clear();
            if (deviceControl == null)
                return false;
            try
            {
                string hdmi0Path = string.Empty;
                string hdmi1Path = string.Empty;
                string dpPath = string.Empty;
                string typecPath = string.Empty;

                // All four files must be found before any is opened, so a missing port fails
                // without calling the library.
                if (!PortEDIDUnit.CheckPath(path, PortEDIDType.HDMI0, out hdmi0Path))
                    return false;
                if (!PortEDIDUnit.CheckPath(path, PortEDIDType.HDMI1, out hdmi1Path))
                    return false;
                if (!PortEDIDUnit.CheckPath(path, PortEDIDType.DP1, out dpPath))
                    return false;
                if (!PortEDIDUnit.CheckPath(path, PortEDIDType.TYPEC, out typecPath))
                    return false;

                IntPtr HDMI0DataPtr = IntPtr.Zero;
                HDMI0DataPtr = deviceControl.OpenEDIDFile(hdmi0Path, PortEDIDType.HDMI0);
                if (HDMI0DataPtr == IntPtr.Zero)
                    return false;
                portEDIDInfoList.Add(new PortInfo { DataPtr = HDMI0DataPtr, Type = PortEDIDType.HDMI0 });


                IntPtr HDMI1DataPtr = IntPtr.Zero;
                HDMI1DataPtr = deviceControl.OpenEDIDFile(hdmi1Path, PortEDIDType.HDMI1);
                if (HDMI1DataPtr == IntPtr.Zero)
                    return false;
                portEDIDInfoList.Add(new PortInfo { DataPtr = HDMI1DataPtr, Type = PortEDIDType.HDMI1 });

                IntPtr DPDataPtr = IntPtr.Zero;
                DPDataPtr = deviceControl.OpenEDIDFile(dpPath, PortEDIDType.DP1);
                if (DPDataPtr == IntPtr.Zero)
                    return false;
                portEDIDInfoList.Add(new PortInfo { DataPtr = DPDataPtr, Type = PortEDIDType.DP1 });

                IntPtr TYPECDataPtr = IntPtr.Zero;
                TYPECDataPtr = deviceControl.OpenEDIDFile(typecPath, PortEDIDType.TYPEC);
                if (TYPECDataPtr == IntPtr.Zero)
                    return false;
                portEDIDInfoList.Add(new PortInfo { DataPtr = TYPECDataPtr, Type = PortEDIDType.TYPEC });
            }
            catch
            {
                return false;
            }
            finally
            {
                // Runs after every return above; on success the count is exactly 4, so the list is
                // kept.
                if (portEDIDInfoList.Count < 4)
                    portEDIDInfoList.Clear();
            }
            return true;
        }

        public bool FirmwareFileSelected()
        {
            if (FWFilePtr == IntPtr.Zero)
                return false;
            return true;
        }

        /// <summary>
        /// True only after a successful OpenEDIDFile since the last Initialize.
        /// </summary>
        public bool EDIDFilesSelected()
        {
            if (portEDIDInfoList.Count == 0)
                return false;
            return true;
        }

        public bool IsSupport(MonitorDevice.SupportModels model)
        {
            return DeviceFactory.IsSupport(model);
        }

        public DeviceUpdateFunction CheckFunction(MonitorDevice.SupportModels model)
        {
            return DeviceFactory.CheckUpdateFunction(model);
        }

        /// <summary>
        /// Returns 0 when no controller exists.
        /// </summary>
        public int GetFWSize()
        {
            if (deviceControl != null)
                return deviceControl.GetDataSize();
            return 0;
        }

        /// <summary>
        /// The controller's result is read as 0 for failure and any other value for success.
        /// </summary>
        public bool EnableISP(IntPtr hwnd, int index)
        {
            if (deviceControl == null)
                return false;
            if (deviceControl.EnableISP(hwnd, index) == 0)
                return false;
            return true;
        }

        public bool DisableISP(IntPtr hwnd, int index)
        {
            if (deviceControl == null)
                return false;
            if (deviceControl.DisableISP(hwnd, index) == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 執行更新
        /// </summary>
        /// <returns></returns>
        public bool UpdateFW(IntPtr hwnd, int index, UpdateType type, MonitorDevice.SupportModels model)
        {
            if (deviceControl == null)
                return false;
            UpdatedStatus ret;
            // The Setting byte is looked up from the model argument, not from curModel, so the two
            // can differ if the caller passes another model.
            byte updateSetting = CheckUpdateSetting(model);
            // FWFilePtr and the port list are passed as they stand, even when no file has been
            // selected.
            ret = deviceControl.UpdateFW(hwnd, FWFilePtr, index, type, portEDIDInfoList, updateSetting);
            // Both failure statuses raise OnUpdateFWFailed; any status other than the three named
            // returns false without raising it.
            switch (ret)
            {
                case UpdatedStatus.Fail:
                case UpdatedStatus.FailCanReUpdate:
                    if (OnUpdateFWFailed != null)
                        OnUpdateFWFailed();
                    return false;
                case UpdatedStatus.Success:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 檢查是否需要更新BackupEDID或是ExportEDID
        /// </summary>
        private byte CheckUpdateSetting(MonitorDevice.SupportModels model)
        {
            // A model missing from the dictionary sends 0. Otherwise the uint Setting is cast to
            // byte, so 0x1FF would arrive as 0xFF.
            if(DeviceFactory.DeviceDictionary.ContainsKey(model))
            {
                return (byte)DeviceFactory.DeviceDictionary[model].Setting;
            }

            return 0x00;
        }

    }
}
