/*
 * Answers per-model questions about one-key support by looking up each model's function set
 * through GetModelFunctions. A model with no function set counts as unsupported, and
 * GetModelFunctionList falls back to a new BaseFunction with the default list when the set or its
 * MicroKeyFunction is null.
 */
using static MonitorControlLibrary.MonitorDevice;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.FunctionKey
{
    public class ModelFactory
    {
        static List<SupportModels> supportOneKeyList = new List<SupportModels>
        {
            SupportModels.MPG341CQR,
            SupportModels.PS341WU,
            SupportModels.PS27AQ
        };

        public static bool IsSupportOneKey(SupportModels model)
        {
            var monitor = MonitorFunctionsByModel.MonitorFunctionsUtil.GetModelFunctions(model);
            return monitor == null ? false : monitor.IsSupportMicroKey;
        }

        public static GamingMonitor.Monitor.FunctionKey.Model.BaseFunction GetModelFunctionList(SupportModels model)
        {
            var monitor = MonitorFunctionsByModel.MonitorFunctionsUtil.GetModelFunctions(model);
            return (monitor == null || monitor.MicroKeyFunction == null) ? new GamingMonitor.Monitor.FunctionKey.Model.BaseFunction() : monitor.MicroKeyFunction;
        }
    }
}
