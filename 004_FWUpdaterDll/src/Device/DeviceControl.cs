/*
 * Implements IDeviceControl by passing calls to one Nuvoton object created in the constructor, and
 * runs multi-step firmware and EDID updates on top of it. UpdateFW picks one of four private
 * sequences by UpdateType. Each firmware sequence runs ISP enable, EEPROM write-protect, scaler
 * erase, scaler program and ISP disable in that order, and some then write EDID files; each stops
 * at the first call that returns 0. OnUpdatingStatus is raised before each step.
 * FirmwareUpdatorMutex guards EDID writes and, in the backup sequences, the ISP calls. Exceptions
 * are caught and returned as UpdatedStatus.Fail.
 */
using FWUpdaterDll.Interface;
using System;
using System.Collections.Generic;

namespace FWUpdaterDll.Device
{
    class DeviceControl : IDeviceControl
    {
        /// <summary>
        /// Created once in the constructor; every method goes through this one object.
        /// </summary>
        private Nuvoton nuvoton;

        /// <summary>
        /// Raised synchronously by RaiseStatusEvent, with the UpdatingStatus value as sender and
        /// null EventArgs, so handlers must cast sender to read the step.
        /// </summary>
        public event EventHandler OnUpdatingStatus;

        /// <summary>
        /// Only constructs the backend; its Init runs in Initialize, not here.
        /// </summary>
        public DeviceControl()
        {
            nuvoton = new Nuvoton();
        }

        public bool Initialize()
        {
            return nuvoton.Init();
        }

        public bool Release()
        {
            return nuvoton.Release();
        }


        public int GetDeviceNumber()
        {
            return nuvoton.GetDeviceNumber();
        }

        public int GetDataSize()
        {
            return nuvoton.GetFileSize();
        }

        /// <summary>
        /// Passes false and zeros, while the UpdateFW sequences pass true with 15 or 0, or false
        /// with setting.
        /// </summary>
        public int EnableISP(IntPtr hwnd, int index)
        {
            return nuvoton.Enable_ISP(hwnd, index, false, 0, 0);
        }
        public int DisableISP(IntPtr hwnd, int index)
        {
            // Uses a fixed 5000 as the last argument; the update sequences pass 10000 or 30000
            // instead.
            return nuvoton.Disable_ISP(hwnd, index, false, 0, 5000);
        }
        public IntPtr OpenFile(string path, byte model)
        {
            return nuvoton.OpenFW(path,model);
        }

        public IntPtr OpenEDIDFile(string path, PortEDIDType type)
        {
            return nuvoton.OpenEDID(path, type);
        }

        /// <summary>
        /// hwnd is passed by ref, but only this method's copy, so any change StartEDIDBackup makes
        /// is not seen by the caller.
        /// </summary>
        public int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting)
        {
            return nuvoton.StartEDIDBackup(ref hwnd, index, backupSelection, setting);
        }

        /// <summary>
        /// UpdateType.None or any undefined value falls to default and returns Fail without
        /// touching the device or raising events. UpdateEDID ignores bufferPtr, and
        /// UpdateFWWithBackupEDIDAndColor ignores EDIDFiles.
        /// </summary>
        public UpdatedStatus UpdateFW(IntPtr hwnd, IntPtr bufferPtr, int index,UpdateType type, List<PortInfo> EDIDFiles,byte setting)
        {
            switch (type)
            {
                default: return UpdatedStatus.Fail;
                case UpdateType.UpdateFWAndEDIDWithoutBackup:
                    return UpdateFW_EDIDWithoutBackup(hwnd,bufferPtr,index,EDIDFiles,setting);
                case UpdateType.UpdateFWAndEDIDWithBackupColor:
                    return UpdateFWAndEDIDWithBackupColor(hwnd, bufferPtr, index, EDIDFiles, setting);
                case UpdateType.UpdateFWWithBackupEDIDAndColor:
                    return UpdateFWWithBackupEDIDAndColor(hwnd, bufferPtr, index, setting);
                case UpdateType.UpdateEDID:
                    return UpdateEDID(hwnd,index, EDIDFiles, setting);
            }
        }

        /// <summary>
        /// Writes the files in list order and stops at the first StartEDIDUpdate that returns 0, so
        /// later files are not written. An empty list returns true; a null list throws in foreach,
        /// which is caught as false. The finally block releases the mutex on every exit, early
        /// returns included.
        /// </summary>
        private bool UpdateEDIDFiles(IntPtr hwnd, int index, List<PortInfo> files, byte setting)
        {
            try
            {
                FirmwareUpdatorMutex.Acquire();
                foreach (PortInfo file in files)
                {
                    // (int)file.Type sends the PortEDIDType number, for example TYPEC as 3;
                    // because hwnd is passed by ref, a change made by one call carries into the
                    // next file.
                    if (nuvoton.StartEDIDUpdate(ref hwnd, index, (int)file.Type, file.DataPtr, setting) == 0)
                    {
                        Console.WriteLine("EDID failed:" + file.Type + " " + file.DataPtr);
                        return false;
                    }
                    Console.WriteLine("EDID success:" + file.Type + " " + file.DataPtr);
                }
                return true;
            }
            catch {
                return false;
            }
            finally
            {
                FirmwareUpdatorMutex.Release();
            }
        }

        /// <summary>
        /// Has no ISP or scaler steps, so bufferPtr is not needed. Done is raised only on success;
        /// a failure returns right after EDIDUpdate with no further event.
        /// </summary>
        private UpdatedStatus UpdateEDID(IntPtr hwnd, int index, List<PortInfo> EDIDFiles,byte setting)
        {
            try
            {
                RaiseStatusEvent(UpdatingStatus.EDIDUpdate);

                if (!UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// The mutex is held only around the two ISP calls, not around write-protect, erase or
        /// program. A failure at enable, write-protect or disable returns FailCanReUpdate; an erase
        /// or program failure returns Fail. No EDID files are written.
        /// </summary>
        private UpdatedStatus UpdateFWWithBackupEDIDAndColor(IntPtr hwnd,IntPtr bufferPtr,int index,byte setting)
        {
            try {
                RaiseStatusEvent(UpdatingStatus.EnableISP);

                FirmwareUpdatorMutex.Acquire();
                // Passes true and 15 with 0, not setting, as the last argument.
                int r = nuvoton.Enable_ISP(hwnd, index, true, 15, 0);
                FirmwareUpdatorMutex.Release();

                if (r==0) {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);

                FirmwareUpdatorMutex.Acquire();
                // Last argument is 30000 here, against 10000 in the no-backup sequence.
                int e = nuvoton.Disable_ISP(hwnd, index, true, 15, 30000);
                FirmwareUpdatorMutex.Release();
                if (e == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;
            }
            catch {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Same five steps as UpdateFWWithBackupEDIDAndColor, but it passes 0 where that method
        /// passes 15 and hands setting to Enable_ISP; after ISP is disabled it writes the EDID
        /// files. The mutex is already released before UpdateEDIDFiles acquires it again.
        /// </summary>
        private UpdatedStatus UpdateFWAndEDIDWithBackupColor(IntPtr hwnd, IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
                RaiseStatusEvent(UpdatingStatus.EnableISP);

                FirmwareUpdatorMutex.Acquire();
                int r = nuvoton.Enable_ISP(hwnd, index, true, 0,setting);
                FirmwareUpdatorMutex.Release();

                if (r == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);

                FirmwareUpdatorMutex.Acquire();
                int e = nuvoton.Disable_ISP(hwnd, index, true, 0,30000);
                FirmwareUpdatorMutex.Release();
                if (e == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.EDIDUpdate);

                if (!UpdateEDIDFiles(hwnd,index,EDIDFiles,setting))
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Same step order as the backup sequences, but neither ISP call takes FirmwareUpdatorMutex
        /// and disable uses 10000. A successful run then blocks for 30 seconds before writing EDID
        /// files.
        /// </summary>
        private UpdatedStatus UpdateFW_EDIDWithoutBackup(IntPtr hwnd, IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try {
                RaiseStatusEvent(UpdatingStatus.EnableISP);
                if (nuvoton.Enable_ISP(hwnd, index, false, 0,setting) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                if (nuvoton.Disable_ISP(hwnd, index, false, 0,10000) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                // Thread.Sleep takes milliseconds, so this blocks the calling thread for 30
                // seconds, and no status event is raised meanwhile.
                System.Threading.Thread.Sleep(30000);

                RaiseStatusEvent(UpdatingStatus.EDIDUpdate);

                if (!UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// The null check skips raising when there are no subscribers. An exception thrown by a
        /// handler reaches the calling sequence's catch, which returns Fail.
        /// </summary>
        private void RaiseStatusEvent(UpdatingStatus status)
        {
            if (OnUpdatingStatus != null)
            {
                // status is boxed and passed as the sender argument.
                OnUpdatingStatus(status, null);
            }
        }
    }
}
