/*
 * Implements IProfileInfo as a plain holder of four lists of CommandType; each is an auto-property
 * with no initializer, so it stays null until a caller assigns a list.
 */
using MonitorControlLibrary;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands
{
    public class ProfileCommands : IProfileInfo
    {
        public List<CommandType> AllCommandsList
        {
            get;set;
        }

        public List<CommandType> GetCommandsList
        {
            get; set;
        }

        public List<CommandType> SpecialCommandList
        {
            get; set;
        }

        public List<CommandType> SpecialGamingItemCommandList
        {
            get;set;
        }
    }
}
