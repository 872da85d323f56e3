/*
 * Holds the fixed controller type and update capability chosen for one model, plus a mutable
 * Setting value.
 */
namespace FWUpdaterDll
{
    public class DeviceUpdateInfo
    {
        private DeviceFactory.DeviceType deviceType;
        public DeviceFactory.DeviceType DeviceType
        {
            get
            {
                return deviceType;
            }
        }

        private DeviceUpdateFunction deviceUpdateFunction;
        public DeviceUpdateFunction DeviceUpdateFunction
        {
            get
            {
                return deviceUpdateFunction;
            }
        }

        /// <summary>
        /// Starts at zero. FWDeviceUnit casts it to byte before the update, so only the low eight
        /// bits take effect.
        /// </summary>
        private uint _setting = 0x00;
        public uint Setting { get => _setting; set => _setting = value; }
        public DeviceUpdateInfo(DeviceFactory.DeviceType _deviceType,DeviceUpdateFunction _deviceUpdateFunction)
        {
            deviceType = _deviceType;
            deviceUpdateFunction = _deviceUpdateFunction;
        }
    }

}
