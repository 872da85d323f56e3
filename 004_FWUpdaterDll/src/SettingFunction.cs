/*
 * Bit-flag settings stored as uint; GetEDIDSize uses bit 0.
 */
namespace FWUpdaterDll
{
    public enum SettingFunction : uint
    {
        None = 0,
        GetEDIDSize = 1 << 0,
    }
}
