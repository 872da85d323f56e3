namespace MysticLightLibrary
{
    /// <summary>
    /// Lighting controller protocol versions. V1 to V4 are the version bytes the controller
    /// reports; Default and other_version mean no controllable device.
    /// </summary>
    public enum NuvotonVer
    {
        None = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        Default,
        other_version
    }
}
