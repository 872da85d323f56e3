/*
 * Overrides only the Mode command of PerfessionalSetting, defaulting it to a ProfessionalMode
 * command with CmdValue 0 and DelayTime 200; assigning a new command replaces the stored object
 * and raises a notification named Mode.
 */
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321QR
{
    public class ProfessionalSettingCommand : PerfessionalSetting
    {
        private BaseCmd _professionalmode = new BaseCmd() { CmdType = CommandType.ProfessionalMode, CmdValue = 0, DelayTime = 200 };
        public override BaseCmd Mode
        {
            get
            {
                return _professionalmode;
            }


            set
            {
                _professionalmode = value;
                OnPropertyChanged("Mode");
            }
        }
    }

}
