// Stand-in for the maker's monitor-control library (not in this code base): a monitor as the library lists it.
namespace MonitorControlLibrary
{
    public class MonitorDevice
    {
        public int id;
        public int model;
        public int uartVersion;
        public string EDIDStr;

        public enum SupportModels
        {
            None = -1,
            MPG341CQR = 14,
            PS341WU = 15,
            PS27AQ,
            PS321QR,
            PS321URV,
            MAG274UF_A,
            MAG274UFX,
            Model_X41_DESIGNPROARTIST,
            Model_X41_DESIGNREVISIONARTIST,
            Model_X41X_DESIGNREVISIONARTIST
        }

        public class MonitorManager
        {
        }
    }
}
