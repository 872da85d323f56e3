/*
 * Maps four trigger commands to their change handlers for the PS341WU, and uses the base behavior
 * lists unchanged. GetBehaviorChanged returns a new handler on each call and null for any other
 * command.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.BaseBehaviorChanged;
using GamingMonitor.TabPage.Control;
using MonitorControlLibrary;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior.Model.PS341WU
{
    public class PS341WU:BaseBehavior
    {
        
        public override List<BehaviorInfo> GetBehavior(CommandType cmd)
        {
            return base.GetBehavior(cmd);
        }
        /// <summary>
        /// ProfessionalModel is the key here, the same one GetBehavior uses. ProfessionalModelNew
        /// is not handled and returns null.
        /// </summary>
        public override IBehaviorChanged GetBehaviorChanged(CommandType type)
        {
            switch (type)
            {
                case CommandType.HDRcontent:
                    return new HDRContentBehaviorChanged();
                case CommandType.ProfessionalModel:
                    return new ProfessionalModeBehaviorChanged();
                case CommandType.LocalDimming:
                    return new LocalDimmingBehaviorChanged();
                case CommandType.PIP_PBP:
                    return new PIPPBPBehaviorChanged();
                default:
                    break;
            }
            return null;
        }
    }
}
