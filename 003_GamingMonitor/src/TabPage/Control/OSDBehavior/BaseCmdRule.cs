using GamingMonitor.TabPage.Profile.Info;

namespace GamingMonitor.TabPage.Control.OSDBehavior
{
    /// <summary>
    /// What a rule does to one command: CmdStatus carries the Enabled flag to set and the value,
    /// which is applied only when ValueChanged is true.
    /// </summary>
    public class BaseCmdRule
    {
        public BaseCmd CmdStatus { get; }

        public bool ValueChanged { get; }

        public BaseCmdRule(BaseCmd cmdStatus, bool valueChanged = false)
        {
            CmdStatus = cmdStatus;
            ValueChanged = valueChanged;
        }
    }
}
