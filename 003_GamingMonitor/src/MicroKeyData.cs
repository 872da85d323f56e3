namespace GamingMonitor
{
    /// <summary>
    /// The micro key action chosen for one model and that action's sub-value, as saved in the
    /// registry.
    /// </summary>
    public class MicroKeyData
    {
        public MicroKeyUnit.FuncActive KeyAct { get; set; }

        public string KeyActValue { get; set; } = string.Empty;
    }

    /// <summary>
    /// One entry of the micro key function list: the shown name and the FuncActive number.
    /// </summary>
    public class OneKeyFuncInfo
    {
        public string FuncName { get; set; }

        public int FuncID { get; set; }
    }
}
