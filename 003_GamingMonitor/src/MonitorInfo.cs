namespace GamingMonitor
{
    /// <summary>
    /// A monitor in the selection list: the library's monitor index and the title shown for it.
    /// </summary>
    public class MonitorInfo
    {
        public int Index { get; }

        public string ID { get; }

        public MonitorInfo(int index, string id)
        {
            Index = index;
            ID = id;
        }
    }
}
