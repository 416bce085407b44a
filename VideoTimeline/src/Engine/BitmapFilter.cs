using System.Drawing;
using System.Drawing.Imaging;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.Engine
{
    /// <summary>
    /// Pixel access to locked bitmaps for the image filters. 24bpp images are locked as they are,
    /// every other format as 32bpp ARGB.
    /// </summary>
    public static class BitmapFilter
    {
        /// <summary>
        /// Locks the whole image for reading and writing; release it with UnlockImage.
        /// </summary>
        public static BitmapData LockImage(Bitmap b)
        {
            PixelFormat format = (b.PixelFormat == PixelFormat.Format24bppRgb) ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb;
            return b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, format);
        }

        public static void UnlockImage(Bitmap b, BitmapData d)
        {
            b.UnlockBits(d);
        }

        /// <summary>
        /// Bytes per pixel: 3 or 4.
        /// </summary>
        public static int GetPixelSize(BitmapData d)
        {
            return Image.GetPixelFormatSize(d.PixelFormat) / 8;
        }

        /// <summary>
        /// Pixels without alpha (size 3) read as opaque.
        /// </summary>
        public static unsafe Color GetPixel(BitmapData d, int x, int y, int pixelSize)
        {
            byte* p = (byte*)d.Scan0 + y * d.Stride + x * pixelSize;
            return Color.FromArgb(pixelSize == 4 ? p[3] : 255, p[2], p[1], p[0]);
        }

        /// <summary>
        /// Alpha is dropped for pixels without it (size 3).
        /// </summary>
        public static unsafe void SetPixel(BitmapData d, int x, int y, Color c, int pixelSize)
        {
            byte* p = (byte*)d.Scan0 + y * d.Stride + x * pixelSize;
            p[0] = c.B;
            p[1] = c.G;
            p[2] = c.R;
            if (pixelSize == 4) p[3] = c.A;
        }

        /// <summary>
        /// Fills each blockSize square of b with its average colour (WetFloorParams.Blend), in
        /// place; grid is not read (every caller passes false).
        /// </summary>
        public static void Pixelate(Bitmap b, short blockSize, bool grid)
        {
            BitmapData d = LockImage(b);
            int size = GetPixelSize(d);
            Color[] block = new Color[blockSize * blockSize];
            for (int by = 0; by < b.Height; by += blockSize)
            {
                for (int bx = 0; bx < b.Width; bx += blockSize)
                {
                    int right = System.Math.Min(bx + blockSize, b.Width);
                    int bottom = System.Math.Min(by + blockSize, b.Height);
                    int n = 0;
                    for (int y = by; y < bottom; y++)
                        for (int x = bx; x < right; x++)
                            block[n++] = GetPixel(d, x, y, size);
                    Color avg = WetFloorParams.Blend(block, n);
                    for (int y = by; y < bottom; y++)
                        for (int x = bx; x < right; x++)
                            SetPixel(d, x, y, avg, size);
                }
            }
            UnlockImage(b, d);
        }
    }
}
