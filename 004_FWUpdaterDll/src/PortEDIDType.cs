/*
 * EDID port kinds; the numeric value is sent to StartEDIDUpdate.
 */
namespace FWUpdaterDll
{
    public enum PortEDIDType
    {
        HDMI0 = 0,
        HDMI1 = 1,
        DP1 = 2,
        TYPEC = 3,
    }
}
