using System.Windows;
using MysticLightLibrary;

namespace MonitorMysticLight
{
    /// <summary>
    /// A panel that shows the LEDs of one kind of device in static mode.
    /// </summary>
    public interface IStaticPanel
    {
        /// <summary>
        /// Raised by the logo light switch, with the switch as sender.
        /// </summary>
        event RoutedEventHandler OnLogoLightSwitch;

        /// <summary>
        /// Raised when a colour picker of the panel closes, with the picker as sender.
        /// </summary>
        event RoutedEventHandler OnPopupClosed;

        double UIScaling { get; set; }

        /// <summary>
        /// The device version whose LEDs the panel shows.
        /// </summary>
        NuvotonVer MysticVer { get; }

        GradientColorDirection ColorDirection { get; }

        /// <summary>
        /// The number of gradients on the panel.
        /// </summary>
        int MaxmizeGradientCount { get; }
    }
}
