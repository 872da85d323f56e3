/*
 * Chooses a monitor model's OSD behavior, taking the one held by the model's function set or else
 * a NonType instance.
 */
using GamingMonitor.Interface;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.TabPage.Control.OSDBehavior.Model.MonitorType;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.TabPage.Control.OSDBehavior.Model
{
    public class BehaviorCoordinator
    {
        public static IBehavior newInstance(SupportModels model)
        {
            BaseMonitorFunctions modelBaseFunctions = MonitorFunctionsUtil.GetModelFunctions(model);
            // Covers both a model with no function set and a set without a behavior.
            if (modelBaseFunctions != null && modelBaseFunctions.OSDBehaviorInstance != null)
                return modelBaseFunctions.OSDBehaviorInstance;

            return new NonType();
        }
    }
}
