namespace GamingMonitor.Monitor.Display
{
    /// <summary>
    /// Tells the monitor the refresh rate that its screen runs at now, after the display mode has
    /// changed.
    /// </summary>
    public class RefreshRateHandler
    {
        private static RefreshRateHandler instance;

        public static RefreshRateHandler GetInstance()
        {
            if (instance == null)
                instance = new RefreshRateHandler();
            return instance;
        }

        public void SendRefreshRateCmd()
        {
            MonitorCtrlUnit.GetInstance().SetRefreshRateValue(DisplayController.GetInstance().CheckRefreshRateValue());
        }
    }
}
