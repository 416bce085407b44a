using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using VideoTimeline.Engine;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Moves the pixels of the image by Amount, in the way its kind names: Jitter takes each
    /// pixel from a random place up to Amount pixels away, WaterDrops ripples it in rings round
    /// the centre and Water in waves across it, Amount pixels deep; Sphere bulges the circle in
    /// the middle out as a lens would, from 0 (flat) to 1. Amount 0 leaves the image as it is.
    /// </summary>
    public class DistortParams : ImageFilterParams
    {
        private readonly ImageFilterType _Kind;
        private readonly Random _Random = new Random();

        public DistortParams(ImageFilterType kind)
        {
            _Kind = kind;
        }

        protected override ImageFilterType GetFilterType()
        {
            return _Kind;
        }

        [FilterProperty]
        public double Amount { get; set; }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            Amount = reader.ReadDouble();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(Amount);
        }

        /// <summary>
        /// The input is disposed and set to null, and a new 32bpp bitmap is returned; each of its
        /// pixels is the nearest source pixel, samples past an edge taking the edge pixel.
        /// </summary>
        public override Bitmap ApplyFilter(ref Bitmap image)
        {
            if (Amount == 0)
                return image;
            int w = image.Width, h = image.Height;
            Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            BitmapData srcData = BitmapFilter.LockImage(image);
            int srcPixelSize = BitmapFilter.GetPixelSize(srcData);
            BitmapData dstData = BitmapFilter.LockImage(result);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    PointF p = Source(x, y, w, h);
                    int sx = Math.Min(Math.Max((int)Math.Round(p.X), 0), w - 1);
                    int sy = Math.Min(Math.Max((int)Math.Round(p.Y), 0), h - 1);
                    BitmapFilter.SetPixel(dstData, x, y, BitmapFilter.GetPixel(srcData, sx, sy, srcPixelSize), 4);
                }
            BitmapFilter.UnlockImage(result, dstData);
            BitmapFilter.UnlockImage(image, srcData);
            image.Dispose();
            image = null;
            return result;
        }

        /// <summary>
        /// Where pixel (x, y) is taken from. Ripples and waves are an eighth of the image's longer
        /// side apart; the lens is the largest circle in the middle, and it takes a point r from
        /// the centre from the place its arc sine puts it, blended with r by Amount.
        /// </summary>
        private PointF Source(int x, int y, int w, int h)
        {
            double cx = (w - 1) / 2.0, cy = (h - 1) / 2.0, dx = x - cx, dy = y - cy;
            double r = Math.Sqrt(dx * dx + dy * dy), wave = 2 * Math.PI / (Math.Max(w, h) / 8.0);
            double scale = 1;
            switch (_Kind)
            {
                case ImageFilterType.Jitter:
                    return new PointF((float)(x + Amount * (2 * _Random.NextDouble() - 1)), (float)(y + Amount * (2 * _Random.NextDouble() - 1)));
                case ImageFilterType.Water:
                    return new PointF((float)(x + Amount * Math.Sin(y * wave)), (float)(y + Amount * Math.Sin(x * wave)));
                case ImageFilterType.WaterDrops:
                    if (r > 0)
                        scale = 1 + Amount * Math.Sin(r * wave) / r;
                    break;
                case ImageFilterType.Sphere:
                    double radius = Math.Min(cx, cy);
                    if (r > 0 && r < radius)
                        scale = 1 - Amount + Amount * radius * Math.Asin(r / radius) * 2 / Math.PI / r;
                    break;
            }
            return new PointF((float)(cx + dx * scale), (float)(cy + dy * scale));
        }
    }
}
