using MonitorControlLibrary;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems
{
    /// <summary>
    /// The commands a setting group of a model reads and writes.
    /// </summary>
    public interface IItems
    {
        List<CommandType> AllGetCommandsList { get; set; }
        List<CommandType> AllSetCommandsList { get; set; }
        List<CommandType> GetCommandsList { get; set; }
        List<CommandType> SetCommandsList { get; set; }
    }

    /// <summary>
    /// The commands of a model's profile block.
    /// </summary>
    public interface IProfileInfo
    {
        List<CommandType> AllCommandsList { get; set; }
        List<CommandType> GetCommandsList { get; set; }
        List<CommandType> SpecialCommandList { get; set; }
        List<CommandType> SpecialGamingItemCommandList { get; set; }
    }
}
