/*
 * Plays each particle event of the media-draw library frame by frame and checks where its yellow
 * pixels land. Each test puts a particle shape and, where one is needed, a guide named "Zone" on a
 * single in-memory layer. Play then renders the event every 40 ms with sequential playback
 * switched on and samples the frames at the asked times. Yellow reads the pixels back, and Bounds,
 * Spread and AssertInside measure them. The last two tests build counters and initializers
 * directly on an Emitter, and pass every kind of event through EventTests.RoundTrip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Icm.MediaGis.Core;
using VideoTimeline;
using VideoTimeline.Engine;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.CustomParticles;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.TrackItems;
using Xunit;

namespace Animator.Tests
{
    public class ParticleEventTests
    {
        // The 640 x 480 movie on a 640 x 480 frame, one world unit a pixel (world Y up); all
        // positions below are frame pixels. The particles are drawn yellow on black.
        readonly Layer layer;
        /// <summary>
        /// The grapher and the frame are shared by every render in a test, so each frame is cleared
        /// before it is drawn.
        /// </summary>
        readonly Grapher grapher = new Grapher(96, 96);
        readonly Bitmap frame = new Bitmap(640, 480);
        /// <summary>
        /// The oid of a 9-pixel yellow square that the particle events draw as their particle.
        /// </summary>
        readonly int star;

        public ParticleEventTests()
        {
            MediaGlobals.RegisterMediaShapes();
            var cad = new VideoTimeline.MemCad.MemoryCad();
            cad.AddLayer("L", new DBColumnCollection());
            layer = cad.Layers[0];
            grapher.SetViewPort(new Size(640, 480));
            grapher.SetWindow(new RectReal(0, 0, 640, 480));
            star = Box(20, 20, 9);
        }

        // A yellow square of that size centred on (x, y).
        int Box(int x, int y, int size)
        {
            // Frame pixels are turned into world coordinates by flipping y against 480. For
            // example, Box(320, 240, 40) gives world corners (300, 220) and (340, 260), which
            // cover pixels 300..340 and 220..260.
            var s = new MediaRoundRectangleShape(new PointReal(x - size / 2.0, 480 - y - size / 2.0), new PointReal(x + size / 2.0, 480 - y + size / 2.0));
            s.PenStyle.Color = s.BrushStyle.Color = Color.Yellow;
            return layer.AddShape(s);
        }

        /// <summary>
        /// The rectangle's pixel bottom becomes the world minimum Y, so FromLTRB(100, 50, 300, 80)
        /// becomes world (100, 400)-(300, 430). Events find the guide through its name, "Zone".
        /// </summary>
        void Guide(Rectangle r) => layer.AddShape(new MediaAreaGuideShape(new PointReal(r.Left, 480 - r.Bottom), new PointReal(r.Right, 480 - r.Top)) { Name = "Zone" });

        // Plays e as the clip plays it sequentially, a frame every 40 ms, up to the last time
        // asked, and gives the yellow pixels of the frames at the times asked.
        List<Point>[] Play(EventBase e, params int[] at)
        {
            var found = new List<Point>[at.Length];
            // Sequential play lets the event carry its particles from one frame to the next. The
            // flag is global, so the finally block always clears it again.
            TimelineGlobals.PlayingSequentially = true;
            try
            {
                // The asked times must be ascending multiples of 40. Otherwise ms skips past one
                // of them and the loop never meets its end condition.
                for (int ms = 0, i = 0; i < at.Length; ms += 40)
                {
                    Render(e, ms);
                    if (ms == at[i])
                        found[i++] = Yellow();
                }
            }
            finally
            {
                TimelineGlobals.PlayingSequentially = false;
            }
            return found;
        }

        void Render(EventBase e, int ms)
        {
            using (Graphics g = Graphics.FromImage(frame))
            {
                // Clearing to black means the only yellow pixels are the particles this frame
                // drew.
                g.Clear(Color.Black);
                // Start is called with a new track item running from 0 to 9 s on every frame, so
                // Render can also be called on its own to jump straight to a time.
                e.Start(new TracksSource(null), new BaseTrackItem(TimeSpan.Zero, TimeSpan.FromSeconds(9), 1), grapher, frame);
                e.AnimateAt(TimeSpan.FromMilliseconds(ms), g);
            }
        }

        List<Point> Yellow()
        {
            // The locked format is 32bpp ARGB, so each int is one pixel and can be compared
            // directly with Color.ToArgb.
            BitmapData d = frame.LockBits(new Rectangle(0, 0, 640, 480), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var argb = new int[640 * 480];
            Marshal.Copy(d.Scan0, argb, 0, argb.Length);
            frame.UnlockBits(d);
            // A flat index i maps to (i % 640, i / 640); index 1285, for example, is pixel (5, 2).
            return Enumerable.Range(0, argb.Length).Where(i => argb[i] == Color.Yellow.ToArgb()).Select(i => new Point(i % 640, i / 640)).ToList();
        }

        /// <summary>
        /// Right and bottom are exclusive, hence the +1: a single pixel at (5, 2) gives a 1 x 1
        /// rectangle.
        /// </summary>
        static Rectangle Bounds(List<Point> ps) =>
            Rectangle.FromLTRB(ps.Min(p => p.X), ps.Min(p => p.Y), ps.Max(p => p.X) + 1, ps.Max(p => p.Y) + 1);

        /// <summary>
        /// The mean distance of the pixels from (x, y), which grows as particles fly apart and
        /// shrinks as they gather.
        /// </summary>
        static double Spread(List<Point> ps, double x, double y) => ps.Average(p => Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y)));

        static void AssertInside(Rectangle r, List<Point> ps)
        {
            // This guard is needed because Assert.All passes on an empty list.
            Assert.NotEmpty(ps);
            Assert.All(ps, p => Assert.True(r.Contains(p), p + " outside " + r));
        }

        [Fact]
        public void ExplodeBreaksTheShapeIntoSquaresFlyingApartAndImplodeBringsThemTogether()
        {
            var shape = new Rectangle(300, 220, 40, 40);
            // A 40-pixel box centred on (320, 240), which covers exactly the rectangle named
            // shape.
            int oid = Box(320, 240, 40);
            List<Point>[] e = Play(new EventExplodeImage(layer, oid) { BlockSize = 4, Speed = 200 }, 200, 600);
            // At 0.2 s the pieces stay within 125 px of the shape, some are already outside it,
            // and their mean x is still near the centre.
            AssertInside(Rectangle.Inflate(shape, 125, 125), e[0]);
            Assert.Contains(e[0], p => !shape.Contains(p));
            Assert.InRange(e[0].Average(p => p.X), 310, 330);
            // Between 0.2 s and 0.6 s the mean distance from the centre grows by more than 40 px.
            Assert.True(Spread(e[1], 320, 240) > Spread(e[0], 320, 240) + 40);

            List<Point>[] i = Play(new EventImplodeImage(layer, oid) { BlockSize = 4, Speed = 200 }, 400, 800, 1000, 1200);
            Assert.True(Spread(i[0], 320, 240) > Spread(i[1], 320, 240) + 40);
            AssertInside(Rectangle.Inflate(shape, 3, 3), i[2]);
            // The gathered pieces sit within 3 px of the shape by 1 s and cover more than 800 of
            // its 1600 pixels. They stay unchanged at 1.2 s.
            Assert.True(i[2].Count > 800);
            Assert.Equal(i[2], i[3]);
        }

        [Fact]
        public void SnowFallsFromTheGuideTopEdgeDriftingWithTheWind()
        {
            // The guide covers pixels x 100..300 and y 50..80, and the flakes start from its top
            // edge.
            Guide(Rectangle.FromLTRB(100, 50, 300, 80));
            Func<EventParticleSnow> snow = () => new EventParticleSnow(layer, star) { ZoneAreaGuide = "Zone", Rate = 40, Speed = 100, Wind = 100, ColorInit1 = Color.Yellow, ColorInit2 = Color.Yellow };
            List<Point>[] f = Play(snow(), 400, 1600);
            // By 1.6 s no flake is more than 10 px left of the guide or above it, while the wind
            // lets them spread right as far as x 520.
            AssertInside(Rectangle.FromLTRB(90, 40, 520, 480), f[1]);
            // Between 0.4 s and 1.6 s both the mean y and the mean x grow by more than 20 px, so
            // the flakes fall and drift right.
            Assert.True(f[1].Average(p => p.Y) > f[0].Average(p => p.Y) + 20);
            Assert.True(f[1].Average(p => p.X) > f[0].Average(p => p.X) + 20);
            // Scrubbing to a time runs the snow up to it.
            Render(snow(), 1600);
            Assert.InRange(Yellow().Count, f[1].Count * 0.9, f[1].Count * 1.1);
        }

        [Fact]
        public void FireworksBurstAtAPointOfTheGuideSpreadFallAndGoOut()
        {
            Guide(Rectangle.FromLTRB(200, 100, 440, 200));
            // One burst of 40 particles every 2000 ms, each living 800 ms.
            var e = new EventParticleFireworks(layer, star) { ZoneAreaGuide = "Zone", Period = 2000, Quantity = 40, Speed = 150, Lifetime = 800, ColorInit1 = Color.Yellow, ColorInit2 = Color.Yellow };
            List<Point>[] f = Play(e, 40, 760, 840);
            Rectangle burst = Bounds(f[0]);
            // At 40 ms the burst is under 25 px wide and lies within 10 px of the guide.
            Assert.InRange(burst.Width, 1, 25);
            Assert.True(Rectangle.Inflate(Rectangle.FromLTRB(200, 100, 440, 200), 10, 10).Contains(burst));
            // At 760 ms the burst is wider than 100 px, and its mean y has moved more than 5 px
            // down.
            Assert.True(Bounds(f[1]).Width > 100);
            Assert.True(f[1].Average(p => p.Y) > f[0].Average(p => p.Y) + 5);
            // By 840 ms the 800 ms lifetime has passed and the next burst is not due until 2000
            // ms, so the frame is empty.
            Assert.Empty(f[2]);
        }

        [Fact]
        public void SparksFlyEveryWayFromTheGuideMiddleAndDieOut()
        {
            // The guide covers x 300..340 and y 200..240, so its middle is (320, 220).
            Guide(Rectangle.FromLTRB(300, 200, 340, 240));
            var e = new EventParticleSpark(layer, star) { ZoneAreaGuide = "Zone", Rate = 150, Speed = 300, Lifetime = 500, ColorInit1 = Color.Yellow, ColorInit2 = Color.Yellow };
            List<Point> f = Play(e, 1000)[0];
            AssertInside(Rectangle.FromLTRB(170, 90, 470, 390), f);
            // Pixels left of 280, right of 360 and above 200 show the sparks leaving the middle in
            // every direction.
            Assert.Contains(f, p => p.X < 280);
            Assert.Contains(f, p => p.X > 360);
            Assert.Contains(f, p => p.Y < 200);
        }

        [Fact]
        public void FountainSpraysUpFromTheGuideBottomEdgeAndFallsBack()
        {
            // The guide's bottom edge is pixel row 400, between x 300 and 340.
            Guide(Rectangle.FromLTRB(300, 300, 340, 400));
            var e = new EventParticleFountain(layer, star) { ZoneAreaGuide = "Zone", Rate = 100, Speed = 300, Spread = 15, Gravity = 300, ColorInit1 = Color.Yellow, ColorInit2 = Color.Yellow };
            List<Point>[] f = Play(e, 1000, 2400);
            // At 1 s the drops reach at most a few pixels below that edge.
            AssertInside(Rectangle.FromLTRB(210, 230, 430, 406), f[0]);
            // A drop above row 280 has risen at least 120 px from the bottom edge.
            Assert.Contains(f[0], p => p.Y < 280);
            // By 2.4 s some drops have fallen back below row 420, past the edge they started from.
            Assert.Contains(f[1], p => p.Y > 420);
        }

        [Fact]
        public void TweenToZoneGathersScatteredParticlesIntoTheGuideAtTheEnd()
        {
            var zone = Rectangle.FromLTRB(400, 300, 480, 360);
            Guide(zone);
            var e = new EventParticleTweenToZone(layer, star) { ZoneAreaGuide = "Zone", Count = 100, Speed = 300, ColorInit1 = Color.Yellow, ColorInit2 = Color.Yellow };
            List<Point>[] f = Play(e, 200, 1000, 1400);
            // At 0.2 s more than half the particles are outside the zone, so they start scattered.
            Assert.True(f[0].Count(p => !zone.Contains(p)) > f[0].Count / 2);
            AssertInside(Rectangle.Inflate(zone, 5, 5), f[1]);
            // By 1 s every particle is within 5 px of the zone, and the frame at 1.4 s is
            // identical, so gathered particles stay put.
            Assert.Equal(f[1], f[2]);
        }

        [Fact]
        public void JsParticlesTakeTheirVelocityAndColourFromTheScript()
        {
            Guide(Rectangle.FromLTRB(100, 100, 140, 140));
            // The initial colour is blue, and the script sets the ARGB of opaque yellow, so every
            // yellow pixel is a particle the script has run on.
            var e = new EventJsParticles(layer, star) { ZoneAreaGuide = "Zone", Rate = 50, ColorInit1 = Color.Blue, ColorInit2 = Color.Blue,
                Script = "function update(p, dt) { p.VelocityX = 100; p.VelocityY = 0; p.Color = 0xFFFFFF00; }" };
            List<Point> f = Play(e, 1000)[0];
            // The script's velocity is 100 along x and 0 along y. Particles therefore stay in the
            // guide's rows, give or take 5 px, and move only right, up to x 245.
            AssertInside(Rectangle.FromLTRB(95, 95, 245, 145), f);
            Assert.Contains(f, p => p.X > 190);
        }

        [Fact]
        public void CustomParticlesRunTheCounterAndInitializersTheUserPutTogether()
        {
            // The source box is centred on pixel (200, 200) and also serves as the particle's
            // drawn shape.
            int oid = Box(200, 200, 9);
            var e = new EventCustomParticles(layer, oid);
            e.Counter.Id = CounterId.Blast;
            e.Counter.Max = 60;
            e.Initializers.Add(new InitializerInfo { Id = InitializerId.Position, Zone = { Id = ZoneId.Point, X = 100 } });
            e.Initializers.Add(new InitializerInfo { Id = InitializerId.Velocity, Zone = { Id = ZoneId.Disc, OuterRadius = 200, InnerRadius = 150 } });
            e.Initializers.Add(new InitializerInfo { Id = InitializerId.Lifetime, Min = 0.5f, Max = 0.5f });
            e.Initializers.Add(new InitializerInfo { Id = InitializerId.ColorInit, Color1 = Color.Yellow, Color2 = Color.Yellow });
            List<Point>[] f = Play(e, 40, 400, 520);
            // At 40 ms the blast sits around (300, 200), 100 px right of the source box, which is
            // where the X = 100 point zone puts it.
            AssertInside(Rectangle.FromLTRB(287, 187, 314, 214), f[0]);
            // Speeds of 150 to 200 for 0.4 s carry particles 60 to 80 px out, inside the 50..90
            // ring checked here.
            Assert.All(f[1], p => Assert.InRange(Math.Sqrt((p.X - 300) * (p.X - 300) + (p.Y - 200) * (p.Y - 200)), 50, 90));
            Assert.True(f[1].Count > 100);
            // With a lifetime of 0.5 s, every particle is gone by 0.52 s.
            Assert.Empty(f[2]);
        }

        [Fact]
        public void CustomCountersAndInitializersDoWhatTheirKindSays()
        {
            // Particles emitted by 0.53 s and by 2.13 s, with Min 0, Max 20 and Period 1.
            var counts = new Dictionary<CounterId, int[]> { { CounterId.Blast, new[] { 20, 20 } }, { CounterId.Pulse, new[] { 20, 60 } },
                { CounterId.SineCounter, new[] { 8, 21 } }, { CounterId.TimePeriod, new[] { 10, 20 } }, { CounterId.ZeroCounter, new[] { 0, 0 } } };
            foreach (var c in counts)
            {
                var emitter = new Emitter { Counter = new CounterInfo { Id = c.Key, Min = 0, Max = 20, Period = 1 }.CreateCounter() };
                emitter.Start();
                // Each RunAhead call adds time, so the second call reaches 0.53 + 1.6 = 2.13 s.
                // Pulse, for example, emits 20 at 0, 1 and 2 s, which gives 60.
                emitter.RunAhead(0.53f, 25);
                Assert.Equal(c.Value[0], emitter.Particles.Count);
                emitter.RunAhead(1.6f, 25);
                Assert.Equal(c.Value[1], emitter.Particles.Count);
            }
            var p = new Particle { VelocityY = 5 };
            // Every initializer has Min and Max equal to 0.5, and all of them act on the same
            // particle in turn.
            foreach (InitializerId id in new[] { InitializerId.AlphaInit, InitializerId.ColorRotateInit, InitializerId.Rotation, InitializerId.RotateVelocity })
                new InitializerInfo { Id = id, Min = 0.5f, Max = 0.5f }.CreateInitializer(PointF.Empty).Initialize(new Emitter(), p);
            // Half opaque; the hue half a degree from red; half a degree from the way down.
            Assert.Equal(0x80FF0200u, p.Color);
            Assert.Equal(90.5f, p.Rotation, 4);
            Assert.Equal(0.5f, p.AngularVelocity);
        }

        [Fact]
        public void ParticleEventsKeepTheirSettingsThroughTheirStream()
        {
            var custom = new EventCustomParticles(layer, 1) { AccelerationX = 1, AccelerationY = 2, Drag = 0.5f, ParticleType = ParticleType.Star };
            custom.Counter.Id = CounterId.ImageCounter;
            var multi = new InitializerInfo { Id = InitializerId.Velocity, Min = 1, Max = 2, Color1 = Color.Red, Zone = { Id = ZoneId.MultiZone } };
            // The multi-zone holds one disc-sector sub-zone with every field set, so the nested
            // zone list goes through the stream too.
            multi.Zone.Zones.Add(new ZoneInfo { Id = ZoneId.DiscSector, X = 3, Y = 4, X2 = 5, Y2 = 6, OuterRadius = 7, InnerRadius = 8, MinAngle = 9, MaxAngle = 10 });
            custom.Initializers.Add(new InitializerInfo { Id = InitializerId.RotationAbsolute });
            custom.Initializers.Add(multi);
            var events = new EventBase[] { custom,
                new EventExplodeImage(layer, 1) { BlockSize = 3, Speed = 7, ParticleType = ParticleType.Image },
                new EventImplodeImage(layer, 1) { BlockSize = 5, Speed = 9 },
                new EventParticleSnow(layer, 1) { Rate = 1, Speed = 2, Wind = -3, ZoneAreaGuide = "G", ColorInit1 = Color.Red, ColorInit2 = Color.Blue, ParticleType = ParticleType.Star },
                new EventParticleFireworks(layer, 1) { Period = 1, Quantity = 2, Speed = 3, Lifetime = 4, ZoneAreaGuide = "G" },
                new EventParticleSpark(layer, 1) { Rate = 1, Speed = 2, Lifetime = 3 },
                new EventParticleFountain(layer, 1) { Rate = 1, Speed = 2, Spread = 3, Gravity = 4 },
                new EventParticleTweenToZone(layer, 1) { Count = 1, Speed = 2 },
                new EventJsParticles(layer, 1) { Rate = 1, Script = "function update(p, dt) { }" } };
            foreach (EventBase e in events)
                EventTests.RoundTrip(e, layer);
            // The snow event's guide is named "G", and the lookup for "g" still finds it, so
            // references match regardless of case.
            Assert.True(events[3].HasReference("g"));
        }
    }
}
