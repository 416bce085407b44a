/*
 * Exercises the shape events directly, without the editor window. Each test places named shapes on
 * one in-memory layer and builds an event for a shape's id. It then runs the event at chosen clip
 * times through Run and checks the shape reloaded from the layer, the grapher's view window, or
 * the drawn frame. Run calls Start again before every time, while anything the event itself keeps
 * carries over between calls. A stream round trip checks that every event's settings survive
 * saving and loading through the registry that MediaGlobals fills in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Icm.MediaGis.Core;
using VideoTimeline;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.TrackItems;
using Xunit;

// The program registers the media shapes and events once at its start, replacing the engine's
// own kinds in the registry; tests that use the registry do the same, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Animator.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own layer, grapher and
    /// frame.
    /// </summary>
    public class EventTests
    {
        // A canvas 200 x 100 world units shown one unit a pixel (world Y up), with one layer.
        internal readonly Layer layer;
        internal readonly Grapher grapher = new Grapher(96, 96);
        internal readonly Bitmap frame = new Bitmap(200, 100);

        public EventTests()
        {
            // Runs before any shape is made, so both the layer and CreateShapeEventInstance in
            // RoundTrip know the media kinds.
            MediaGlobals.RegisterMediaShapes();
            // A new in-memory cad for each instance. Its only layer is named L, which is why the
            // clip test names its guides "L,T" and "L,E".
            var cad = new VideoTimeline.MemCad.MemoryCad();
            cad.AddLayer("L", new DBColumnCollection());
            layer = cad.Layers[0];
            // Viewport and window have the same size, giving one world unit per pixel.
            grapher.SetViewPort(new Size(200, 100));
            grapher.SetWindow(new RectReal(0, 0, 200, 100));
        }

        /// <summary>
        /// Names the shape before adding it, since events find their guides and targets by name.
        /// Returns the id the layer gives.
        /// </summary>
        internal int Add(BaseShape s, string name)
        {
            s.Name = name;
            return layer.AddShape(s);
        }

        // Runs the event as the clip does, at each time (ms from the start of the clip).
        internal void Run(EventBase e, params double[] times)
        {
            // One Graphics on the shared frame serves all the times and is disposed after the
            // last.
            using (Graphics g = Graphics.FromImage(frame))
                Run(e, g, times);
        }

        /// <summary>
        /// This overload takes the caller's Graphics so the clip test can go on drawing with the
        /// clip the event set.
        /// </summary>
        void Run(EventBase e, Graphics g, params double[] times)
        {
            foreach (double t in times)
            {
                // Start is called again before every time, with a new sources list and a 9 second
                // bar at zero. The Probe test still sees BeforeStart only once across several
                // times.
                e.Start(new TracksSource(null), new BaseTrackItem(TimeSpan.Zero, TimeSpan.FromSeconds(9), 1), grapher, frame);
                e.AnimateAt(TimeSpan.FromMilliseconds(t), g);
            }
        }

        /// <summary>
        /// Checks centre, size and angle to six decimals. Width is compared against both rotated
        /// width and rotated height, so this only fits square shapes, and degrees are converted to
        /// the radians RotateAngle holds.
        /// </summary>
        internal static void AssertPlaced(BaseShape s, double x, double y, double width, double degrees)
        {
            var m = (IMediaShape)s;
            Assert.Equal(x, s.Bounds.Center.X, 6);
            Assert.Equal(y, s.Bounds.Center.Y, 6);
            Assert.Equal(width, m.RotatedWidth, 6);
            Assert.Equal(width, m.RotatedHeight, 6);
            Assert.Equal(degrees * Math.PI / 180, m.RotateAngle, 6);
        }

        // A 20 x 20 rectangle centred on (20, 20), with a 12 point inside text.
        internal int Box() => Add(new MediaRoundRectangleShape(new PointReal(10, 10), new PointReal(30, 30)), "S");

        [Fact]
        public void TransformToAreaGuideMovesScalesAndTurnsOntoTheGuideOrAlongThePath()
        {
            // Guide 40 x 40, centred on (100, 50) and turned 30 degrees.
            var guide = new MediaAreaGuideShape(new PointReal(80, 30), new PointReal(120, 70)) { RotateAngle = Math.PI / 6 };
            Add(guide, "G");
            // Horizontal path P at y 80, running from x 20 to x 180.
            Add(new MediaAnimationPathShape(new Vector(4) { new PointReal(20, 80), new PointReal(180, 80) }), "P");
            int oid = Box();
            var e = new EventTransformToAreaGuide(layer, oid) { AreaGuide = "G" };
            // Halfway from the box, centred on (20, 20) with size 20 and angle 0, to the guide,
            // centred on (100, 50) with size 40 and angle 30: that gives (60, 35), size 30 and 15
            // degrees.
            Run(e, 0, 500);
            AssertPlaced(layer.LoadShape(oid), 60, 35, 30, 15);
            Run(e, 1000);
            AssertPlaced(layer.LoadShape(oid), 100, 50, 40, 30);
            // Text scales with the shape: doubling the size from 20 to 40 takes the 12 point text
            // to 24.
            Assert.Equal(24, ((MediaRoundRectangleShape)layer.LoadShape(oid)).TextShape.FontHeightInPoints, 4);

            // A new box is used, since the first one has been moved.
            oid = Box();
            e = new EventTransformToAreaGuide(layer, oid) { AreaGuide = "G", FollowPath = true, AnimationPath = "P", ApplyScale = false, ApplyRotate = false };
            Run(e, 0);
            // At 0 the box sits on the path's start, (20, 80), with its size and angle unchanged.
            AssertPlaced(layer.LoadShape(oid), 20, 80, 20, 0);
            Run(e, 500);
            // Halfway along the path, from x 20 to x 180, is x 100.
            AssertPlaced(layer.LoadShape(oid), 100, 80, 20, 0);
        }

        [Fact]
        public void TransformToPolygonGuideMovesScalesAndTurnsOntoTheGuide()
        {
            // A 40 x 40 square turned 30 degrees about (100, 50).
            var square = new Vector(4);
            // Corners at 225, 315, 45 and 135 degrees, each turned 30 more, at radius sqrt(800)
            // (half the diagonal of a 40 square) from (100, 50).
            foreach (double a in new[] { 225, 315, 45, 135 })
            {
                double r = (a + 30) * Math.PI / 180;
                square.Add(new PointReal(100 + Math.Sqrt(800) * Math.Cos(r), 50 + Math.Sqrt(800) * Math.Sin(r)));
            }
            Add(new MediaPolygonGuideShape(square), "G");
            int oid = Box();
            var e = new EventTransformToPolygonGuide(layer, oid) { PolygonGuide = "G" };
            Run(e, 0, 500);
            AssertPlaced(layer.LoadShape(oid), 60, 35, 30, 15);
            // 1040 lies past the end and leaves the shape where 1000 put it.
            Run(e, 1000, 1040);
            AssertPlaced(layer.LoadShape(oid), 100, 50, 40, 30);
        }

        [Fact]
        public void GaussianBlurRadiusGrowsWithThePosition()
        {
            // Image and video shapes both carry filter parameters, and the blur acts on each.
            foreach (BaseShape shape in new BaseShape[] { new MediaImageShape(), new MediaVideoShape() })
            {
                int oid = Add(shape, "I");
                var blur = new EventImageGaussianBlur(layer, oid);
                blur.ParamsStart.Radius = 2;
                blur.ParamsEnd.Radius = 10;
                foreach (int t in new[] { 0, 500, 1000 })
                {
                    Run(blur, t);
                    BaseShape s = layer.LoadShape(oid);
                    // Read back from the reloaded shape, and cast according to the shape's own
                    // kind.
                    var p = (GaussianBlurParams)(s is MediaImageShape ? ((MediaImageShape)s).ImageFilterParams : ((MediaVideoShape)s).ImageFilterParams);
                    // Radius goes from 2 to 10 over 1000 ms. With integer division, 2 + t / 125
                    // gives 2, 6 and 10 at 0, 500 and 1000.
                    Assert.Equal(2 + t / 125, p.Radius);
                }
            }
        }

        [Fact]
        public void ZoomSequenceMovesTheViewFromShapeToShape()
        {
            // Area guide A spans (20, 20) to (60, 50). The box, named S, spans (10, 10) to (30,
            // 30).
            Add(new MediaAreaGuideShape(new PointReal(20, 20), new PointReal(60, 50)), "A");
            var e = new EventZoomSequence(layer, Box()) { InitialZoomShapeName = "A" };
            e.Sequence.Add(new SequenceItem { Effect = SequenceTargetZoom.ZoomToShape, ShapeName = "S", TransitionDuration = TimeSpan.FromSeconds(1) });
            e.Sequence.Add(new SequenceItem { Effect = SequenceTargetZoom.ZoomToFullStage, TransitionDuration = TimeSpan.FromSeconds(1) });
            e.CalcDuration();
            Run(e, 500);
            // Halfway from A (20, 20, 60, 50) to S (10, 10, 30, 30) gives (15, 15, 45, 40).
            Assert.Equal(new RectReal(15, 15, 45, 40), grapher.CurrentParams.VisualWindow);
            Run(e, 1000);
            Assert.Equal(new RectReal(10, 10, 30, 30), grapher.CurrentParams.VisualWindow);
            Run(e, 2000);
            // The full stage here is 640 x 480, not the 200 x 100 window set in the constructor.
            Assert.Equal(new RectReal(0, 0, 640, 480), grapher.CurrentParams.VisualWindow);
            // Back in the first segment, the view starts again from the initial shape.
            Run(e, 500);
            Assert.Equal(new RectReal(15, 15, 45, 40), grapher.CurrentParams.VisualWindow);
        }

        [Fact]
        public void ChangePropertySetsTheNamedPropertyOnceTheEventRuns()
        {
            int oid = Box();
            // Each entry is a property name and the text a dialog would store. "penlinestyle" in
            // lower case checks that the name is matched without regard to case, since Dash is
            // asserted below.
            var values = new Dictionary<string, string> { { "PenColor", "-65536" }, { "penlinestyle", "1" }, { "FillStyle", "2" },
                { "BrushColor2", "-16776961" }, { "IsVisible", "False" }, { "Text", "Hi" } };
            foreach (var kv in values)
            {
                var e = new EventChangeProperty(layer, oid) { PropertyName = kv.Key, PropertyValue = kv.Value, Delay = 100 };
                // At 50 ms, before the 100 ms delay, nothing is set yet. The pen is therefore
                // still black while the PenColor entry runs, and red for every entry after it.
                Run(e, 50);
                Assert.Equal((kv.Key == "PenColor" ? Color.Black : Color.Red).ToArgb(), layer.LoadShape(oid).PenStyle.Color.ToArgb());
                // At 100 ms the delay has passed and the value is applied.
                Run(e, 100);
            }
            var s = (MediaRoundRectangleShape)layer.LoadShape(oid);
            Assert.Equal(Color.Red.ToArgb(), s.PenStyle.Color.ToArgb());
            Assert.Equal(LineStyle.Dash, s.PenStyle.Style);
            Assert.Equal(FillStyle.LinearGradient, s.BrushStyle.Style);
            Assert.Equal(Color.Blue.ToArgb(), s.BrushStyle.QuickGradientParameters.ToColor.ToArgb());
            Assert.False(s.Visible);
            Assert.Equal("Hi", s.TextShape.Text);
        }

        [Fact]
        public void ClipRegionClipsTheDrawingToTheNamedGuide()
        {
            // World Y points up, so this triangle covers the pixels where y is at least x. (10,
            // 50) is inside it and (90, 50) outside.
            Add(new MediaPolygonGuideShape(new Vector(4) { new PointReal(0, 100), new PointReal(100, 100), new PointReal(0, 0) }), "T");
            var ellipse = new MediaEllipseGuideShape();
            // The ellipse fills the box from (120, 20) to (180, 80): its centre is (150, 50) and
            // its radius 30. (125, 25) lies in the box's corner but outside the ellipse.
            ellipse.Points[0] = new PointReal(120, 20);
            ellipse.Points[1] = new PointReal(180, 80);
            Add(ellipse, "E");
            int oid = Box();
            // The guide, a pixel inside it and one outside.
            foreach (var c in new[] { Tuple.Create("L,T", new Point(10, 50), new Point(90, 50)), Tuple.Create("L,E", new Point(150, 50), new Point(125, 25)) })
            {
                using (Graphics g = Graphics.FromImage(frame))
                {
                    // Clear, then run the event, which sets the clip on this Graphics, then fill
                    // red. Only the guide's area turns red.
                    g.Clear(Color.White);
                    Run(new EventClipRegion(layer, oid) { ClippingShapeName = c.Item1 }, g, 0);
                    g.FillRectangle(Brushes.Red, 0, 0, 200, 100);
                }
                Assert.Equal(Color.Red.ToArgb(), frame.GetPixel(c.Item2.X, c.Item2.Y).ToArgb());
                Assert.Equal(Color.White.ToArgb(), frame.GetPixel(c.Item3.X, c.Item3.Y).ToArgb());
            }
        }

        [Fact]
        public void AnimateMovesTheShapeAlongItsPath()
        {
            // Path length 160: a 100-unit leg to the right, then 60 up.
            Add(new MediaAnimationPathShape(new Vector(4) { new PointReal(20, 20), new PointReal(120, 20), new PointReal(120, 80) }), "P");
            int oid = Box();
            var e = new EventAnimate(layer, oid) { AnimationPath = "P", FollowPathAngle = true };
            Run(e, 0);
            AssertPlaced(layer.LoadShape(oid), 20, 20, 20, 0);
            // 750 ms into a one second run is 120 units along the path: the 100-unit first leg
            // plus 20 up the second. That places the shape at (120, 40), turned 90 degrees to the
            // second leg.
            Run(e, 750);
            AssertPlaced(layer.LoadShape(oid), 120, 40, 20, 90);
            // FollowPathAngle is off here, so the 90 degrees left by the first event remain while
            // the reversed run ends on the path's start, (20, 20).
            e = new EventAnimate(layer, oid) { AnimationPath = "P", Reverse = true, t1 = 0.5, t2 = 1 };
            Run(e, 1000);
            AssertPlaced(layer.LoadShape(oid), 20, 20, 20, 90);
        }

        /// <summary>
        /// Records, in order, the hooks that EventBase calls, along with the time and eased
        /// position Update receives.
        /// </summary>
        class Probe : EventBase
        {
            public readonly List<string> Calls = new List<string>();
            public Probe(Layer layer) : base(layer, 0) { }
            protected override string GetDescription() => "Probe";
            public override void BeforeStart() => Calls.Add("start");
            public override void AfterFinish() => Calls.Add("end");
            public override void Update(TimeSpan ts, double position, Graphics graphics) =>
                Calls.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", ts.TotalMilliseconds, position));
        }

        [Fact]
        public void AnimateAtWaitsForTheDelayEasesThePositionAndFinishesOnce()
        {
            // Delay 100 with EaseInQuad. At 50 nothing happens; at 100 start and 0; at 600, half
            // way, 0.5 squared is 0.25; at 1100, 1 and end. At 1300 Update still runs at 1, but
            // end is not repeated.
            var e = new Probe(layer) { Delay = 100, EasingFunction = EasingFunction.EaseInQuad };
            Run(e, 50, 100, 600, 1100, 1300);
            Assert.Equal(new[] { "start", "0:0", "500:0.25", "1000:1", "end", "1200:1" }, e.Calls);
            // Reverse easing runs the position from 1 to 0. At 250 ms the position is 0.75; at
            // 2000, past the end, it is 0, followed by end.
            e = new Probe(layer) { EasingFunction = EasingFunction.Reverse };
            Run(e, 250, 2000);
            Assert.Equal(new[] { "start", "250:0.75", "2000:0", "end" }, e.Calls);
        }

        /// <summary>
        /// Writes the event's index before its body. This is the layout RoundTrip reads back to
        /// choose the class.
        /// </summary>
        internal static byte[] Bytes(EventBase e)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write(e.EventIndex);
            e.SaveToStream(w);
            return m.ToArray();
        }

        [Fact]
        public void EventsKeepTheirSettingsThroughTheirStreamAndNameTheShapesTheyUse()
        {
            var blur = new EventImageGaussianBlur(layer, 1);
            blur.ParamsStart.Radius = 3;
            blur.ParamsEnd.Radius = 9;
            var zoom = new EventZoomSequence(layer, 1) { InitialZoomShapeName = "Z" };
            zoom.Sequence.Add(new SequenceItem { Effect = SequenceTargetZoom.ZoomToFullStage, ShapeName = "Q", TransitionDuration = TimeSpan.FromSeconds(2) });
            // Each event, with the name of a shape it uses.
            var events = new (EventBase, string)[] {
                (new EventTransformToAreaGuide(layer, 1) { AreaGuide = "G", FollowPath = true, AnimationPath = "P", ApplyMove = false, AnimationType = AnimationType.FlyToObjectPosition }, "P"),
                (new EventTransformToPolygonGuide(layer, 1) { PolygonGuide = "L.G" }, "l.g"), (new EventClipRegion(layer, 1) { ClippingShapeName = "L,E" }, "L,E"),
                (new EventAnimate(layer, 1) { AnimationPath = "P", AnimationType = AnimationType.FlyFromObjectPosition, AutoShowObject = true, FollowPathAngle = true,
                    Reverse = true, t1 = 0.25, t2 = 0.75 }, "P"),
                (new EventChangeProperty(layer, 1) { PropertyName = "Text", PropertyValue = "Hi" }, null),
                (new EventPixelateAreaGuide(layer, 1) { NumPixelsStart = 3, NumPixelsEnd = 7 }, null), (blur, null), (zoom, "z"),
                (new EventParticleStarField(layer, 1) { ColorInit1 = Color.Red, ColorInit2 = Color.Blue, VelocityX = 5, VelocityY = -7,
                    RunAhead = 1500, ZoneAreaGuide = "Zone", CompositeOperation = "lighter", ParticleType = ParticleType.Image }, "zone") };
            // Events paired with null are asked about "G", which none of them uses.
            foreach (var (e, name) in events)
                Assert.Equal(name != null, RoundTrip(e, layer).HasReference(name ?? "G"));
        }

        // The event, with its base settings changed, saved and loaded back through the registry.
        internal static EventBase RoundTrip(EventBase e, Layer layer)
        {
            // Base settings are moved off their defaults so that the comparisons below cover them
            // too.
            e.Enabled = false;
            e.Delay = 250.5;
            e.Duration = 2000;
            e.EasingFunction = EasingFunction.Bounce;
            byte[] data = Bytes(e);
            var r = new BinaryReader(new MemoryStream(data));
            // The index read first picks the event class from the registry, for shape id 1.
            EventBase copy = MediaGlobals.CreateShapeEventInstance(r.ReadInt32(), layer, 1);
            copy.LoadFromStream(r);
            // Loading must consume exactly the bytes that were written.
            Assert.Equal(data.Length, r.BaseStream.Position);
            Assert.IsType(e.GetType(), copy);
            // Saving the copy must give the same bytes, which also covers reference-typed settings
            // that the property loop skips.
            Assert.Equal(data, Bytes(copy));
            // Colours are compared by ARGB, since Color equality also compares how the colour was
            // named.
            Func<object, object> value = v => v is Color ? ((Color)v).ToArgb() : v;
            foreach (var p in e.GetType().GetProperties().Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string)))
                Assert.Equal(value(p.GetValue(e)), value(p.GetValue(copy)));
            return copy;
        }

        [Fact]
        public void CanvasColourKeepsItsAlphaInADecimalCommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // In de-DE a fractional alpha is formatted with a decimal comma, and the round trip
            // must still give back 128.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Color c = MediaGlobals.GetColorFromHtml5CanvasColor(MediaGlobals.GetHtml5CanvasColor(Color.FromArgb(128, 255, 0, 0)));
                Assert.Equal(Color.FromArgb(128, 255, 0, 0).ToArgb(), c.ToArgb());
            }
            finally
            {
                // Restores the thread's culture even if the assertion fails, since the tests share
                // the thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
