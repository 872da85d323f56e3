namespace GamingMonitor.Monitor.IconOnScreen
{
    /// <summary>
    /// Where the on-screen icon of one command stands; 0, 0 until a position is given.
    /// </summary>
    public class IconPosition
    {
        public MonitorControlLibrary.CommandType Type { get; }

        public int PosX { get; set; }

        public int PosY { get; set; }

        public IconPosition(MonitorControlLibrary.CommandType type)
        {
            Type = type;
        }
    }
}
