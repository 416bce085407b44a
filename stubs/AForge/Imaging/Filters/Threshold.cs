// Stands in for AForge.Imaging's Threshold filter: the default level of 128 and Apply only.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging.Filters
{
    /// <summary>
    /// Turns an 8bpp grey image into black and white: levels of 128 and above become white.
    /// </summary>
    public class Threshold : IFilter
    {
        private readonly int _Level = 128;

        /// <summary>
        /// Returns a new 8bpp black and white bitmap; the input must be an 8bpp grey image.
        /// </summary>
        public Bitmap Apply(Bitmap image)
        {
            int w = image.Width, h = image.Height;
            BitmapData src = image.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, image.PixelFormat);
            byte[] grey = new byte[w * h];
            for (int y = 0; y < h; y++)
                Marshal.Copy(src.Scan0 + y * src.Stride, grey, y * w, w);
            image.UnlockBits(src);

            for (int i = 0; i < grey.Length; i++)
                grey[i] = (grey[i] >= _Level) ? (byte)255 : (byte)0;
            return CreateGreyBitmap(w, h, grey);
        }

        /// <summary>
        /// A new 8bpp bitmap with a grey palette holding the given levels, row after row.
        /// </summary>
        internal static Bitmap CreateGreyBitmap(int w, int h, byte[] levels)
        {
            Bitmap result = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
            ColorPalette palette = result.Palette;
            for (int i = 0; i < 256; i++)
                palette.Entries[i] = Color.FromArgb(i, i, i);
            result.Palette = palette;

            BitmapData dst = result.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, result.PixelFormat);
            for (int y = 0; y < h; y++)
                Marshal.Copy(levels, y * w, dst.Scan0 + y * dst.Stride, w);
            result.UnlockBits(dst);
            return result;
        }
    }
}
