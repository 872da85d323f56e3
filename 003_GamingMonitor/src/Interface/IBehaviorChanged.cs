using GamingMonitor.TabPage.Control.OSDBehavior;
using GamingMonitor.TabPage.Profile;
using MonitorControlLibrary;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.Interface
{
    /// <summary>
    /// Decides what a new value of one command does to a related command: the rule to apply, or
    /// null to leave it alone.
    /// </summary>
    public interface IBehaviorChanged
    {
        BaseCmdRule ChangeValue(int CmdValue, CommandType relatedCmd, ProfileInfo profile, SupportModels model, int version);
    }
}
