/*
 * These tests run `InstallInpoutDriver.exe` under mono next to copies of `/bin/sleep` carrying the
 * suite's process names, then check which of those processes end. The constructor takes the
 * machine-wide turn before it creates a folder for this test instance. Each test starts its named
 * processes, runs the program once with one switch, and waits for exits with bounded timeouts.
 * `Dispose` kills whatever is still running under the copied names, deletes the folder, and
 * releases the turn last.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.InstallInpoutDriver
{
    // Runs InstallInpoutDriver.exe as a user does and checks which of the suite's processes it closes.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique to each test instance, so copies made under the same name
        /// never clash.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "inpout-" + Guid.NewGuid().ToString("N"));

        // The program closes processes by name machine-wide, so test runs on one machine take turns.
        readonly FileStream turn;

        public ProgramTests()
        {
            // The turn is taken before any process is started, and it is held until `Dispose`
            // ends.
            turn = MachineTurn.Take("inpout-tests");
            Directory.CreateDirectory(dir);
        }

        // A process whose name is one of the suite's: a copy of sleep under that name.
        Process StartNamed(string name)
        {
            string exe = Path.Combine(dir, name);
            // The copy's file name becomes the process name the program looks for.
            File.Copy("/bin/sleep", exe);
            // The argument "60" keeps the copy alive long enough for the test; the 200 ms pause
            // gives it time to start before the program looks for it.
            var p = Process.Start(new ProcessStartInfo(exe, "60") { UseShellExecute = false });
            Thread.Sleep(200);
            return p;
        }

        static void RunProgram(string args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallInpoutDriver.exe");
            // The path is quoted so that a base directory with spaces still reaches mono as one
            // argument; the wait is capped at 30 seconds.
            using (var p = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false }))
                p.WaitForExit(30000);
        }

        /// <summary>
        /// This waits at most three seconds; false means the process is still running.
        /// </summary>
        static bool Exited(Process p) { return p.WaitForExit(3000); }

        [Fact]
        public void SwitchClosesItsSetOnly()
        {
            var creator = StartNamed("CreatorOSD");
            var gaming = StartNamed("GamingOSD");
            RunProgram("-c");
            Assert.True(Exited(creator));
            // By this point `Exited(creator)` has already waited, so checking `HasExited` right
            // away is enough.
            Assert.False(gaming.HasExited);
        }

        [Fact]
        public void NoArgumentClosesAllSets()
        {
            var procs = new[] { StartNamed("ProductivityIntelligence"), StartNamed("CreatorOSD"), StartNamed("GamingOSD"), StartNamed("mWinDetector") };
            RunProgram("");
            foreach (var p in procs)
                Assert.True(Exited(p));
        }

        [Fact]
        public void UnknownSwitchClosesNothing()
        {
            var gaming = StartNamed("GamingOSD");
            RunProgram("-x");
            // This takes the full three seconds, because the process is expected to stay alive.
            Assert.False(Exited(gaming));
        }

        public void Dispose()
        {
            // Processes are looked up by each copy's file name; errors from ones that have already
            // ended are ignored.
            foreach (var f in Directory.GetFiles(dir))
                foreach (var p in Process.GetProcessesByName(Path.GetFileName(f)))
                    try { p.Kill(); } catch { }
            // The short pause lets the killed processes let go of their files before the folder is
            // deleted; the turn is released only after that.
            Thread.Sleep(100);
            try { Directory.Delete(dir, true); } catch { }
            turn.Dispose();
        }
    }
}
