namespace GamingMonitor.TabPage.Control.Custom
{
    /// <summary>
    /// Custom profile tab of the PS321 series: the profile's settings, applied when the tab is opened, and the applications that switch to it.
    /// </summary>
    public partial class PageControl_PS321_Series : TabPageControl
    {
        public PageControl_PS321_Series()
        {
            InitializeComponent();
        }
    }
}
