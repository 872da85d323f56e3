/*
 * Holds four settable lists of command types, two for reading and two for writing. Nothing here
 * fills, checks or links them.
 */
using System.Collections.Generic;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems
{
    public  class BaseItem : IItems
    {
        public List<CommandType> AllGetCommandsList { get; set; }
        public List<CommandType> AllSetCommandsList { get ; set  ; }
        public List<CommandType> GetCommandsList { get; set; }
        public List<CommandType> SetCommandsList { get; set; }
    }
}
