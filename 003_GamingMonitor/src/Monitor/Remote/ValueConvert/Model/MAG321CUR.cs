/*
 * Encodes a ProfileInfo as hex text, most settings as two-digit bytes. CheckValue turns every
 * negative setting into 0, and a disabled setting gets a ProfileConvert mask OR-ed in. Several
 * bytes pack two or four settings into bit fields. Byte 8 is different: the PIP/PBP value is
 * written with format "X" and followed by a full two-digit crosshair byte. Convert.ToByte throws
 * OverflowException on any packed value above 255.
 */
using System;

using GamingMonitor.Monitor;
using GamingMonitor.TabPage.Profile;

namespace GamingMonitor.Monitor.Remote.ValueConvert.Model
{
    public class MAG321CUR
    {
        public static string ConvertValue(ProfileInfo Info)
        {
            string Command = string.Empty;
            int value = 0;
            int temp = 0;

            // Byte0 Brightness
            value = CheckValue(Info.Image.Brightness.CmdValue);
            // Brightness is the only one of the first three bytes with a disable flag.
            if (!Info.Image.Brightness.Enabled)
            {
                value |= ProfileConvert.DisableMask_Hundreds;
            }
            Command += Convert.ToByte(value).ToString("X2");

            // Byte1 Contrast
            value = CheckValue(Info.Image.Contrast.CmdValue);
            Command += Convert.ToByte(value).ToString("X2");

            // Byte2 Sharpness
            value = CheckValue(Info.Image.Sharpness.CmdValue);
            Command += Convert.ToByte(value).ToString("X2");

            // Byte3
            // 3.1 Nightvision
            value = CheckValue(Info.Gaming.Nightvision.CmdValue);
            Command += Convert.ToByte(value).ToString("X2");

            // Byte4
            // 4.1 Response Time
            value = CheckValue(Info.Gaming.ResponseTime.CmdValue);
            if (!Info.Gaming.ResponseTime.Enabled)
            {
                value |= ProfileConvert.DisableMask_Tens;
            }
            // Response Time and its mask occupy the high nibble. Example: Response Time 1 and
            // Contrast Enhance 0 give "10".
            value <<= 4;
            // 4.2 Contrast Enhance
            value += CheckValue(Info.Perfessional.ContrastEnhance.CmdValue);
            Command += Convert.ToByte(value).ToString("X2");

            // Byte5
            // 5.1 Color Temp
            value = CheckValue(Info.Image.ColorTemperauter.CmdValue);
            value |= ProfileConvert.ZeroFill;
            Command += Convert.ToByte(value).ToString("X2");

            // Byte6
            // 6.1 Game Timer
            value = CheckValue(Info.Gaming.GameTimer.CmdValue);
            value |= ProfileConvert.ZeroFill;
            Command += Convert.ToByte(value).ToString("X2");

            // Byte7
            // 7.1 HDCR
            value = CheckValue(Info.Perfessional.HDCR.CmdValue);
            if (!Info.Perfessional.HDCR.Enabled)
            {
                value |= ProfileConvert.DisableMask_Units;
            }
            // Two-bit fields joined by addition: HDCR in bits 6-7, Adaptive Sync in bits 4-5,
            // anti-blur in bits 2-3 and EyeCare in bits 0-1. Example with all enabled: 1, 1, 0, 2
            // give 64 + 16 + 0 + 2 = 82, written "52".
            value <<= 6;
            // 7.2 Adaptive Sync
            temp = CheckValue(Info.Gaming.AdaptiveSync.CmdValue);
            if (!Info.Gaming.AdaptiveSync.Enabled)
            {
                temp |= ProfileConvert.DisableMask_Units;
            }
            temp <<= 4;
            value += temp;
            // 7.3 Moving Blur Reduction
            temp = CheckValue(Info.Perfessional.ImageAntiBlur.CmdValue);
            if (!Info.Perfessional.ImageAntiBlur.Enabled)
            {
                temp |= ProfileConvert.DisableMask_Units;
            }
            temp <<= 2;
            value += temp;
            // 7.4 EyeCare
            temp = CheckValue(Info.Perfessional.EyeCare.CmdValue);
            value += temp;
            Command += Convert.ToByte(value).ToString("X2");

            // Byte8
            // 8.1 PBP Mode And PIP / PBP
            value = CheckValue(Info.PIPPBP.PIPPBPOff.CmdValue);
            if (!Info.PIPPBP.PIPPBPOff.Enabled)
            {
                value |= ProfileConvert.DisableMask_Tens;  // Off State
            }
            // Format "X" writes one hex digit for 0-15 and two for larger values. The whole string
            // is therefore 21 characters when this value is below 16 and 22 otherwise.
            Command += Convert.ToByte(value).ToString("X");

            // 8.2 Crosshair Mode
            if (Info.Gaming.CrosshairEnable.CmdValue == 1)
            {
                // When CrosshairEnable is 1, the crosshair style is sent; otherwise
                // CrosshairEnable's own value is sent.
                value = CheckValue(Info.Gaming.Crosshair.CmdValue);
            }
            else
            {
                value = CheckValue(Info.Gaming.CrosshairEnable.CmdValue);
            }
            value |= ProfileConvert.ZeroFill;
            Command += Convert.ToByte(value).ToString("X2");

            // Byte9
            // 9.1 FPS Counter
            value = CheckValue(Info.Gaming.FPSCounter.CmdValue);
            // FPS Counter fills the high nibble. Example: 1 with a low nibble of 3 gives "13".
            value <<= 4;
            // 9.2 Aspect Ratio
            temp = CheckValue(Info.Image.ScreenSize.CmdValue);
            if (!Info.Image.ScreenSize.Enabled)
            {
                temp |= ProfileConvert.DisableMask_Tens;
            }
            value += temp;
            Command += Convert.ToByte(value).ToString("X2");

            return Command;
        }

        /// <summary>
        /// Clamps only negative values to 0; values over 255 still make Convert.ToByte throw.
        /// </summary>
        private static int CheckValue(int value)
        {
            if (value < 0)
            {
                return 0;
            }

            return value;
        }
    }
}
