using System.Drawing;
using System.Globalization;

namespace Animator.MediaDrawEditor.Brushes
{
    public static class HexColorUtil
    {
        /// <summary>
        /// Reads the signed 32-bit ARGB value in decimal text that the event dialogs store
        /// (Color.ToArgb().ToString(), e.g. "-65536" for red).
        /// </summary>
        public static Color HexToColor(string text)
        {
            return Color.FromArgb(int.Parse(text, CultureInfo.InvariantCulture));
        }
    }
}
