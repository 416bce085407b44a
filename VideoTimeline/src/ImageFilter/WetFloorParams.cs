/*
 * Parameters and implementation of a wet-floor reflection filter. The whole image is squeezed into
 * the upper part of the frame, and the bottom TransparentArea percent is left empty. Each empty
 * pixel is then filled from opaque pixels mirrored above the edge, and that fill fades out over
 * Distance. Quality sets how many sub-pixel samples are taken per pixel; these are averaged with
 * Blend. SaveToStream and LoadFromStream must keep the same field order after the base data.
 */
using System;
using System.Drawing;
using System.IO;
using VideoTimeline.Engine;
using AForge.Imaging;
using System.Windows.Forms;

namespace VideoTimeline.ImageFilter
{
    public class WetFloorParams : ImageFilterParams
    {
        /// <summary>
        /// Defaults: a band 20 percent of the height, half-strength reflection fading over half the
        /// height, no row shift, 2x2 sampling.
        /// </summary>
        public WetFloorParams()
        {
            Distance = 50;
            Alpha = 50d;
            Ignore = 0;
            Quality = 2;
            PcTrans = false;
            TransparentArea = 20.0;
        }

        /// <summary>
        /// Height of the reflection band as a percent of the image height; 0 or 100 makes
        /// ApplyFilter return the input untouched.
        /// </summary>
        [FilterProperty]
        [FilterRange(0d, 100d, 1d, true)]
        public double TransparentArea { get; set; }

        [FilterProperty]
        [FilterRange(0d, 100d, 1d, true)]
        public double Alpha { get; set; }

        /// <summary>
        /// Percent of the image height over which reflected alpha fades linearly to zero.
        /// </summary>
        [FilterRange(0d, 100d, 1d, true)]
        [FilterProperty]
        public double Distance { get; set; }
        
        /// <summary>
        /// Shifts the sampled source row upward by this many pixels; negative values shift it
        /// downward.
        /// </summary>
        [FilterProperty]
        [FilterRange(-100d, 100d, 1d, false)]
        public int Ignore { get; set; }

        [FilterProperty]
        public Boolean PcTrans { get; set; }

        /// <summary>
        /// Quality q gives q * q samples per pixel, so 1 to 25.
        /// </summary>
        [FilterProperty]
        [FilterRange(1d, 5d, 1d, false)]
        public int Quality { get; set; }

        protected override ImageFilterType GetFilterType()
        {
            return ImageFilterType.WetFloor;
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);

            // The version is read to keep the stream aligned but does not change what is read
            // next.
            short version = reader.ReadInt16();

            TransparentArea = reader.ReadDouble();
            Alpha = reader.ReadDouble();
            Distance = reader.ReadDouble();
            Ignore = reader.ReadInt32();
            // Any nonzero byte reads back as true.
            PcTrans = reader.ReadByte() == 0x0 ? false : true;
            Quality = reader.ReadInt32();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);

            short ver = 100;  // version number
            writer.Write(ver);

            writer.Write(TransparentArea);
            writer.Write(Alpha);
            writer.Write(Distance);
            writer.Write(Ignore);

            byte b = PcTrans ? (byte)0x1 : (byte)0x0;
            writer.Write(b);

            writer.Write(Quality);
        }

        public override Bitmap ApplyFilter(ref Bitmap image)
        {
            // Either extreme would leave no room for the image or no room for the reflection, so
            // the input is returned as is.
            if (TransparentArea <= 0 || TransparentArea >= 100)
                return image;

            // Example: height 200 and TransparentArea 20 give y = 160, so rows 160 to 199 become
            // the reflection band.
            int y = image.Height - (int)Math.Round(image.Height * (TransparentArea / 100.0));

            Bitmap cropped = new Bitmap(image.Width, image.Height);
            using (Graphics g = Graphics.FromImage(cropped))
            {
                g.Clear(Color.Transparent);
                Rectangle cropArea = new Rectangle(0, 0, image.Width, y);
                // Drawing into a rectangle scales the whole source image to fit rows 0 to y - 1,
                // leaving the rows below transparent.
                g.DrawImage(image, cropArea);
            }

            // Pixels are read from cropped and written to this copy, so writes never feed back
            // into later reads.
            Bitmap destImage = cropped.Clone() as Bitmap;
            Color nullColor = Color.Black;

            int samples = this.Quality * this.Quality;
            PointF[] samplesArray = new PointF[samples];
            GetRgssOffsets(samplesArray, samples, this.Quality);
            Color[] colorsArray = new Color[samples];
            Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
            int left = rect.Left;
            int right = rect.Right;
            int top = rect.Top;
            int bottom = rect.Bottom;

            // Converts the percentages: height 200 with Distance 50 gives 100 pixels, and Alpha 50
            // gives a peak alpha of 127.5.
            double distance = rect.Height * (Distance / 100.0);
            double alpha = ((Alpha / 100.0) * 255);

            System.Drawing.Imaging.BitmapData srcData = BitmapFilter.LockImage(cropped);
            int srcPixelSize = BitmapFilter.GetPixelSize(srcData);
            System.Drawing.Imaging.BitmapData dstData = BitmapFilter.LockImage(destImage);
            int destPixelSize = BitmapFilter.GetPixelSize(dstData);
            
            Cursor currentCursor = Cursor.Current;
            // The wait cursor is shown during the per-pixel loop, and the finally block restores
            // the previous cursor.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                //Line:
                for (var Y = y; Y < rect.Bottom; Y++)
                {
                    //Pixel:
                    for (var X = rect.Left; X < rect.Right; X++)
                    {
                        Color original = BitmapFilter.GetPixel(srcData, X, Y, srcPixelSize);
                        Color input = original;

                        // Only transparent pixels receive a reflection; pixels that already have
                        // alpha are left as they are.
                        if (input.A == 0)
                        {
                            //Sampling:
                            for (var smplIndex = 0; smplIndex < samples; smplIndex++)
                            {
                                PointF offset = samplesArray[smplIndex];

                                // Offsets lie within half a pixel and are truncated, then clamped
                                // so edge pixels never read outside the bitmap.
                                int x = (int)(X + offset.X);
                                if (x < left) x = left;
                                if (x >= right) x = right - 1;

                                int y1 = (int)(Y + offset.Y);
                                if (y1 < top) y1 = top;
                                if (y1 >= bottom) y1 = bottom - 1;

                                int Y1;
                                int cnt = 0;
                                // Walks upward through transparent rows until an opaque pixel or
                                // the top row is reached; cnt is the length of that gap.
                                for (Y1 = y1; Y1 > 0; Y1--)
                                {
                                    Color col = BitmapFilter.GetPixel(srcData, x, Y1, srcPixelSize);
                                    if (Y1 == rect.Top || col.A != 0)
                                        break;
                                    cnt++;
                                }
                                // Mirrors the sample about the edge: with the last opaque row at
                                // 159, a sample at row 165 gives cnt 6 and Y2 = 159 + 1 - 6 = 154.
                                int Y2 = Y1 + 1 - cnt - this.Ignore;

                                //color
                                if (Y2 >= 0 && Y2 < bottom)
                                {
                                    input = BitmapFilter.GetPixel(srcData, x, Y2, srcPixelSize);

                                    // With PcTrans set, opaque black source pixels reflect as
                                    // fully transparent.
                                    if (input.ToArgb() == nullColor.ToArgb())
                                    { if (PcTrans) input = Color.FromArgb(0, input); }  //nullColor

                                    if  (input.A > 0)
                                    {
                                        if (cnt < distance)
                                        {
                                            // The fade is linear in the gap length and scaled by
                                            // the source alpha: peak 127.5, distance 100, cnt 6
                                            // and A 255 give 127.5 / 100 * 94, so byte 119.
                                            byte tmpAlpha = (byte)(alpha / distance * (distance - cnt) * input.A / 255);
                                            input = Color.FromArgb(tmpAlpha, input);
                                        }
                                        else
                                        {
                                            input = Color.FromArgb(0, input);
                                        }
                                    }
                                }
                                colorsArray[smplIndex] = input;
                            }
                            //Sampling ...

                            input = Blend(colorsArray, samples);
                        }

                        // This check also applies to pixels that skipped sampling, so opaque black
                        // pixels in the band turn transparent when PcTrans is set.
                        if (input.ToArgb() == nullColor.ToArgb())
                        { if (PcTrans) input = Color.FromArgb(0, input); }  //nullColor
                        // Unchanged pixels are skipped, since the destination already holds the
                        // same value.
                        if (original != input)
                            BitmapFilter.SetPixel(dstData, X, Y, input, destPixelSize);
                    }
                }
                //Line ...
            }
            finally
            {
                BitmapFilter.UnlockImage(destImage, dstData);
                BitmapFilter.UnlockImage(cropped, srcData);
                cropped.Dispose();
                // The caller's bitmap is disposed and its reference is set to null, so the
                // returned destImage replaces it.
                image.Dispose();
                image = null;
                Cursor.Current = currentCursor;
            }

            return destImage;
        }


        /// <summary>
        /// Averages samples with alpha weighting: alpha is a plain mean, and each colour channel is
        /// weighted by its sample's alpha. Example: (A 255, R 200) and (A 0, R 0) give A 127 and R
        /// 200, so transparent samples do not darken the colour.
        /// </summary>
        public static Color Blend(Color[] colors, int count)
        {
            if (count < 0)
                throw new ArgumentOutOfRangeException("count must be 0 or greater");

            if (count == 0)
                return Color.Transparent;

            ulong sumA = 0;
            int x;

            for (x = 0; x < count; x++)
            {
                sumA += colors[x].A;
            }

            byte newA = 0, newB = 0, newG = 0, newR = 0;
            byte meanA = (byte)(sumA / (ulong)count);

            // If every sample is fully transparent, RGB stays 0 and the result is transparent
            // black.
            if (sumA != 0)
            {
                ulong sumB = 0, sumG = 0, sumR = 0;
                for (int i = 0; i < count; i++)
                {
                    sumB += (ulong)(colors[i].A * colors[i].B);
                    sumG += (ulong)(colors[i].A * colors[i].G);
                    sumR += (ulong)(colors[i].A * colors[i].R);
                }
                newB = (byte)(sumB / sumA);
                newG = (byte)(sumG / sumA);
                newR = (byte)(sumR / sumA);
            }

            return Color.FromArgb(meanA, newR, newG, newB);
        }

        /// <summary>
        /// Fills quality squared sample offsets within half a pixel of the centre. Quality 2, i 0:
        /// sampleY 0.2, sampleX 0.4, offset (-0.1, -0.3).
        /// </summary>
        public static void GetRgssOffsets(PointF[] samplesArray, int sampleCount, int quality)
        {
            if (sampleCount < 1)
            {
                throw new ArgumentOutOfRangeException("sampleCount",
                        "sampleCount must be [0, int.MaxValue]");
            }
            // The sample count must equal quality squared so each offset lands on a
            // quality-by-quality pattern.
            if (sampleCount != (quality * quality))
            {
                throw new ArgumentOutOfRangeException(
                        "sampleCount != (quality * quality)");
            }
            // A single sample uses the pixel centre with no offset.
            if (sampleCount == 1)
            {
                samplesArray[0] = new PointF(0f, 0f);
                return;
            }
            for (int i = 0; i < sampleCount; i++)
            {
                // sampleY steps evenly through (0, 1), and sampleX takes the fractional part of
                // sampleY * quality. For quality 2 and i 3, sampleY is 0.8 and sampleX is 0.6,
                // giving an offset of (0.1, 0.3).
                double sampleY = (i + 1.0) / (sampleCount + 1.0);
                double sampleX = sampleY * quality;
                sampleX -= (int)sampleX;
                samplesArray[i] = new PointF((float)(sampleX - 0.5), (float)(sampleY - 0.5));
            }
        }
    }
}
