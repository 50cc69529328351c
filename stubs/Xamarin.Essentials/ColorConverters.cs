// Stand-in for Xamarin.Essentials.ColorConverters: hex colour strings.
using System;
using System.Drawing;
using System.Globalization;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Builds colours from other notations.
    /// </summary>
    public static class ColorConverters
    {
        /// <summary>
        /// Reads #RGB, #ARGB, #RRGGBB or #AARRGGBB.
        /// </summary>
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
            {
                var doubled = string.Empty;
                foreach (var c in hex)
                {
                    doubled += new string(c, 2);
                }
                hex = doubled;
            }
            var argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return Color.FromArgb(hex.Length == 6 ? (int)(argb | 0xFF000000) : (int)argb);
        }
    }
}
