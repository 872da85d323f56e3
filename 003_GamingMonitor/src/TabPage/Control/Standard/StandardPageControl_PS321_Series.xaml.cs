namespace GamingMonitor.TabPage.Control.Standard
{
    /// <summary>
    /// Standard tab of the PS321 series: the monitor's current settings and its creator mode.
    /// </summary>
    public partial class StandardPageControl_PS321_Series : TabPageControl
    {
        public StandardPageControl_PS321_Series()
        {
            InitializeComponent();
        }

        protected override bool IsStandard { get { return true; } }
    }
}
