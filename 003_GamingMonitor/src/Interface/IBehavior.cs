using GamingMonitor.TabPage.Control;
using MonitorControlLibrary;
using System.Collections.Generic;

namespace GamingMonitor.Interface
{
    /// <summary>
    /// A model's rule table: the commands that a change of one command affects, or null.
    /// </summary>
    public interface IBehavior
    {
        List<BehaviorInfo> GetBehavior(CommandType cmd);
    }
}
