namespace GamingMonitor.TabPage.Control.Custom
{
    /// <summary>
    /// Custom profile tab of the PS341WU: the profile's settings, applied when the tab is opened, and the applications that switch to it.
    /// </summary>
    public partial class PageControl_PS341WU : TabPageControl
    {
        public PageControl_PS341WU()
        {
            InitializeComponent();
        }
    }
}
