// Stands in for AForge.Imaging's Grayscale filter: the RMY weights and Apply only.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging.Filters
{
    /// <summary>
    /// Turns a colour image into an 8bpp grey image by weighting red, green and blue.
    /// </summary>
    public class Grayscale
    {
        public static class CommonAlgorithms
        {
            public static readonly Grayscale RMY = new Grayscale(0.5, 0.419, 0.081);
        }

        private readonly double _Red, _Green, _Blue;

        private Grayscale(double red, double green, double blue)
        {
            _Red = red;
            _Green = green;
            _Blue = blue;
        }

        /// <summary>
        /// Returns a new 8bpp grey bitmap; alpha is ignored and the input is left as it is.
        /// </summary>
        public Bitmap Apply(Bitmap image)
        {
            int w = image.Width, h = image.Height;
            BitmapData src = image.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] argb = new byte[src.Stride * h];
            Marshal.Copy(src.Scan0, argb, 0, argb.Length);
            image.UnlockBits(src);

            byte[] grey = new byte[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = y * src.Stride + x * 4;
                    grey[y * w + x] = (byte)(_Red * argb[i + 2] + _Green * argb[i + 1] + _Blue * argb[i]);
                }
            return Threshold.CreateGreyBitmap(w, h, grey);
        }
    }
}
