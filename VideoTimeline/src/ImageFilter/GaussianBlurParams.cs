using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using VideoTimeline.Engine;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Gaussian blur over Radius pixels on each side, with a sigma of half the radius.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GaussianBlurParams : ImageFilterParams
    {
        protected override ImageFilterType GetFilterType()
        {
            return ImageFilterType.GaussianBlur;
        }

        [FilterProperty]
        [FilterRange(0d, 100d, 1d, false)]
        public int Radius { get; set; }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            Radius = reader.ReadInt32();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(Radius);
        }

        /// <summary>
        /// A radius below 1 returns the input itself. Otherwise the input is disposed and set to
        /// null, and a new 32bpp bitmap is returned.
        /// </summary>
        public override Bitmap ApplyFilter(ref Bitmap image)
        {
            if (Radius < 1)
                return image;

            double sigma = Radius / 2.0;
            double[] kernel = new double[2 * Radius + 1];
            for (int i = -Radius; i <= Radius; i++)
                kernel[i + Radius] = Math.Exp(-i * i / (2 * sigma * sigma));

            int w = image.Width, h = image.Height;
            Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            BitmapData srcData = BitmapFilter.LockImage(image);
            int srcPixelSize = BitmapFilter.GetPixelSize(srcData);
            BitmapData dstData = BitmapFilter.LockImage(result);

            // Horizontal pass into a buffer, then the vertical pass into the result; samples past
            // an edge repeat the edge pixel.
            Color[,] rows = new Color[w, h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    rows[x, y] = Average(kernel, i => BitmapFilter.GetPixel(srcData, Math.Min(Math.Max(x + i, 0), w - 1), y, srcPixelSize));
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    BitmapFilter.SetPixel(dstData, x, y, Average(kernel, i => rows[x, Math.Min(Math.Max(y + i, 0), h - 1)]), 4);

            BitmapFilter.UnlockImage(result, dstData);
            BitmapFilter.UnlockImage(image, srcData);
            image.Dispose();
            image = null;
            return result;
        }

        /// <summary>
        /// Kernel-weighted mean of the pixels at offsets -Radius..Radius; colours are also weighted
        /// by alpha so transparent pixels do not darken the result.
        /// </summary>
        private Color Average(double[] kernel, Func<int, Color> pixel)
        {
            double sumW = 0, a = 0, r = 0, g = 0, b = 0;
            for (int i = -Radius; i <= Radius; i++)
            {
                Color c = pixel(i);
                double k = kernel[i + Radius];
                sumW += k;
                a += k * c.A;
                r += k * c.A * c.R;
                g += k * c.A * c.G;
                b += k * c.A * c.B;
            }
            if (a == 0)
                return Color.Transparent;
            return Color.FromArgb((int)Math.Round(a / sumW), (int)Math.Round(r / a), (int)Math.Round(g / a), (int)Math.Round(b / a));
        }
    }
}
