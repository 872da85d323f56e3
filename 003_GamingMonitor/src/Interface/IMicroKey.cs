using System.Collections.Generic;

namespace GamingMonitor.Interface
{
    /// <summary>
    /// A handler that MicroKeyUnit hands the micro key presses of its function type to.
    /// </summary>
    public interface IMicroKey
    {
        MicroKeyUnit.FunctionType GetMicroKeyType();
        void onMicroKeyPressed(MicroKeyUnit.FuncActive act, int value);
        List<string> GetKeySubValues(MicroKeyUnit.FuncActive act);
    }
}
