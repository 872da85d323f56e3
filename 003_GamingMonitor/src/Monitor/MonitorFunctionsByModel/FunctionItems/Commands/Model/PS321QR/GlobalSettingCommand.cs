/*
 * Overrides the four navigation hotkey commands of GlobalSetting for this model with
 * NavigationKeyUp, Down, Left and Right defaults. Each property is backed by its own BaseCmd.
 * Setters replace the object and then notify listeners under the property's name, so a command
 * assigned from outside reaches bindings.
 */
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321QR
{
    public class GlobalSettingCommand : GlobalSetting
    {
        /// <summary>
        /// The defaults use CmdValue 2, 3, 4 and 5 for up, down, left and right, each with a
        /// DelayTime of 200.
        /// </summary>
        private BaseCmd _navikeyup = new BaseCmd() { CmdType = CommandType.NavigationKeyUp, CmdValue = 2, DelayTime = 200 };
        private BaseCmd _navikeydown = new BaseCmd() { CmdType = CommandType.NavigationKeyDown, CmdValue = 3, DelayTime = 200 };
        private BaseCmd _navikeyleft = new BaseCmd() { CmdType = CommandType.NavigationKeyLeft, CmdValue = 4, DelayTime = 200 };
        private BaseCmd _navikeyright = new BaseCmd() { CmdType = CommandType.NavigationKeyRight, CmdValue = 5, DelayTime = 200 };
        public override BaseCmd FiveWayHotkeyUp
        {
            get
            {
                return _navikeyup;
            }


            set
            {
                _navikeyup = value;
                // The string passed must match the property name, since that name is what
                // listeners receive.
                OnPropertyChanged("FiveWayHotkeyUp");
            }
        }
        public override BaseCmd FiveWayHotkeyDown
        {
            get
            {
                return _navikeydown;
            }


            set
            {
                _navikeydown = value;
                OnPropertyChanged("FiveWayHotkeyDown");
            }
        }
        public override BaseCmd FiveWayHotkeyLeft
        {
            get
            {
                return _navikeyleft;
            }


            set
            {
                _navikeyleft = value;
                OnPropertyChanged("FiveWayHotkeyLeft");
            }
        }
        public override BaseCmd FiveWayHotkeyRight
        {
            get
            {
                return _navikeyright;
            }


            set
            {
                _navikeyright = value;
                OnPropertyChanged("FiveWayHotkeyRight");
            }
        }
    }
}
