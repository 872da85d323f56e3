/*
 * Shows the PS321 series' LEDs on a ring and reports version V1, the Circle direction and nine
 * gradients. UIScaling scales the panel in layout the same way the other panels do. A click on the
 * logo light switch is passed on unchanged as OnLogoLightSwitch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MysticLightLibrary;

namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// The LEDs of the PS321 series, set on a ring.
    /// </summary>
    public partial class PS321_StaticPanel : UserControl, IStaticPanel
    {
        public PS321_StaticPanel()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;

        private double uiScaling = 1;
        public double UIScaling
        {
            get { return uiScaling; }
            set
            {
                uiScaling = value;
                LayoutTransform = new ScaleTransform(value, value);
            }
        }

        public NuvotonVer MysticVer => NuvotonVer.V1;

        public GradientColorDirection ColorDirection => GradientColorDirection.Circle;

        public int MaxmizeGradientCount => 9;

        private void LogoLightSwitch_Click(object sender, RoutedEventArgs e)
        {
            // The original sender is kept, so listeners get the switch itself as IStaticPanel
            // describes.
            OnLogoLightSwitch?.Invoke(sender, e);
        }
    }
}
