/*
 * Drives the image filter classes directly, without the timeline. Each filter runs on a small
 * synthetic bitmap whose exact pixel values follow from the filter's settings. The last test
 * writes ChromaKey and every filter parameter type to one stream and reads them back. ApplyFilter
 * takes its bitmap by reference and returns the result, so a caller that reuses a source passes a
 * clone.
 */
using System.Drawing;
using System.IO;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;
using Xunit;

namespace Animator.Tests
{
    public class ImageFilterTests
    {
        // An opaque black bitmap with one white column at x = 10 (or row at y = 10).
        static Bitmap Line(bool vertical)
        {
            var bmp = new Bitmap(30, 30);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.FillRectangle(Brushes.White, vertical ? new Rectangle(10, 0, 1, 30) : new Rectangle(0, 10, 30, 1));
            }
            return bmp;
        }

        /// <summary>
        /// Wraps ApplyFilter so a freshly built bitmap can be passed as an expression despite the
        /// ref parameter.
        /// </summary>
        static Bitmap Apply(ImageFilterParams f, Bitmap bmp) => f.ApplyFilter(ref bmp);

        [Fact]
        public void MotionBlurSmearsAlongAngleOverDistance()
        {
            // Uncentred, the column at x = 10 is smeared 10 pixels one way, to x = 20; one white
            // pixel among 11 averages to 255 / 11 = 23, and x = 21 and x = 9 stay black.
            var f = new MotionBlurParams { Angle = 0, Distance = 10, Centered = false };
            Bitmap res = Apply(f, Line(true));
            Assert.Equal(255 / 11, res.GetPixel(20, 5).R);
            Assert.Equal(0, res.GetPixel(21, 5).R);
            Assert.Equal(0, res.GetPixel(9, 5).R);
            // Centred, the same 11 pixels span x = 5 to 15.
            f.Centered = true;
            res = Apply(f, Line(true));
            Assert.Equal(255 / 11, res.GetPixel(5, 5).R);
            Assert.Equal(0, res.GetPixel(16, 5).R);
            // At 90 degrees the horizontal line at y = 10 spreads over y = 5 to 15.
            f.Angle = 90;
            res = Apply(f, Line(false));
            Assert.Equal(255 / 11, res.GetPixel(5, 15).R);
            Assert.Equal(0, res.GetPixel(5, 16).R);
        }

        [Fact]
        public void WetFloorReflectsThePictureBelowIt()
        {
            // Left half black, right half white; the picture is squeezed into the top 10 rows.
            var bmp = new Bitmap(10, 20);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 0, 0, 5, 20);
            }
            // Apply gets a clone because the second run below needs the untouched source.
            var f = new WetFloorParams { TransparentArea = 50, Distance = 50, Alpha = 50, Quality = 1 };
            Bitmap res = Apply(f, (Bitmap)bmp.Clone());
            // near is the first row of the reflection under the 10 squeezed rows, and far is five
            // rows further down.
            Color near = res.GetPixel(7, 10), far = res.GetPixel(7, 15);
            // Compared with its alpha forced to 255, so only the colour has to be white.
            Assert.Equal(Color.White.ToArgb(), Color.FromArgb(255, near).ToArgb());
            Assert.InRange(near.A, 100, 127);
            Assert.InRange(far.A, 1, near.A - 1);
            // Alpha falls with distance and reaches 0 by the last row.
            Assert.Equal(0, res.GetPixel(7, 19).A);
            Assert.NotEqual(0, res.GetPixel(2, 10).A);
            // With PcTrans the black half of the reflection becomes fully transparent, while the
            // white half keeps its colour and alpha.
            f.PcTrans = true;
            res = Apply(f, bmp);
            Assert.Equal(0, res.GetPixel(2, 10).A);
            Assert.Equal(near, res.GetPixel(7, 10));
        }

        [Fact]
        public void GaussianBlurSpreadsOverItsRadius()
        {
            Bitmap narrow = Apply(new GaussianBlurParams { Radius = 2 }, Line(true));
            Bitmap wide = Apply(new GaussianBlurParams { Radius = 4 }, Line(true));
            // Radius 2 leaves the column partly grey and reaches x = 12 but not x = 13; radius 4
            // reaches x = 13 and, spreading the same light wider, leaves the centre darker.
            Assert.InRange(narrow.GetPixel(10, 5).R, 1, 254);
            Assert.NotEqual(0, narrow.GetPixel(12, 5).R);
            Assert.Equal(0, narrow.GetPixel(13, 5).R);
            Assert.NotEqual(0, wide.GetPixel(13, 5).R);
            Assert.True(wide.GetPixel(10, 5).R < narrow.GetPixel(10, 5).R);
        }

        [Fact]
        public void ChromaKeyMakesItsKeyColourTransparent()
        {
            var bmp = new Bitmap(4, 1);
            bmp.SetPixel(0, 0, Color.FromArgb(20, 230, 30));
            bmp.SetPixel(1, 0, Color.Red);
            bmp.SetPixel(2, 0, Color.Blue);
            bmp.SetPixel(3, 0, Color.FromArgb(100, 150, 100)); // strength 0.2: half way
            var key = new ChromaKey { ChromaType = ChromaKeyType.KeyGreen };
            key.Render(bmp);
            // A null bitmap is accepted without an exception.
            key.Render(null);
            // The near-green pixel goes fully transparent, pure red and blue stay as they were,
            // and the half-way pixel gets about half alpha with its green brought down to 100.
            Assert.Equal(0, bmp.GetPixel(0, 0).A);
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(2, 0).ToArgb());
            Assert.InRange(bmp.GetPixel(3, 0).A, 120, 135);
            Assert.Equal(100, bmp.GetPixel(3, 0).G);
            // A blue key clears the blue pixel and leaves the red one opaque.
            new ChromaKey { ChromaType = ChromaKeyType.KeyBlue }.Render(bmp);
            Assert.Equal(0, bmp.GetPixel(2, 0).A);
            Assert.Equal(255, bmp.GetPixel(1, 0).A);
        }

        [Fact]
        public void ParametersSurviveTheStreamAndTheirTypeByte()
        {
            var filters = new ImageFilterParams[] {
                new ImageFilterParams(), new ThresholdParams(),
                new MotionBlurParams { Angle = -30, Distance = 7, Centered = false },
                new WetFloorParams { TransparentArea = 30, Alpha = 70, Distance = 40, Ignore = -3, PcTrans = true, Quality = 3 },
                new GaussianBlurParams { Radius = 6 }, new PixelateParams { BlockSize = 4 }, new DistortParams(ImageFilterType.Jitter) { Amount = 2 },
                new DistortParams(ImageFilterType.WaterDrops) { Amount = 3 }, new DistortParams(ImageFilterType.Sphere) { Amount = 0.5 }, new DistortParams(ImageFilterType.Water) { Amount = 4 } };
            var key = new ChromaKey { ChromaType = ChromaKeyType.KeyBlue, AlphaFunction_LowBound = 0.2f, AlphaFunction_UpperBound = 0.5f, SoftenGreen = false };
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            // The key is written first, so it is also read first; every read below follows the
            // order of the writes.
            key.SaveToStream(w);
            // Each filter is preceded by its FilterType byte, which tells the reader which class
            // to create.
            foreach (var f in filters) { w.Write((byte)f.FilterType); f.SaveToStream(w); }
            ms.Position = 0;
            var r = new BinaryReader(ms);
            var key2 = new ChromaKey();
            key2.LoadFromStream(r);
            Assert.Equal(new object[] { key.ChromaType, key.AlphaFunction_LowBound, key.AlphaFunction_UpperBound, key.SoftenGreen },
                new object[] { key2.ChromaType, key2.AlphaFunction_LowBound, key2.AlphaFunction_UpperBound, key2.SoftenGreen });
            foreach (var f in filters)
            {
                // Utils.GetImageFilterParams builds an empty instance of the class for the byte,
                // and LoadFromStream then fills it.
                ImageFilterParams back = Utils.GetImageFilterParams((ImageFilterType)r.ReadByte());
                back.LoadFromStream(r);
                Assert.Equal(f.GetType(), back.GetType());
                // Every public property is compared through reflection, so a property added later
                // is checked without changing the test.
                foreach (var p in f.GetType().GetProperties())
                    Assert.Equal(p.GetValue(f), p.GetValue(back));
            }
            // The stream must be consumed to its last byte; any field written but not read, or
            // read but not written, leaves the position off the length.
            Assert.Equal(ms.Length, ms.Position);
        }
    }
}
