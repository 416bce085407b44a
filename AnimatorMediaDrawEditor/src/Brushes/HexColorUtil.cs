using System;
using System.Drawing;
using System.Globalization;

namespace Animator.MediaDrawEditor.Brushes
{
    public static class HexColorUtil
    {
        /// <summary>
        /// Reads "#RRGGBB" (opaque), "#AARRGGBB", or the signed 32-bit ARGB value in decimal text
        /// that the event dialogs store (Color.ToArgb().ToString(), e.g. "-65536" for red).
        /// </summary>
        public static Color HexToColor(string text)
        {
            if (!text.StartsWith("#", StringComparison.Ordinal))
                return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));

            string hex = text.Substring(1);
            int argb = (int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return hex.Length == 6 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
        }
    }
}
