using GamingMonitor.Interface;
using GamingMonitor.Monitor.MonitorFunctionsByModel;
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.OSDBehavior;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    /// <summary>
    /// Finds the object that decides the rules for a changed command of a model: the model's
    /// behaviour gives it, or null when the model has none.
    /// </summary>
    public class BehaviorConvertor
    {
        public static IBehaviorChanged Convertor(SupportModels model, CommandType type)
        {
            BaseMonitorFunctions functions = MonitorFunctionsUtil.GetModelFunctions(model);
            BaseBehavior behavior = functions == null ? null : functions.OSDBehaviorInstance as BaseBehavior;
            return behavior == null ? null : behavior.GetBehaviorChanged(type);
        }
    }
}
