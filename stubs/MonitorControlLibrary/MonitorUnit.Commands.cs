// Stand-in for the maker's monitor-control library (not in this code base): the send and read calls that 003's
// MonitorCtrlUnit makes, carried out on the simulated monitors the library has found.
using System.Linq;

namespace MonitorControlLibrary
{
    public partial class MonitorUnit
    {
        /// <summary>
        /// Sets the command's value on the monitor with this id; false when no such monitor is found.
        /// </summary>
        public bool SetValue(int id, CommandType type, int value)
        {
            SimulatedMonitor monitor = FindMonitor(id);
            if (monitor == null)
            {
                return false;
            }

            monitor.SetValue(type, value);
            return true;
        }

        /// <summary>
        /// Reads the command's value from the monitor with this id; false when there is no such monitor or it has no
        /// value for the command.
        /// </summary>
        public bool GetValue(int id, CommandType type, out int value)
        {
            value = 0;
            SimulatedMonitor monitor = FindMonitor(id);
            return monitor != null && monitor.TryGetValue(type, out value);
        }

        private SimulatedMonitor FindMonitor(int id)
        {
            return monitors.FirstOrDefault(m => m.Index == id);
        }
    }
}
