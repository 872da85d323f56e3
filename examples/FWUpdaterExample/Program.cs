using System;
using FWUpdaterDll;
using MonitorControlLibrary;

namespace FWUpdaterExample
{
    /// <summary>
    /// Updates a supported monitor with a firmware file and a folder of EDID files (HDMI0, HDMI1, DP,
    /// TYPEC), once with each UpdateType, printing each step and failure.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: FWUpdaterExample.exe <firmware file> <EDID folder>");
                return 2;
            }
            var model = MonitorDevice.SupportModels.MAG274UF_A;
            var unit = new FWDeviceUnit();
            unit.OnUpdatingStatus += status => Console.WriteLine("  step: " + status);
            unit.OnUpdateFWFailed += () => Console.WriteLine("  failed");

            Console.WriteLine("IsSupport(" + model + "): " + unit.IsSupport(model));
            Console.WriteLine("Initialize: " + unit.Initialize(model));
            Console.WriteLine("OpenFWFile: " + unit.OpenFWFile(args[0]));
            Console.WriteLine("OpenEDIDFile: " + unit.OpenEDIDFile(args[1]));
            foreach (UpdateType type in Enum.GetValues(typeof(UpdateType)))
            {
                Console.WriteLine("UpdateFW " + type + ":");
                Console.WriteLine("  result: " + unit.UpdateFW(IntPtr.Zero, 0, type, model) + ", flash size " + unit.GetFWSize());
            }
            unit.Release();
            return 0;
        }
    }
}
