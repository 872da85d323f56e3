// Stand-in for the monitors behind the maker's monitor-control library and chip SDK (devices, not in this code base).
// Settings file (path in MONITOR_SETTINGS, else monitors.txt beside this assembly), one line per monitor:
//     <model> <UART version> <EDID>      model: a SupportModels name or number; EDID: hex text, no spaces
// Empty lines and lines starting with '#' are skipped. Key-press file (path in MONITOR_KEYPRESS, else microkey.txt
// beside this assembly): one line per micro-key press, the index of the monitor whose key is pressed; a read takes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MonitorControlLibrary
{
    public class SimulatedMonitor
    {
        private static readonly object fileLock = new object();
        private static List<SimulatedMonitor> loaded = new List<SimulatedMonitor>();
        private readonly Dictionary<CommandType, int> values = new Dictionary<CommandType, int>();

        public int Index { get; private set; }
        public int Model { get; private set; }
        public int UARTVersion { get; private set; }
        public string EDID { get; private set; }

        /// <summary>
        /// Keeps the value as the monitor's setting for the command.
        /// </summary>
        public void SetValue(CommandType type, int value)
        {
            lock (values)
            {
                values[type] = value;
            }
        }

        /// <summary>
        /// Answers with the value last set for the command; false if none was ever set.
        /// </summary>
        public bool TryGetValue(CommandType type, out int value)
        {
            lock (values)
            {
                return values.TryGetValue(type, out value);
            }
        }

        /// <summary>
        /// Reads the settings file. A monitor whose line is unchanged since the last read is the same monitor and keeps
        /// its values.
        /// </summary>
        public static List<SimulatedMonitor> Load()
        {
            lock (fileLock)
            {
                string path = FilePath("MONITOR_SETTINGS", "monitors.txt");
                var lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
                var monitors = new List<SimulatedMonitor>();

                foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    var monitor = new SimulatedMonitor
                    {
                        Index = monitors.Count,
                        Model = (int)Enum.Parse(typeof(MonitorDevice.SupportModels), parts[0], true),
                        UARTVersion = int.Parse(parts[1]),
                        EDID = parts[2]
                    };
                    var same = loaded.FirstOrDefault(m => m.Index == monitor.Index && m.Model == monitor.Model
                        && m.UARTVersion == monitor.UARTVersion && m.EDID == monitor.EDID);
                    monitors.Add(same ?? monitor);
                }

                loaded = monitors;
                return monitors;
            }
        }

        /// <summary>
        /// Takes the first press of the monitor's key from the key-press file, if there is one.
        /// </summary>
        public static bool TakeKeyPress(int index)
        {
            lock (fileLock)
            {
                string path = FilePath("MONITOR_KEYPRESS", "microkey.txt");
                if (!File.Exists(path))
                {
                    return false;
                }

                var lines = File.ReadAllLines(path).ToList();
                int press = lines.FindIndex(l => l.Trim() == index.ToString());
                if (press < 0)
                {
                    return false;
                }

                lines.RemoveAt(press);
                File.WriteAllLines(path, lines);
                return true;
            }
        }

        private static string FilePath(string variable, string fileName)
        {
            return Environment.GetEnvironmentVariable(variable)
                ?? Path.Combine(Path.GetDirectoryName(typeof(SimulatedMonitor).Assembly.Location), fileName);
        }
    }
}
