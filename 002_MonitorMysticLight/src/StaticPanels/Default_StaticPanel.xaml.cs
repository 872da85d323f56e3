/*
 * Shows the LEDs of any device that has no panel of its own, in a row. It reports the Default
 * version, a left-to-right direction and eight gradients.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MysticLightLibrary;

namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// The LEDs of any other device, in a row.
    /// </summary>
    public partial class Default_StaticPanel : UserControl, IStaticPanel
    {
        public Default_StaticPanel()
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
                // As a LayoutTransform, the scale also sizes the panel in its parent's layout. For
                // example, 1.5 takes half again as much room in each direction.
                LayoutTransform = new ScaleTransform(value, value);
            }
        }

        public NuvotonVer MysticVer => NuvotonVer.Default;

        public GradientColorDirection ColorDirection => GradientColorDirection.LeftToRight;

        public int MaxmizeGradientCount => 8;
    }
}
