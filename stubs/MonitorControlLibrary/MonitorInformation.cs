// Stand-in for the maker's monitor-control library (not in this code base): monitor information values.
namespace MonitorControlLibrary
{
    public static class MonitorInformation
    {
        public enum PIPSize
        {
            SMALL,
            MEDIUM,
            LARGE
        }
    }
}
