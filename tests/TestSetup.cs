using System.IO;
using System.Threading;

namespace Tests
{
    // Some tests use what is machine-wide (process names, the profile folder), so test runs on one machine take
    // turns: the returned file holds the turn until it is disposed.
    static class MachineTurn
    {
        public static FileStream Take(string name)
        {
            var turn = new FileStream(Path.Combine(Path.GetTempPath(), name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            while (true)
                try { turn.Lock(0, 1); return turn; }
                catch (IOException) { Thread.Sleep(200); }
        }
    }
}
