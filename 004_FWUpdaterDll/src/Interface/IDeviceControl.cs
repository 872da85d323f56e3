/*
 * Contract that DeviceControl implements: init and release, device count, data size, ISP toggles,
 * opening firmware and EDID files, EDID backup, the UpdateFW dispatcher returning UpdatedStatus,
 * and a status event.
 */
using System;
using System.Collections.Generic;

namespace FWUpdaterDll.Interface
{
    public interface IDeviceControl
    {
        bool Initialize();
        bool Release();
        int GetDeviceNumber();
        int GetDataSize();
        int EnableISP(IntPtr hwnd, int index);
        int DisableISP(IntPtr hwnd, int index);
        IntPtr OpenFile(string path, byte model);
        IntPtr OpenEDIDFile(string path, PortEDIDType type);
        int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting);
        UpdatedStatus UpdateFW(IntPtr hwnd,IntPtr dataPtr,int index, UpdateType type,List<PortInfo> EDIDFiles,byte setting);
        event EventHandler OnUpdatingStatus;
    }
}
