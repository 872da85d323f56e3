/*
 * Three levels of firmware update and backup support for devices.
 */
namespace FWUpdaterDll
{
    public enum DeviceUpdateFunction
    {
        None,
        SupportFirmwareUpdateButNotSupportBackup,
        SupportFirmwareUpdateAndBackup
    }
}
