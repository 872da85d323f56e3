/*
 * Maps supported monitor models to a controller type and an update capability, and creates the
 * matching IDeviceControl. Every query is a lookup in DeviceDictionary, so a model absent from it
 * is unsupported, reports DeviceUpdateFunction.None and gets a null controller.
 */
using FWUpdaterDll.Device;
using FWUpdaterDll.Interface;
using MonitorControlLibrary;
using System.Collections.Generic;

namespace FWUpdaterDll
{
    public class DeviceFactory
    {
        public enum DeviceType
        {
            None,
            Nuvoton
        }
        /// <summary>
        /// Public and static, so the entries and their Setting values are shared across the
        /// process. Both models listed map to the Nuvoton type with firmware update and backup.
        /// </summary>
        public static Dictionary<MonitorDevice.SupportModels, DeviceUpdateInfo> DeviceDictionary = new Dictionary<MonitorDevice.SupportModels, DeviceUpdateInfo>
            {
               
                {
                    MonitorDevice.SupportModels.MAG274UF_A,
                    new DeviceUpdateInfo(
                        DeviceType.Nuvoton,
                        DeviceUpdateFunction.SupportFirmwareUpdateAndBackup)
                }
                ,
                {
                    MonitorDevice.SupportModels.MAG274UFX,
                    new DeviceUpdateInfo(
                        DeviceType.Nuvoton,
                        DeviceUpdateFunction.SupportFirmwareUpdateAndBackup)
                }
            };
        /// <summary>
        /// Only the Nuvoton type yields a controller. None, which is returned for unknown models,
        /// falls through to null, and FWDeviceUnit.Initialize reports that as false.
        /// </summary>
        public static IDeviceControl NewInstance(MonitorDevice.SupportModels model)
        {
            DeviceType deviceType = InitDeviceType(model);
            switch (deviceType)
            {
                case DeviceType.Nuvoton:
                    return new FWUpdaterDll.Device.DeviceControl();
            }
            return null;
        }

        public static bool IsSupport(MonitorDevice.SupportModels model)
        {
            if (DeviceDictionary.ContainsKey(model))
                return true;
            return false;
        }

        public static DeviceUpdateFunction CheckUpdateFunction(MonitorDevice.SupportModels model)
        {
            if (DeviceDictionary.ContainsKey(model))
                return DeviceDictionary[model].DeviceUpdateFunction;
            return DeviceUpdateFunction.None;
        }

        /// <summary>
        /// ContainsKey guards the indexer, so the empty catch covers only unexpected exceptions.
        /// </summary>
        private static DeviceType InitDeviceType(MonitorDevice.SupportModels model)
        {
            try
            {
                if (DeviceDictionary.ContainsKey(model))
                    return DeviceDictionary[model].DeviceType;
            }
            catch
            {
            }
            return DeviceType.None;
        }
    }
}
