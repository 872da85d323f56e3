/*
 * Behavior provider with no tables: GetBehavior returns null for every command passed.
 */
using GamingMonitor.Interface;
using System.Collections.Generic;

namespace GamingMonitor.TabPage.Control.OSDBehavior.Model.MonitorType
{
    class NonType : IBehavior
    {
        public List<BehaviorInfo> GetBehavior(MonitorControlLibrary.CommandType cmd)
        {
            return null;
        }
    }
}
