/*
 * Converts between WPF colors and "#RRGGBB" strings, dropping alpha in both directions.
 */
using System;
using System.Windows.Media;

namespace MysticLightLibrary
{
    class HexStrHelper
    {
        static public string ToHex(Color c)
        {
            // X2 pads each channel to two uppercase hex digits, so R=10 gives "0A".
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }

        public static bool ToColor(string hexStr, out Color _color)
        {
            _color = System.Windows.Media.Colors.White;
            // Strings not starting with "#" return false, leaving _color white.
            if (hexStr.IndexOf("#") != 0)
            {
                return false;
            }

            var parsedColor = System.Drawing.ColorTranslator.FromHtml(hexStr);
            // FromRgb yields a fully opaque color whatever alpha was parsed.
            _color = Color.FromRgb(parsedColor.R, parsedColor.G, parsedColor.B);
            return true;
        }
    }
}
