/*
 * Motion-blur filter parameters plus the filter itself: Angle, Distance and Centered describe a
 * straight sampling line, LinePoints turns them into integer pixel offsets through GetLinePoints,
 * and ApplyFilter replaces every pixel with the alpha-weighted average of the source pixels along
 * that line. The offsets are cached in _LinePoints, and ApplyFilter clears that cache before
 * reading it, so property changes take effect on the next run. LoadFromStream and SaveToStream
 * must read and write the same fields in the same order after the base class data.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using VideoTimeline.Engine;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Applies a motion blur filter to an image.
    ///</summary>
    public class MotionBlurParams : ImageFilterParams
    {
        /// <summary>
        /// Creates a new motion blur filter.
        /// </summary>
        /// 
        public MotionBlurParams()
        {
            // Defaults give a 10-pixel line at 25 degrees, centered on each pixel.
            Angle = 25;
            Distance = 10;
            Centered = true;
        }

        protected override ImageFilterType GetFilterType()
        {
            return ImageFilterType.MotionBlur;
        }

        /// <summary>
        /// Angle.
        /// </summary>
        /// 
        [FilterProperty()]
        [FilterRange(-180, 180, 1, true)]
        public double Angle { get; set; }
        /// <summary>
        /// Distance in pixel using Angle.
        /// </summary>
        ///
        [FilterRange(0, 200, 1, true)]
        [FilterProperty()]
        public int Distance { get; set; }
        /// <summary>
        /// Blur centered.
        /// </summary>
        /// 
        [FilterProperty()]
        public bool Centered { get; set; }

        public override void LoadFromStream(System.IO.BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // The version is read only to keep the stream position in step with SaveToStream; no
            // field here depends on it.
            Int16 version = reader.ReadInt16();
            Angle = reader.ReadDouble();
            Distance = reader.ReadInt32();
            // Any nonzero byte reads as true; SaveToStream writes only 0 or 1.
            Centered = (0 == reader.ReadByte()) ? false : true;
        }

        public override void SaveToStream(System.IO.BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(Angle);
            writer.Write(Distance);
            byte centeredFlag = (Centered) ? (byte)1 : (byte)0;
            writer.Write(centeredFlag);
        }

        private Point[] _LinePoints;
        /// <summary>
        /// Built once and cached; ApplyFilter sets _LinePoints to null before each run so that the
        /// current Angle, Distance and Centered are used.
        /// </summary>
        public Point[] LinePoints
        {
            get
            {
                if (_LinePoints == null)
                {
                    Point center = new Point(0, 0);
                    // Converts Angle + 180 degrees to radians, so the line runs opposite to Angle;
                    // multiplying by 2 and dividing by 360 equals dividing by 180.
                    double ang = ((Angle + 180) * 2) * Math.PI / 360;
                    double dist = Distance;
                    double tx = (dist * Math.Cos(ang));
                    double ty = (dist * Math.Sin(ang));
                    // Y is negated because bitmap rows grow downward. Example: Angle 25 and
                    // Distance 10 give 205 degrees, so tx = -9.06 and ty = -4.23, which truncate
                    // to the point (-9, 4).
                    Point pointDest = new Point((int)tx, -(int)ty);
                    // Centered splits the line across the pixel using integer division, so the
                    // point (-9, 4) becomes a line from (4, -2) to (-4, 2).
                    if (Centered)
                    {
                        center.X =  -pointDest.X / 2;
                        center.Y = -pointDest.Y / 2;
                        pointDest.X /= 2;
                        pointDest.Y /= 2;
                    }
                    _LinePoints = GetLinePoints(center, pointDest);
                }
                return _LinePoints;
            }
        }

        /// <summary>
        /// Integer line rasterizer that returns one point per step along the longer axis, so the
        /// array holds max(|dx|, |dy|) + 1 points and its first entry is always first; identical
        /// endpoints give a single point.
        /// </summary>
        public static Point[] GetLinePoints(Point first, Point second)
        {
            Point[] linePoints = null;
            int x1 = first.X;
            int y1 = first.Y;
            int x2 = second.X;
            int y2 = second.Y;
            int deltaX = x2 - x1;
            int deltaY = y2 - y1;
            int absDX = Math.Abs(deltaX);
            int absDY = Math.Abs(deltaY);
            int currX = x1;
            int currY = y1;
            int signX = Math.Sign(deltaX);
            int signY = Math.Sign(deltaY);
            int error = 0;
            int errorX = 0;

            // The error term grows by the minor delta on each step, and the minor coordinate
            // advances once the error reaches the major delta. Example from (0,0) to (4,1): errorX
            // runs 1, 2, 3, 4, so Y steps at the fourth point, giving (0,0), (1,0), (2,0), (3,1),
            // (4,1).
            if (absDX > absDY)  // Shallow slope.
            {
                linePoints = new Point[absDX + 1];
                for (int i = 0; i <= absDX; i++)
                {
                    errorX += absDY;
                    if (errorX >= absDX)
                    {
                        errorX -= absDX;
                        currY += signY;
                    }

                    linePoints[i] = new Point(currX, currY);
                    currX += signX;
                }
            }
            else if (absDX == absDY)
            {
                // Exact diagonals, including the zero-length case, step both axes at every point.
                linePoints = new Point[absDX + 1];
                for (int i = 0; i <= absDX; i++)
                {
                    linePoints[i] = new Point(currX, currY);

                    currX += signX;
                    currY += signY;
                }
            }
            else // Steep slope.
            {
                // Uses the same error scheme as the shallow case with the axes swapped.
                linePoints = new Point[absDY + 1];
                for (int i = 0; i <= absDY; i++)
                {
                    error += absDX;
                    if (error >= absDY)
                    {
                        error -= absDY;
                        currX += signX;
                    }

                    linePoints[i] = new Point(currX, currY);
                    currY += signY;
                }
            }

            return linePoints;
        }

        /// <summary>
        /// Weights each channel by its alpha so that transparent samples do not pull the color
        /// toward their hidden RGB, then divides by the summed alpha; alpha itself is averaged over
        /// the samples that fell inside bounds. Example: samples of red 200 at alpha 255 and red 0
        /// at alpha 0 give red 51000 / 255 = 200 and alpha 255 / 2 = 127. With no opaque samples in
        /// bounds, the result is transparent black.
        /// </summary>
        private Color DoLineAverage(Point[] points, int x, int y, Rectangle bounds, BitmapData srcData, int srcDataSize)
        {
            long sumB = 0;
            long sumG = 0;
            long sumR = 0;
            long sumA = 0;
            int countAlpha = 0;
            int countAlphaPt = 0;
            foreach (Point pt in points)
            {
                Point pt1 = new Point(x + pt.X, y + pt.Y);
                if (bounds.Contains(pt1))
                {
                    Color pxColor = BitmapFilter.GetPixel(srcData, pt1.X, pt1.Y, srcDataSize);
                    sumB += pxColor.B * pxColor.A;
                    sumG += pxColor.G * pxColor.A;
                    sumR += pxColor.R * pxColor.A;
                    sumA += pxColor.A;
                    countAlphaPt++;
                    countAlpha +=  pxColor.A;
                }
            }
            long blue = (countAlpha == 0) ? 0 : (sumB /= countAlpha);
            long green = (countAlpha == 0) ? 0 : (sumG /= countAlpha);
            long red = (countAlpha == 0) ? 0 : (sumR /= countAlpha);
            long alpha = (countAlpha == 0) ? 0 : (sumA /= countAlphaPt);

            return Color.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);
        }
        /// <summary>
        /// Computes the same average as DoLineAverage but reads every offset without a bounds test;
        /// ApplyFilter calls it only when both end points of the shifted line fall inside the
        /// image.
        /// </summary>
        private Color DoLineAverageUnclipped(Point[] points, int x, int y, Rectangle bounds, BitmapData srcData, int srcDataSize)
        {
            long sumB = 0;
            long sumG = 0;
            long sumR = 0;
            long sumA = 0;
            int countAlpha = 0;
            int countAlphaPt = 0;
            foreach (Point pt in points)
            {
                Point pt1 = new Point(x + pt.X, y + pt.Y);
                {
                    Color pxColor = BitmapFilter.GetPixel(srcData, pt1.X, pt1.Y, srcDataSize);
                    sumB += pxColor.B * pxColor.A;
                    sumG += pxColor.G * pxColor.A;
                    sumR += pxColor.R * pxColor.A;
                    sumA += pxColor.A;
                    countAlphaPt++;
                    countAlpha += pxColor.A;
                }
            }
            long blue = (countAlpha == 0) ? 0 : (sumB /= countAlpha);
            long green = (countAlpha == 0) ? 0 : (sumG /= countAlpha);
            long red = (countAlpha == 0) ? 0 : (sumR /= countAlpha);
            long alpha = (countAlpha == 0) ? 0 : (sumA /= countAlphaPt);

            return Color.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);
        }

        /// <summary>
        /// Process the filter on the specified image.
        /// </summary>
        ///
        /// <param name="image">Source image data.</param>
        ///
        public override Bitmap ApplyFilter(ref Bitmap image)
        {
            // Change the mouse cursor image.
            Cursor OriginalCursor = Cursor.Current;
            try
            {
                // Clears the cached offsets so they are rebuilt from the current properties.
                _LinePoints = null;
                Point[] linePoints = LinePoints;
                BitmapData imageData = BitmapFilter.LockImage(image);
                int pixelSize = BitmapFilter.GetPixelSize(imageData);
                // Results go into a clone so that each average reads only unblurred source pixels;
                // writing into the source would blend already blurred values into later pixels.
                Bitmap bmpRes = image.Clone() as Bitmap;
                BitmapData resData = BitmapFilter.LockImage(bmpRes);
                int pixelSizeRes = BitmapFilter.GetPixelSize(resData);

                Rectangle bounds = new Rectangle(0, 0, image.Width, image.Height);

                Cursor.Current = Cursors.WaitCursor;

                for (int y = 0; y < bounds.Height; y++)
                {
                    for (int x = 0; x < bounds.Width; x++)
                    {
                        // Only the first and last offsets are tested to choose the unchecked
                        // averaging path; otherwise every sample is bounds-checked.
                        Point ptEnd = new Point(x + linePoints[0].X, y + linePoints[0].Y);
                        Point ptPre = new Point(x + linePoints[linePoints.Length-1].X, y + linePoints[linePoints.Length - 1].Y);
                        if (bounds.Contains(ptEnd) && bounds.Contains(ptPre))
                        {
                            BitmapFilter.SetPixel(resData, x, y, DoLineAverageUnclipped(linePoints, x, y, bounds, imageData, pixelSize), pixelSizeRes);
                        }
                        else
                        {
                            BitmapFilter.SetPixel(resData, x, y, DoLineAverage(linePoints, x, y, bounds, imageData, pixelSize), pixelSizeRes);
                        }
                    }
                }
                BitmapFilter.UnlockImage(image, imageData);
                BitmapFilter.UnlockImage(bmpRes, resData);
                // The source bitmap is disposed and the caller's reference is cleared, so from
                // here on the caller must use the returned bitmap.
                image.Dispose();
                image = null;
                return bmpRes;
            }
            finally
            {
                // Restores the cursor even if processing throws.
                Cursor.Current = OriginalCursor;
            }
        }
    }
}
