using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Tests
{
    static class TestSetup
    {
        // The lighting library builds its table of command builders from the types of every loaded assembly at its
        // first use; under Mono the WPF programs' assemblies can't list their types, so it is built before they load.
        [ModuleInitializer]
        internal static void BuildLightingTable() => MysticLightLibrary.Command.NuvotonCmdUtil.GetNuvCommand(0);
    }
}
