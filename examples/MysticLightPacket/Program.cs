/*
 * Parses each argument as a version number and asks NuvotonCmdUtil for that version's packet
 * builder. It then prints the builder's version, its LED count and its packet as space-separated
 * hex.
 */
using System;
using MysticLightLibrary.Command;

namespace MysticLightPacket
{
    /// <summary>
    /// Prints the 78-byte lighting packet for each controller version given (e.g. 1 2 3 4).
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                // A non-numeric argument makes Convert.ToInt32 throw, which ends the run.
                NuvotonCmdBase builder = NuvotonCmdUtil.GetNuvCommand(Convert.ToInt32(arg));
                if (builder == null)
                {
                    Console.WriteLine($"{arg}: no packet builder for this version");
                    continue;
                }
                Console.WriteLine($"{arg}: {builder.GetVersion()}, {builder.LEDCount} LEDs");
                // BitConverter joins hex pairs with dashes, which become spaces.
                Console.WriteLine(BitConverter.ToString(builder.GetLEDCommands()).Replace("-", " "));
            }
        }
    }
}
