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
}
