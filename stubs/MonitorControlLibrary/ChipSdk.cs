// Stand-in for the chip SDK that 001's ButtonDetecter.cs uses (not in this code base; global namespace as that file
// imports none). The chip answers from the simulated monitors: the micro-key query from the key-press file, the model
// query from the settings file (see SimulatedMonitor).
using System.Collections.Generic;
using MonitorControlLibrary;

public enum chip
{
    Nuvoton
}

public enum Items
{
    Misc
}

public enum MiscFunctions
{
    HomeKeyEvent,
    GetCurrendModeIndex
}

public class CommandProtocol
{
    public enum RW_DirectionValue
    {
        Reply = 98
    }

    private readonly Items item;
    private readonly MiscFunctions function;

    public RW_DirectionValue RW_Direction;
    public byte[] CommandBytes;

    public CommandProtocol(Items item, MiscFunctions function)
    {
        this.item = item;
        this.function = function;
    }

    /// <summary>
    /// Bytes: 0 chip, 1 direction, 2 item, 3 function; byte 9 holds the value that the reply fills in.
    /// </summary>
    public void CreateCommandBytes(chip chipType)
    {
        CommandBytes = new byte[10];
        CommandBytes[0] = (byte)chipType;
        CommandBytes[1] = (byte)RW_Direction;
        CommandBytes[2] = (byte)item;
        CommandBytes[3] = (byte)function;
    }
}

public interface IChip
{
    bool InitStatus { get; }
    int ICNumber { get; }
    chip ChipType { get; }
    byte[] GetCMD(int index, byte[] cmd);
    void Release();
}

public static class ChipUtiilty
{
    public static IChip CreateChipInstance()
    {
        return new SimulatedChip();
    }

    private class SimulatedChip : IChip
    {
        private readonly List<SimulatedMonitor> monitors = SimulatedMonitor.Load();

        public bool InitStatus { get { return monitors.Count > 0; } }
        public int ICNumber { get { return monitors.Count; } }
        public chip ChipType { get { return chip.Nuvoton; } }

        /// <summary>
        /// Replies with the command's bytes and byte 9 set: '1' for a key press ('0' for none), or the ASCII digit
        /// 0x30 + model.
        /// </summary>
        public byte[] GetCMD(int index, byte[] cmd)
        {
            byte[] reply = (byte[])cmd.Clone();
            if ((MiscFunctions)cmd[3] == MiscFunctions.HomeKeyEvent)
            {
                reply[9] = (byte)(SimulatedMonitor.TakeKeyPress(index) ? '1' : '0');
            }
            else
            {
                reply[9] = (byte)(0x30 + monitors[index].Model);
            }
            return reply;
        }

        public void Release()
        {
        }
    }
}
