namespace GamingMonitor.TabPage.Control.Standard
{
    /// <summary>
    /// Standard tab of the PS341WU: the monitor's current settings and its creator mode.
    /// </summary>
    public partial class StandardPageControl_PS341WU : TabPageControl
    {
        public StandardPageControl_PS341WU()
        {
            InitializeComponent();
        }

        protected override bool IsStandard { get { return true; } }
    }
}
