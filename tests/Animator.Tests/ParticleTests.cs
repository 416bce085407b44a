/*
 * Checks the velocity arithmetic of linear drag and how a star field event behaves when drawn
 * frame by frame. The star field test renders every 40 ms with sequential playback on and counts
 * yellow pixels in regions of the frame. It checks where stars appear relative to the area guide
 * and that they die past the movie's right edge. It then checks that a jump back, a scrub without
 * sequential play, and a repeated draw of the same time all give the same field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline;
using VideoTimeline.FlintSharp.Actions;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.TrackItems;
using Xunit;

namespace Animator.Tests
{
    public class ParticleTests
    {
        [Fact]
        public void LinearDragSlowsInProportionAndStops()
        {
            Particle p = new Particle { VelocityX = 10, VelocityY = -20 };
            // A drag of 0.1 over 0.5 s multiplies velocity by 1 - 0.1 * 0.5 = 0.95, so 10 becomes
            // 9.5 and -20 becomes -19.
            new LinearDrag(0.1f).Update(null, p, 0.5f);
            Assert.Equal(9.5f, p.VelocityX, 4);
            Assert.Equal(-19f, p.VelocityY, 4);
            // Here 0.5 * 3 = 1.5 exceeds 1, and the velocity stops at 0 instead of reversing.
            new LinearDrag(0.5f).Update(null, p, 3);
            Assert.Equal(0, p.VelocityX);
            Assert.Equal(0, p.VelocityY);
        }

        static int Yellow(Bitmap b, Rectangle r)
        {
            int n = 0;
            for (int x = r.Left; x < r.Right; x++)
                for (int y = r.Top; y < r.Bottom; y++)
                    n += b.GetPixel(x, y).ToArgb() == Color.Yellow.ToArgb() ? 1 : 0;
            return n;
        }

        [Fact]
        public void StarFieldSendsStarsOfItsShapeFromTheGuideEdgesAndDropsThoseOffScreen()
        {
            // A 640 x 480 movie drawn on an 800 x 480 frame, one world unit a pixel (world Y up);
            // the guide's edges are the pixels x 100..300, y 180..280.
            MediaGlobals.RegisterMediaShapes();
            var cad = new VideoTimeline.MemCad.MemoryCad();
            cad.AddLayer("L", new DBColumnCollection());
            Layer layer = cad.Layers[0];
            // The guide's world Y of 200..300 becomes pixel rows 280..180, because the frame is
            // 480 high.
            layer.AddShape(new MediaAreaGuideShape(new PointReal(100, 200), new PointReal(300, 300)) { Name = "Zone" });
            int star = layer.AddShape(new MediaRoundRectangleShape(new PointReal(0, 0), new PointReal(2, 2)));
            Grapher grapher = new Grapher(96, 96);
            grapher.SetViewPort(new Size(800, 480));
            grapher.SetWindow(new RectReal(0, 0, 800, 480));
            Bitmap frame = new Bitmap(800, 480);
            EventParticleStarField field = null;
            Func<int, Bitmap> render = ms =>
            {
                // In sequential play a single field is reused, so stars carry over between frames.
                // Outside sequential play, every call builds a new field.
                if (field == null || !VideoTimeline.Engine.TimelineGlobals.PlayingSequentially)
                    field = new EventParticleStarField(layer, star) { ZoneAreaGuide = "Zone", VelocityX = 200, ColorInit1 = Color.Yellow, ColorInit2 = Color.Yellow, Duration = 4000 };
                using (Graphics g = Graphics.FromImage(frame))
                {
                    g.Clear(Color.Black);
                    field.Start(new TracksSource(null), new BaseTrackItem(TimeSpan.Zero, TimeSpan.FromSeconds(9), 1), grapher, frame);
                    field.AnimateAt(TimeSpan.FromMilliseconds(ms), g);
                }
                return frame;
            };
            // inside is the guide's interior shrunk away from its edges, and right is everything
            // from x 340 onward.
            Rectangle all = new Rectangle(0, 0, 800, 480), inside = Rectangle.FromLTRB(150, 190, 290, 270), right = Rectangle.FromLTRB(340, 0, 800, 480);
            var counts = new Dictionary<int, int>();
            try
            {
                VideoTimeline.Engine.TimelineGlobals.PlayingSequentially = true;
                for (int ms = 0; ms <= 3000; ms += 40)
                {
                    render(ms);
                    if (ms == 0 || ms == 200 || ms == 1000)
                        counts[ms] = Yellow(frame, all);
                    // At 0.2 s the stars lie on the edges or a little right of them, none inside.
                    if (ms == 200)
                        Assert.Equal(counts[200], Yellow(frame, Rectangle.FromLTRB(90, 176, 350, 284)) - Yellow(frame, inside));
                }
                // At 3 s they have flown right to the movie's edge, where they die.
                Assert.Equal(0, Yellow(frame, Rectangle.FromLTRB(650, 0, 800, 480)));
                Assert.True(Yellow(frame, Rectangle.FromLTRB(400, 0, 640, 480)) > 0);
                // Nothing is drawn left of x 90 or above row 176; stars never move left or up from
                // the guide.
                Assert.Equal(0, Yellow(frame, Rectangle.FromLTRB(0, 0, 90, 480)) + Yellow(frame, Rectangle.FromLTRB(0, 0, 800, 176)));
                Assert.Equal(0, counts[0]);
                // At 0.2 s there is at least one star, but no more than half of the count at 1 s.
                Assert.InRange(counts[200], 1, counts[1000] / 2);
                // A jump back plays the field again up to that time.
                Assert.True(Yellow(render(1000), right) > 0);
                Assert.Equal(counts[1000], Yellow(frame, all));

                VideoTimeline.Engine.TimelineGlobals.PlayingSequentially = false;
                // Without sequential play a new field is simulated up to 1 s, and random emission
                // keeps its count only within 10% of the sequential count.
                Assert.InRange(Yellow(render(1000), all), counts[1000] * 0.9, counts[1000] * 1.1);
                Assert.True(Yellow(frame, right) > 0);
                // Drawn at the same time again, the field is the same, whatever was drawn before.
                int scrubbed = Yellow(frame, all);
                using (Graphics g = Graphics.FromImage(frame))
                {
                    g.Clear(Color.Black);
                    // Start is not called again; the same field redrawn at 1 s gives exactly the
                    // same count.
                    field.AnimateAt(TimeSpan.FromMilliseconds(1000), g);
                }
                Assert.Equal(scrubbed, Yellow(frame, all));
            }
            finally
            {
                // The flag is global, so it is cleared even when an assertion fails.
                VideoTimeline.Engine.TimelineGlobals.PlayingSequentially = false;
            }
        }
    }
}
