// Stand-in for the maker's monitor-control library (not in this code base): finds the monitors and selects the one that
// commands go to. The monitors are the simulated ones of SimulatedMonitor.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MonitorControlLibrary
{
    public partial class MonitorUnit
    {
        private static MonitorUnit instance;
        private List<SimulatedMonitor> monitors = new List<SimulatedMonitor>();
        private int selectedIndex;

        public event EventHandler OnInitialDone;
        public event EventHandler OnGetModelFail;

        public static MonitorUnit GetInstance()
        {
            if (instance == null)
            {
                instance = new MonitorUnit();
            }

            return instance;
        }

        /// <summary>
        /// The monitor that commands go to, or null while none is found.
        /// </summary>
        private SimulatedMonitor SelectedMonitor
        {
            get { return selectedIndex < monitors.Count ? monitors[selectedIndex] : null; }
        }

        /// <summary>
        /// Finds the monitors and keeps the selected one if it is still there, else selects the first.
        /// </summary>
        public void Initialize()
        {
            monitors = SimulatedMonitor.Load();
            InitMonitor(selectedIndex < monitors.Count ? selectedIndex : 0);
        }

        public void Release()
        {
            monitors = new List<SimulatedMonitor>();
        }

        public void InitMonitor(int index)
        {
            monitors = SimulatedMonitor.Load();

            if (index >= 0 && index < monitors.Count)
            {
                selectedIndex = index;
                OnInitialDone?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnGetModelFail?.Invoke(this, EventArgs.Empty);
            }
        }

        public int GetMonitors()
        {
            return monitors.Count;
        }

        public List<int> GetMonitorModelList()
        {
            return monitors.Select(m => m.Model).ToList();
        }

        public List<MonitorDevice> GetMonitorDeviceList()
        {
            return monitors.Select(m => new MonitorDevice { id = m.Index, model = m.Model, uartVersion = m.UARTVersion, EDIDStr = m.EDID }).ToList();
        }
    }
}
