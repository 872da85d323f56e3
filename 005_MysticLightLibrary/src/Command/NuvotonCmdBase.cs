/*
 * Defines what each protocol class supplies: an LED count, a version and the packet bytes,
 * defaulting to None and 78 zero bytes.
 */
namespace MysticLightLibrary.Command
{
    public abstract class NuvotonCmdBase
    {
        public abstract int LEDCount { get; }

        public virtual NuvotonVer GetVersion()
        {
            return NuvotonVer.None;
        }

        public virtual byte[] GetLEDCommands()
        {
            return new byte[78];
        }
    }
}
