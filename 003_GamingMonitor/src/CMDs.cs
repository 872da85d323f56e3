using GamingMonitor.TabPage.Profile.Info;
using System.Collections.Generic;

namespace GamingMonitor
{
    /// <summary>
    /// One batch of commands for MonitorCtrlUnit. Each SetCMDs call appends, so the monitor gets
    /// the commands in the order they were set.
    /// </summary>
    public class CMDs
    {
        private List<BaseCmd> cmdList = new List<BaseCmd>();

        public void SetCMDs(BaseCmd cmd)
        {
            cmdList.Add(cmd);
        }

        public void SetCMDs(List<BaseCmd> cmds)
        {
            cmdList.AddRange(cmds);
        }

        public List<BaseCmd> GetCMDs()
        {
            return cmdList;
        }
    }
}
