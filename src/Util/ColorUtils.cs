/*
 * Converts a Color to and from an eight-digit RRGGBBAA hex string, scaling each 0..1 channel to a
 * 0..255 byte and back.
 */
using System.Globalization;
using UnityEngine;
using Util;

namespace Util
{
    public class ColorUtils
    {
        public static string ColorToHex(Color color)
        {
            int r = Mathf.RoundToInt(color.r * 255.0f);
            int g = Mathf.RoundToInt(color.g * 255.0f);
            int b = Mathf.RoundToInt(color.b * 255.0f);
            int a = Mathf.RoundToInt(color.a * 255.0f);
            // Channels are rounded before formatting, so opaque pure red (1,0,0,1) becomes
            // FF0000FF.
            string hex = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
            return hex;
        }

        /// <summary>
        /// Expects at least eight hex digits with no leading #; a shorter string makes Substring
        /// throw.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            float fr = r / 255f;
            float fg = g / 255f;
            float fb = b / 255f;
            float fa = a / 255f;
            return new Color(fr, fg, fb, fa);
        }

    }
}
