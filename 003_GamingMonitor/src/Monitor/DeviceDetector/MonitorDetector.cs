using MonitorControlLibrary.Helper;
using System;

namespace GamingMonitor.Monitor.DeviceDetector
{
    /// <summary>
    /// Tells whether a supported monitor is attached: once at start, then whenever a device
    /// change turns the answer over. A supported monitor is a screen whose monitor name holds one
    /// of the library's model names. Device changes are ignored while the session is away.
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
            try
            {
                foreach (string monitorName in DisplayUtil.Query().Values)
                {
                    foreach (string model in MonitorHelper.MonitorModel)
                    {
                        if (monitorName.ToUpperInvariant().IndexOf(model.ToUpperInvariant()) >= 0)
                            return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
