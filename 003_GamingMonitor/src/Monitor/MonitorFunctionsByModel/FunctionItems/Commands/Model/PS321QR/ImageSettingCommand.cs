/*
 * Overrides only the ColorTemperauter command of ImageSetting, defaulting it to a ColorTemperature
 * command with CmdValue 2 and DelayTime 200; the setter notifies under that exact property
 * spelling.
 */
using GamingMonitor.TabPage.Profile.Info;
using MonitorControlLibrary;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321QR
{
    public class ImageSettingCommand : ImageSetting
    {
        private BaseCmd _colortemperature = new BaseCmd() { CmdType = CommandType.ColorTemperature, CmdValue = 2, DelayTime = 200 };
        public override BaseCmd ColorTemperauter
        {
            get
            {
                return _colortemperature;
            }


            set
            {
                _colortemperature = value;
                OnPropertyChanged("ColorTemperauter");
            }
        }
    }
}
