/*
 * Progress steps DeviceControl passes as the OnUpdatingStatus sender before each update stage.
 */
namespace FWUpdaterDll.Interface
{
    public enum UpdatingStatus
    {
        None,
        EnableISP,
        DisableISP,
        EEPROM_WP,
        ScalerErase,
        ScalerProgram,
        Done,
        EDIDUpdate,
        Completed_DCU
    }
}
