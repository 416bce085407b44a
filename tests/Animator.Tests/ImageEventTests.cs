/*
 * Checks the image events that filter a shape or an area of the frame over time, using the shared
 * EventTests harness for its layer, grapher and frame. Each test runs an event at t = 0 and at t =
 * 1000 ms and compares pixels: at the start nothing may change, and at the end the named effect
 * must show. The constructor puts a small test image into the global image table under a unique
 * name, and Dispose removes it, so every image shape here finds it and no test leaves it behind.
 */
using System;
using System.Drawing;
using System.Linq;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using Xunit;

namespace Animator.Tests
{
    public class ImageEventTests : IDisposable
    {
        /// <summary>
        /// One harness per test instance; the shapes added by Render accumulate on its layer, each
        /// under its own id.
        /// </summary>
        readonly EventTests events = new EventTests();
        /// <summary>
        /// A fresh GUID name keeps this image from clashing with other entries in the global image
        /// table.
        /// </summary>
        readonly string name = Guid.NewGuid() + ".png";

        // A 40 x 40 black image with a white column at x = 30 and a white 4 x 4 dot in the middle.
        public ImageEventTests()
        {
            var image = new Bitmap(40, 40);
            using (var g = Graphics.FromImage(image))
            {
                g.Clear(Color.Black);
                g.FillRectangle(Brushes.White, 30, 0, 1, 40);
                g.FillRectangle(Brushes.White, 18, 18, 4, 4);
            }
            // Stored globally because MediaImageShape refers to its picture by this name only.
            Globals.Preferences.Images[name] = image;
        }

        public void Dispose() => Globals.Preferences.Images.Remove(name);

        // The image shape, on pixels (0, 0) to (40, 40), drawn after the event ran at t ms.
        Bitmap Render(Func<Layer, int, EventBase> create, double t)
        {
            // Every call adds a new shape, so each render starts from the untouched image rather
            // than from an earlier event's result.
            int oid = events.Add(new MediaImageShape(new PointReal(0, 60), new PointReal(40, 100), name), "I");
            // The factory receives the layer and the new shape id, so callers can aim any event
            // type at that shape.
            events.Run(create(events.layer, oid), t);
            var bmp = new Bitmap(40, 40);
            using (var g = Graphics.FromImage(bmp))
                events.layer.LoadShape(oid).Draw(events.grapher, ref bmp, g, events.grapher.CurrentParams.VisualWindow, null, ShapeDrawMode.Normal);
            return bmp;
        }

        /// <summary>
        /// Reads the rectangle row by row as ARGB ints, so two results can be compared element by
        /// element with Assert.Equal.
        /// </summary>
        static int[] Pixels(Bitmap b, Rectangle r) =>
            Enumerable.Range(r.Top, r.Height).SelectMany(y => Enumerable.Range(r.Left, r.Width).Select(x => b.GetPixel(x, y).ToArgb())).ToArray();

        /// <summary>
        /// Counts pure white pixels only; blended greys are not counted.
        /// </summary>
        static int White(Bitmap b, Rectangle r) => Pixels(b, r).Count(c => c == Color.White.ToArgb());

        [Fact]
        public void ImageEffectsLeaveTheImageAtTheStartAndChangeItAsTheirNamesSayAtTheEnd()
        {
            var all = new Rectangle(0, 0, 40, 40);
            // Pixels moved, none blended, and the column is no longer straight.
            Func<Bitmap, bool> moved = b => Pixels(b, all).All(c => c == Color.Black.ToArgb() || c == Color.White.ToArgb())
                && Enumerable.Range(0, 40).Any(y => b.GetPixel(30, y).R == 0);
            // For Pixelate, the block at (20, 0) holds 20 pixels of the column and 4 of the dot
            // out of 400, and 24 × 255 / 400 rounds down to 15. For Motion Blur, 12 is one white
            // pixel averaged with 20 black ones, 255 / 21. The Sphere check needs more than 30
            // white pixels in the middle 20 × 20, where the unmagnified dot has only 16.
            var effects = new Tuple<Func<Layer, int, EventBase>, Func<Bitmap, bool>>[] {
                // Blocks of 20 pixels in their average colour.
                Tuple.Create<Func<Layer, int, EventBase>, Func<Bitmap, bool>>((l, o) => new EventImagePixelate(l, o),
                    b => Pixels(b, new Rectangle(20, 0, 20, 20)).All(c => c == Color.FromArgb(15, 15, 15).ToArgb())),
                // The column smeared 10 pixels each way along the angle (it ends on pixel 20).
                Tuple.Create<Func<Layer, int, EventBase>, Func<Bitmap, bool>>((l, o) => new EventImageMotionBlur(l, o) { Angle = 0 },
                    b => b.GetPixel(20, 5).R == 12 && b.GetPixel(19, 5).R == 0),
                Tuple.Create<Func<Layer, int, EventBase>, Func<Bitmap, bool>>((l, o) => new EventImageJitter(l, o), moved),
                Tuple.Create<Func<Layer, int, EventBase>, Func<Bitmap, bool>>((l, o) => new EventWaterDrops(l, o), moved),
                Tuple.Create<Func<Layer, int, EventBase>, Func<Bitmap, bool>>((l, o) => new EventWater(l, o), moved),
                // The dot in the middle magnified.
                Tuple.Create<Func<Layer, int, EventBase>, Func<Bitmap, bool>>((l, o) => new EventSphere(l, o), b => White(b, new Rectangle(10, 10, 20, 20)) > 30) };
            Bitmap source = (Bitmap)Globals.Preferences.Images[name];
            foreach (var effect in effects)
            {
                // At t = 0 every effect must reproduce the source exactly, pixel for pixel.
                Assert.Equal(Pixels(source, all), Pixels(Render(effect.Item1, 0), all));
                // The event built with a null layer serves only to name the failing effect in the
                // message.
                Assert.True(effect.Item2(Render(effect.Item1, 1000)), effect.Item1(null, 0).Description);
            }
        }

        [Fact]
        public void BlurAndPixelateChangeTheFrameUnderTheGuideOnlyAndAGuideOfNoSizeOrBlocksOfNoneLeaveIt()
        {
            // One-pixel black and white stripes; the guide covers pixels (0, 0) to (40, 40).
            for (int x = 0; x < 200; x++)
                for (int y = 0; y < 100; y++)
                    events.frame.SetPixel(x, y, x % 2 == 0 ? Color.Black : Color.White);
            // Kept to compare against after the runs and to repaint the frame before the second
            // Pixelate.
            var stripes = (Bitmap)events.frame.Clone();
            // outside is everything right of the guide's 40-pixel width, which no event may touch.
            Rectangle frame = new Rectangle(0, 0, 200, 100), outside = new Rectangle(40, 0, 160, 100);
            // The guide (0,60)-(40,100) lands on pixels (0,0)-(40,40) of the frame, like the image
            // shape above.
            int guide = events.Add(new MediaAreaGuideShape(new PointReal(0, 60), new PointReal(40, 100)), "A");
            // Both corners at (50, 50) give a guide of no size.
            int none = events.Add(new MediaAreaGuideShape(new PointReal(50, 50), new PointReal(50, 50)), "N");
            // Four runs with nothing to do: the blur at its start, both effects on the empty guide
            // even at their end, and Pixelate starting at blocks of 0; after them the frame must
            // still equal the stripes.
            events.Run(new EventBlurAreaGuide(events.layer, guide), 0);
            events.Run(new EventBlurAreaGuide(events.layer, none), 1000);
            events.Run(new EventPixelateAreaGuide(events.layer, none), 1000);
            events.Run(new EventPixelateAreaGuide(events.layer, guide) { NumPixelsStart = 0 }, 0);
            Assert.Equal(Pixels(stripes, frame), Pixels(events.frame, frame));
            events.Run(new EventBlurAreaGuide(events.layer, guide), 1000);
            // Blurring alternating 0 and 255 columns averages to about 127, so neighbours of
            // either colour land in the same band.
            Assert.InRange(events.frame.GetPixel(20, 20).R, 120, 135);
            Assert.InRange(events.frame.GetPixel(21, 20).R, 120, 135);
            // On the stripes again, Pixelate makes blocks of 10 pixels there.
            using (Graphics g = Graphics.FromImage(events.frame))
                g.DrawImageUnscaled(stripes, 0, 0);
            // With NumPixelsStart 2 and NumPixelsEnd 10, the block size at t = 1000 is 10.
            events.Run(new EventPixelateAreaGuide(events.layer, guide) { NumPixelsStart = 2, NumPixelsEnd = 10 }, 1000);
            // (0, 0) and (9, 9) share the first 10 × 10 block.
            Assert.Equal(events.frame.GetPixel(0, 0), events.frame.GetPixel(9, 9));
            // Each block covers five black and five white columns, which average to about 127.
            Assert.InRange(events.frame.GetPixel(5, 35).R, 120, 135);
            // Pixels outside the guide keep their stripes.
            Assert.Equal(Pixels(stripes, outside), Pixels(events.frame, outside));
        }

        [Fact]
        public void ImageEventsKeepTheirSettingsThroughTheirStream()
        {
            Layer l = events.layer;
            foreach (EventImageFilterBase e in new EventImageFilterBase[] { new EventImagePixelate(l, 1), new EventImageJitter(l, 1),
                new EventImageMotionBlur(l, 1) { Angle = -40 }, new EventWaterDrops(l, 1), new EventSphere(l, 1), new EventWater(l, 1), new EventBlurAreaGuide(l, 1) })
            {
                // The two amounts differ and are not whole numbers, so a value that came back
                // swapped or rounded would not equal its original.
                e.AmountStart = 2.5;
                e.AmountEnd = 7.25;
                EventTests.RoundTrip(e, l);
            }
        }
    }
}
