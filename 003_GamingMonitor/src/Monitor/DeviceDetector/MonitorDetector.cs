namespace GamingMonitor.Monitor.DeviceDetector
{
    /// <summary>
    /// Tells whether a supported monitor is attached: once at start, then whenever a device
    /// change turns the answer over. It asks the chip SDK, which opens the attached monitors.
    /// Device changes are ignored while the session is away.
    /// </summary>
    public class MonitorDetector
    {
        public delegate void dlg_StartupDetected(bool isDetected);
        public delegate void dlg_Detected(bool isDetected);

        public event dlg_StartupDetected OnStartupDetected;
        public event dlg_Detected OnDetected;

        private static MonitorDetector instance;
        private object lockObj = new object();
        private bool isRunning = true;
        private bool isDetected;

        public static MonitorDetector GetInstance()
        {
            if (instance == null)
                instance = new MonitorDetector();
            return instance;
        }

        public void Start()
        {
            lock (lockObj)
            {
                isRunning = true;
                isDetected = IsMonitorAttached();
            }
            if (OnStartupDetected != null)
                OnStartupDetected(isDetected);
        }

        public void ChangeStatus(bool isRunning)
        {
            lock (lockObj)
            {
                this.isRunning = isRunning;
            }
        }

        public void DeviceChanged()
        {
            bool detected;
            lock (lockObj)
            {
                detected = IsMonitorAttached();
                if (!isRunning || detected == isDetected)
                    return;
                isDetected = detected;
            }
            if (OnDetected != null)
                OnDetected(detected);
        }

        public void Dispose()
        {
            ChangeStatus(false);
        }

        private static bool IsMonitorAttached()
        {
            IChip chip = ChipUtiilty.CreateChipInstance();
            if (chip == null)
                return false;
            bool isAttached = chip.InitStatus;
            chip.Release();
            return isAttached;
        }
    }
}
