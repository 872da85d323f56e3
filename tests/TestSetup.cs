using System.IO;
using System.Threading;
using MysticLightLibrary.Command;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("Tests.TestSetup", "Tests")]

namespace Tests
{
    // The lighting library builds its table of command builders from the types of every loaded assembly at its
    // first use; under Mono the WPF programs' assemblies can't list their types, so it is built before any test runs.
    public class TestSetup : XunitTestFramework
    {
        public TestSetup(IMessageSink messageSink) : base(messageSink)
        {
            NuvotonCmdUtil.GetNuvCommand(0);
        }
    }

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
