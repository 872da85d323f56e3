namespace GamingMonitor.TabPage.Profile
{
    /// <summary>
    /// Command values that the OSD rules compare a profile's settings with.
    /// </summary>
    public enum Profile_HDR
    {
        HDR_Off = 0,
        HDR_On = 1
    }

    /// <summary>
    /// Crosshair values 1 and 2 are the two crosshairs that are on (see AlarmClockBehaviorChanged).
    /// </summary>
    public enum Profile_Crosshair
    {
        Off = 0,
        KRTM_On = 1,
        DRS_Single_On = 2
    }

    public enum Profile_RefreshRate
    {
        Normal = 0,
        OC = 1
    }

    /// <summary>
    /// The screen size whose aspect ratio rules out FreeSync, the value the FreeSync rule checks.
    /// </summary>
    public enum Profile_ScreenSize
    {
        Auto = 0,
        Aspect_ratio = 3
    }

    /// <summary>
    /// Modes that share a name with the creator modes keep those modes' values (User is Standard,
    /// HDR is DynamicCinema); the gaming modes follow after the creator list.
    /// </summary>
    public enum Profile_ColorMode
    {
        Standard = 0,
        DynamicCinema = 4,
        Cinema = 5,
        Reader = 6,
        BlackWhite = 7,
        FPS = 13,
        RTS,
        Professional,
        Movie,
        Game,
        Racing,
        ColorGamutMode
    }

    public enum Profile_Bright
    {
        EyeCare = 9
    }
}
