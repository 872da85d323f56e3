using System.Drawing;

namespace CreatorMysticLight.Properties
{
    /// <summary>
    /// The program's embedded resources.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The tray icon.
        /// </summary>
        internal static Icon mystic_light_creator_app_icon
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("mystic_light_creator_app_icon.ico"))
                {
                    return new Icon(stream);
                }
            }
        }
    }
}
