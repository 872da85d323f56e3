namespace MysticLightLibrary
{
    /// <summary>
    /// Window messages between the lighting window, the OSD program and the lighting controller.
    /// </summary>
    public class LEDMsg
    {
        public enum WinMsg
        {
            // wParam is the LED mode (CmdMode), or 100 for the logo light switch.
            ForceSync = 1495,
            // wParam is a SwitchState.
            SwitchDevice = 5013,
            // wParam is a SettingEvent, lParam its value.
            SettingChanged,
            // Brings the lighting window to the front (WM_USER + 3728).
            ActiveAPP = 0x0400 + 3728
        }

        public enum SettingEvent
        {
            SettingAudioLEDMode,
            SettingAmbientLight,
            SettingPELRAVELAmbientTool,
            CloseControlInterface,
            SentMonitorCount,
            EASROMUpdateCompeted,
            EASROMUpdateFaild,
            SwitchDevice,
            RemoteCallCmdMode
        }

        public enum CmdMode
        {
            Disable = 0,
            Static = 1,
            Audio = 2,
            Marquee = 3,
            WaterDrop = 4,
            Rainblow = 5,
            Lightning = 6,
            Breathing = 7,
            Flashing = 8,
            Random = 9,
            Synchronize = 10,
            Meteor = 11,
            SetLEDNumber = 12
        }
    }
}
