/*
 * An immutable record that pairs a command type with a related command type and a flag saying
 * whether it is a key command. All three are fixed by the constructor and exposed read-only.
 */
using MonitorControlLibrary;

namespace GamingMonitor.TabPage.Control
{
    public class BehaviorInfo
    {
        private CommandType cmdType;
        private CommandType relatedCmd;
        private bool isKeyCmd;

        public CommandType CmdType
        {
            get { return cmdType; }
        }

        public CommandType RelatedCmd
        {
            get { return relatedCmd; }
           
        }

        public bool IsKeyCmd
        {
            get { return isKeyCmd; }
        }

        public BehaviorInfo(CommandType _cmdType, CommandType _nextRelatedCmd, bool _isKeyCmd)
        {
            cmdType = _cmdType;
            relatedCmd = _nextRelatedCmd;
            isKeyCmd = _isKeyCmd;
        }
    }
}
