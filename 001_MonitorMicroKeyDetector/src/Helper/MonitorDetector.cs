namespace MonitorMicroKeyDetector.Helper
{
    /// <summary>
    /// Tells whether a monitor is attached: once at Start, and again on each device change while
    /// running. It asks the chip SDK, which opens the attached monitors.
    /// </summary>
    public class MonitorDetector
    {
        public delegate void dlg_Detected(bool isDetected);

        public event dlg_Detected OnStartupDetected;

        public event dlg_Detected OnDetected;

        private bool isRunning = true;

        public void Start()
        {
            this.OnStartupDetected?.Invoke(IsMonitorAttached());
        }

        /// <summary>
        /// While stopped, device changes are ignored.
        /// </summary>
        public void ChangeStatus(bool isRunning)
        {
            this.isRunning = isRunning;
        }

        public void DeviceChanged()
        {
            if (this.isRunning)
            {
                this.OnDetected?.Invoke(IsMonitorAttached());
            }
        }

        public void Dispose()
        {
            this.isRunning = false;
        }

        private static bool IsMonitorAttached()
        {
            IChip chip = ChipUtiilty.CreateChipInstance();
            if (chip == null)
            {
                return false;
            }
            bool isAttached = chip.InitStatus;
            chip.Release();
            return isAttached;
        }
    }
}
