/*
 * Overrides three command properties of GamingSetting for this model so they start from fixed
 * defaults: CrosshairPositionSub, CrosshairButtonSub and CrosshairColorSub commands, all with a
 * DelayTime of 200. Each getter hands back the stored BaseCmd object itself. Each setter swaps in
 * the new object and raises a change notification under the property's own name.
 */
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321QR
{
    public class GamingSettingCommand : GamingSetting
    {
        /// <summary>
        /// Only CmdValue differs among the three defaults: 0 for the position and button commands,
        /// 2 for the color command.
        /// </summary>
        private BaseCmd _screenassistanceCmd = new BaseCmd() { CmdType = CommandType.CrosshairPositionSub, CmdValue = 0, DelayTime = 200 };
        private BaseCmd _screenassistanceenableCmd = new BaseCmd() { CmdType = CommandType.CrosshairButtonSub, CmdValue = 0, DelayTime = 200 };
        private BaseCmd _screenassistanceColorCmd = new BaseCmd() { CmdType = CommandType.CrosshairColorSub, CmdValue = 2, DelayTime = 200 };
        public override BaseCmd Crosshair
        {
            get
            {
                return _screenassistanceCmd;
            }


            set
            {
                _screenassistanceCmd = value;
                OnPropertyChanged("Crosshair");
            }
        }
        public override BaseCmd CrosshairEnable
        {
            get
            {
                return _screenassistanceenableCmd;
            }


            set
            {
                _screenassistanceenableCmd = value;
                OnPropertyChanged("CrosshairEnable");
            }
        }
        public override BaseCmd ScreenAssistanceColor
        {
            get
            {
                return _screenassistanceColorCmd;
            }

            set
            {
                _screenassistanceColorCmd = value;
                OnPropertyChanged("ScreenAssistanceColor");
            }
        }
    }
}
