/*
 * Holds one monitor command as a type, an integer value and a delay, and raises change
 * notifications so a bound view follows edits. BaseCmdResult pairs a type and value with a boolean
 * outcome and raises no notifications.
 */
using MonitorControlLibrary;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GamingMonitor.TabPage.Profile.Info
{
    public class BaseCmd : INotifyPropertyChanged
    {
        private CommandType cmdType;

        public CommandType CmdType
        {
            get { return cmdType; }
            set {
                cmdType= value;
                OnPropertyChanged("CmdType");
            }
        }
        private int cmdValue;

        public int CmdValue
        {
            get { return cmdValue; }
            set {
                cmdValue= value;
                OnPropertyChanged("CmdValue");
            }
        }
        /// <summary>
        /// A plain public field, so changing it raises no PropertyChanged event, unlike the
        /// properties around it.
        /// </summary>
        public int DelayTime;
        /// <summary>
        /// New commands start enabled.
        /// </summary>
        private bool enabled = true;
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                OnPropertyChanged("Enabled");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }

    /// <summary>
    /// Carries the same type and value as BaseCmd plus a result flag; its setters only store the
    /// value.
    /// </summary>
    class BaseCmdResult
    {
        private CommandType cmdType;
        public CommandType CmdType
        {
            get { return cmdType; }
            set { cmdType = value; }
        }
        private int cmdValue;
        public int CmdValue
        {
            get { return cmdValue; }
            set { cmdValue = value; }
        }

        private bool cmdResult;
        public bool CmdResult
        {
            get { return cmdResult; }
            set { cmdResult =value; }
        }
    }
}
