/*
 * Tests the animator clip and its own MemoryCad canvas. The areas covered are shape naming and
 * renaming, events kept as bytes in each shape's Events column, saving and reopening through the
 * timeline document, rendering of frames with their events and clipping guides, the particle cache
 * across sequential frames, the clip's drawing on the timeline, and the easing curves. The static
 * helpers Clip, SetEvents, Render and At are shared with other test classes. SetEvents positions a
 * layer on one shape and then releases it. Render and At read a frame in world units, with Y
 * upward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Animator.MediaDrawEditor;
using Icm.MediaGis.Core;
using VideoTimeline;
using VideoTimeline.Engine;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MemCad;
using VideoTimeline.TrackItems;
using VideoTimeline.TracksCore;
using Xunit;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    public class AnimatorClipTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so registration runs before each one.
        /// </summary>
        public AnimatorClipTests()
        {
            MediaGlobals.RegisterMediaShapes();
        }

        /// <summary>
        /// A ten-second clip starting at zero. All Render times in these tests, up to 1100 ms, fall
        /// within it.
        /// </summary>
        internal static AnimatorTrackItem Clip() => new AnimatorTrackItem("Clip", TimeSpan.Zero, TimeSpan.FromSeconds(10), 1);

        /// <summary>
        /// Go puts the layer on the shape's row so that SaveShapeEvents writes to it. CancelFilter
        /// then returns the layer to all its rows, so later AddShape, LoadShape and Go calls see
        /// every shape.
        /// </summary>
        internal static void SetEvents(Layer layer, int oid, params EventBase[] events)
        {
            layer.Go(oid);
            AnimatorTrackItem.SaveShapeEvents(layer, events.ToList());
            layer.CancelFilter();
        }

        /// <summary>
        /// The color is stored as the text of its ARGB integer. With Delay 500 the change is
        /// expected to show at 1000 ms but not at 0 ms, and the enumerator test reads this 500 back
        /// as Delay.
        /// </summary>
        static EventChangeProperty ToColor(Layer layer, int oid, Color color) =>
            new EventChangeProperty(layer, oid) { PropertyName = "BrushColor1", PropertyValue = color.ToArgb().ToString(), Delay = 500 };

        // A frame of 200 x 100 pixels showing the canvas one unit a pixel (world Y up).
        internal static Bitmap Render(AnimatorTrackItem item, double ms, int trackno = 0)
        {
            var bmp = new Bitmap(200, 100);
            var grapher = new Grapher(96, 96);
            grapher.SetViewPort(bmp.Size);
            // The window 0..200 by 0..100 maps onto the 200 x 100 bitmap, so one world unit is one
            // pixel.
            grapher.SetWindow(new RectReal(0, 0, 200, 100));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // The bitmap is passed by ref and the variable is returned afterwards, so a bitmap
                // the call puts in its place is the one returned.
                item.BlendImageAtSampleTime(new TracksSource(null), null, trackno, grapher, g, TimeSpan.FromMilliseconds(ms), null, true, ref bmp);
            }
            return bmp;
        }

        /// <summary>
        /// Flips world Y to bitmap rows: world y 0 is row 99. For example, At(b, 50, 25) reads
        /// pixel (50, 74).
        /// </summary>
        internal static int At(Bitmap b, int x, int y) => b.GetPixel(x, 99 - y).ToArgb();

        [Fact]
        public void NewClipHasItsCanvasAndNamesEachNewShapeAfterTheLastOfItsKind()
        {
            AnimatorTrackItem item = Clip();
            Layer canvas = item.Cad.Layers.Single();
            Assert.Equal("Canvas", item.Cad.CurrentLayer().Name);
            Assert.Equal(typeof(byte[]), canvas.Columns["Events"].Type);
            // These two rectangles are named Rectangle1 and Rectangle2.
            canvas.AddShape(Rect(0, 0, 1, 1));
            canvas.AddShape(Rect(0, 0, 1, 1));
            AnimatorTrackItem.RenameShape(item.Cad, "Rectangle2", "Rectangle7");
            canvas.AddShape(new MediaEllipseShape());
            // The ellipse gets Ellipse1 and is then renamed to Rectangle9. The next rectangle is
            // still expected as Rectangle8, one after Rectangle7, the last rectangle. The
            // ellipse's Rectangle9 name does not count.
            AnimatorTrackItem.RenameShape(item.Cad, "Ellipse1", "Rectangle9");
            int r = canvas.AddShape(Rect(0, 0, 1, 1));
            Assert.Equal(new[] { "Rectangle1", "Rectangle7", "Rectangle9", "Rectangle8" }, Enumerable.Range(1, 4).Select(i => canvas.LoadShape(i).Name));
            // A shape with no saved events gives an empty list, not null.
            Assert.Empty(AnimatorTrackItem.LoadShapeEvents(canvas, r));
        }

        [Fact]
        public void RenameIgnoresACaseChange()
        {
            AnimatorTrackItem item = Clip();
            Layer canvas = item.Cad.Layers[0];
            int a = canvas.AddShape(Rect(0, 0, 1, 1));
            // Looking up the events of a missing shape leaves the layer unfiltered.
            Assert.Null(AnimatorTrackItem.LoadShapeEvents(canvas, 99));
            // The old name differs from the stored Rectangle1 only in case, and the shape is
            // expected to keep Rectangle1.
            AnimatorTrackItem.RenameShape(item.Cad, "rectangle1", "RECTANGLE1");
            Assert.Equal("Rectangle1", canvas.LoadShape(a).Name);
        }

        [Fact]
        public void ShapeEventsAreSavedAndLoadedThroughARowOrAnEnumerator()
        {
            Layer canvas = Clip().Cad.Layers[0];
            int a = canvas.AddShape(Rect(0, 0, 1, 1));
            SetEvents(canvas, a, new EventClipRegion(canvas, a) { ClippingShapeName = "G" }, ToColor(canvas, a, Color.Blue));
            List<EventBase> events = AnimatorTrackItem.LoadShapeEvents(canvas, a);
            Assert.Equal(new[] { typeof(EventClipRegion), typeof(EventChangeProperty) }, events.Select(e => e.GetType()));
            Assert.Equal("G", ((EventClipRegion)events[0]).ClippingShapeName);
            Assert.Equal(a, events[1].Oid);

            // The enumerator's first shape is a, so the Delay-500 color event alone replaces a's
            // two events. It is then read back through the same enumerator after Reset.
            IShapeEnumerator shapes = canvas.GetEnumerator();
            shapes.MoveNext();
            AnimatorTrackItem.SaveShapeEvents(canvas, events.Skip(1).ToList(), shapes);
            shapes.Reset();
            shapes.MoveNext();
            Assert.Equal(500, AnimatorTrackItem.LoadShapeEvents(canvas, shapes).Single().Delay);

            // An event of an unknown kind ends the list.
            canvas.Go(a);
            canvas.CurrentRow["Events"] = new byte[] { 2, 0, 0, 0, 255, 255, 0, 0 };
            canvas.CurrentRow.SaveDBColumnsChanges();
            Assert.Empty(AnimatorTrackItem.LoadShapeEvents(canvas, a));
        }

        [Fact]
        public void TheEditedClipIsSavedWithItsCanvasInTheTimelineDocumentAndOpenedAgain()
        {
            // A unique temporary file, deleted once it has been opened again.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".vtl");
            using (MainForm form = Program.CreateMainForm())
            {
                MemoryCad cad = form.AnimatorItem.Cad;
                Layer canvas = cad.Layers[0];
                // An unnamed layer is dropped.
                cad.AddLayer("", new DBColumnCollection());
                cad.AddLayer("Top", new DBColumnCollection());
                int a = canvas.AddShape(Rect(0, 0, 1, 1));
                // Layers[2] is Top, because the unnamed layer sits at index 1. After reopening,
                // that layer is dropped and Top moves to index 1.
                cad.Layers[2].AddShape(new MediaEllipseGuideShape());
                // The clipping name is given as layer name, comma, shape name.
                SetEvents(canvas, a, new EventClipRegion(canvas, a) { ClippingShapeName = "Top,EllipseGuide1" });
                cad.ClippingShape = "EllipseGuide1";
                cad.GridSnap = new PointReal(2, 3);
                form.SaveDocument(path);
            }
            using (MainForm form = Program.CreateMainForm())
            {
                form.OpenDocument(path);
                File.Delete(path);
                MemoryCad cad = form.AnimatorItem.Cad;
                Assert.Equal(TimeSpan.FromSeconds(10), form.AnimatorItem.TrackEnd);
                Assert.Equal(new[] { "Canvas", "Top" }, cad.Layers.Select(l => l.Name));
                Assert.Equal("EllipseGuide1", cad.Layers[1].LoadShape(1).Name);
                Assert.Equal("Top,EllipseGuide1", ((EventClipRegion)AnimatorTrackItem.LoadShapeEvents(cad.Layers[0], 1).Single()).ClippingShapeName);
                Assert.Equal("EllipseGuide1", cad.ClippingShape);
                Assert.Equal(3, cad.GridSnap.Y);
                // Rectangle1 survives the save and reopen, so the next rectangle is named
                // Rectangle2.
                Assert.Equal("Rectangle2", cad.Layers[0].LoadShape(cad.Layers[0].AddShape(Rect(0, 0, 1, 1))).Name);
            }
        }

        [Fact]
        public void FrameShowsEachShapeWithItsEventsAtThatTimeClippedToItsGuides()
        {
            AnimatorTrackItem item = Clip();
            MemoryCad cad = item.Cad;
            Layer canvas = cad.Layers[0];
            // The ellipse guide spans the whole frame, 0..200 by 0..100. The polygon guide covers
            // x 150..200.
            canvas.AddShape(new MediaEllipseGuideShape { Points = { [0] = new PointReal(0, 0), [1] = new PointReal(200, 100) } });
            canvas.AddShape(new MediaPolygonGuideShape(new Vector(4) { new PointReal(150, 0), new PointReal(200, 0), new PointReal(200, 100), new PointReal(150, 100) }));
            // A turns blue at 0.5 s. B's event clips B to the polygon guide; that clip ends with B,
            // as does the same event's on an animator shape without bounds, so C shows whole.
            int a = canvas.AddShape(Rect(30, 10, 70, 40));
            SetEvents(canvas, a, ToColor(canvas, a, Color.Blue));
            int b = canvas.AddShape(Rect(110, 10, 190, 40, Color.Green));
            SetEvents(canvas, b, new EventClipRegion(canvas, b) { ClippingShapeName = "Canvas,PolygonGuide1" });
            int empty = canvas.AddShape(new MediaAnimatorShape());
            SetEvents(canvas, empty, new EventClipRegion(canvas, empty) { ClippingShapeName = "PolygonGuide1" });
            // Yellow at 120..140 by 50..60. This shape has no events.
            canvas.AddShape(Rect(120, 50, 140, 60, Color.Yellow));
            // A nested canvas whose shape turns orange at 0.5 s.
            var nested = new MediaAnimatorShape { MovieWidth = 180, MovieHeight = 30 };
            // The nested canvas covers x 10..190 and y 65..95, and its cyan shape fills it.
            nested.Points[0] = new PointReal(10, 65);
            nested.Points[1] = new PointReal(190, 95);
            var columns = new DBColumnCollection();
            columns.Add("Events", typeof(byte[]), 0);
            nested.Cad.AddLayer("Canvas", columns);
            Layer inner = nested.Cad.Layers[0];
            int n = inner.AddShape(Rect(0, 0, 180, 30, Color.Cyan));
            SetEvents(inner, n, ToColor(inner, n, Color.Orange));
            canvas.AddShape(nested);

            Bitmap frame = Render(item, 0);
            // At 0 ms, (50,25) lies in A, which is expected red before its change. (170,25) lies
            // in B and inside the polygon, so it is green. (130,25) lies in B but outside the
            // polygon, so it is white. (130,55) is the yellow rectangle. (50,80) and (170,80) lie
            // in the nested canvas.
            Assert.Equal(new[] { Color.Red, Color.Green, Color.White, Color.Yellow, Color.Cyan, Color.Cyan }.Select(c => c.ToArgb()),
                new[] { At(frame, 50, 25), At(frame, 170, 25), At(frame, 130, 25), At(frame, 130, 55), At(frame, 50, 80), At(frame, 170, 80) });
            frame = Render(item, 1000);
            // By 1000 ms the 500 ms color events have run: A is blue and the nested shape is
            // orange.
            Assert.Equal(new[] { Color.Blue, Color.Orange }.Select(c => c.ToArgb()), new[] { At(frame, 50, 25), At(frame, 50, 80) });
            // The canvas's clipping guide, the ellipse, holds for every frame, with B's guide on B.
            cad.ClippingShape = "EllipseGuide1";
            // The frame is rendered twice to show that the clip holds on repeated frames.
            for (int i = 0; i < 2; i++)
            {
                frame = Render(item, 1000);
                Assert.Equal(new[] { Color.Blue, Color.Green, Color.White, Color.Yellow, Color.Orange, Color.White }.Select(c => c.ToArgb()),
                    new[] { At(frame, 50, 25), At(frame, 170, 25), At(frame, 130, 25), At(frame, 130, 55), At(frame, 50, 80), At(frame, 185, 90) });
            }
        }

        [Fact]
        public void ParticleEventsKeepTheirStateAcrossSequentialFramesPerShapeAndTrack()
        {
            AnimatorTrackItem item = Clip();
            Layer canvas = item.Cad.Layers[0];
            item.Cad.AddLayer("Guides", new DBColumnCollection());
            item.Cad.Layers[1].AddShape(new MediaAreaGuideShape(new PointReal(20, 20), new PointReal(80, 80)));
            // Both start colors are yellow, so any yellow pixel in a frame is a star. The zone is
            // the area guide on the Guides layer, covering 20..80.
            Func<int, EventParticleStarField> field = oid => new EventParticleStarField(canvas, oid) { ZoneAreaGuide = "AreaGuide1", ColorInit1 = Color.Yellow, ColorInit2 = Color.Yellow };
            // Eleven black dots, the first and the last sending stars.
            for (int i = 1; i <= 11; i++)
                canvas.AddShape(Rect(0, 0, 1, 1, Color.Black));
            SetEvents(canvas, 1, field(1));
            SetEvents(canvas, 11, field(11));
            // The particle cache and the sequential flag are global. They are cleared and set
            // here, then reset in finally so that other tests start clean.
            TimelineGlobals.CachedParticleEvents.Clear();
            TimelineGlobals.PlayingSequentially = true;
            try
            {
                Bitmap frame = null;
                // Eleven frames on track 12, from 0 ms to 1000 ms in 100 ms steps.
                for (int ms = 0; ms <= 1000; ms += 100)
                    frame = Render(item, ms, 12);
                Assert.Contains(Color.Yellow.ToArgb(), Enumerable.Range(0, 200 * 100).Select(p => frame.GetPixel(p % 200, p / 200).ToArgb()));
                // Shape 1 on track 12 and shape 11 on track 2 have particles of their own.
                Render(item, 0, 2);
                // Four entries: shapes 1 and 11, each on track 12 and on track 2.
                Assert.Equal(4, TimelineGlobals.CachedParticleEvents.Count);
                // Events added to a shape replace its cached ones.
                SetEvents(canvas, 1, field(1), ToColor(canvas, 1, Color.Red));
                Render(item, 1100, 12);
                // Shape 1's cached list now holds both of its events, the star field and the color
                // change.
                Assert.Contains(TimelineGlobals.CachedParticleEvents.Values, events => events.Count == 2);
            }
            finally
            {
                TimelineGlobals.PlayingSequentially = false;
                TimelineGlobals.CachedParticleEvents.Clear();
            }
        }

        [Fact]
        public void ClipIsDrawnOnTheTimelineWithItsIconAndName()
        {
            var control = new TrackControl { Size = new Size(400, 100) };
            // The view spans 0 to 4000 along the timeline, and BestFitView then fits it to the
            // control.
            control.Grapher.SetViewTo(new RectReal(0, -1, 4000, 0));
            control.BestFitView(0, 0);
            Track track = control.TracksSource.AddTrack("Video");
            // The track control shows the icon and name of a selected clip.
            control.Selection.Add(track, track.AddTrackItem(new AnimatorTrackItem("Intro", TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(3), 1)));
            var bmp = new Bitmap(400, 100);
            control.DrawToBitmap(bmp, new Rectangle(Point.Empty, control.Size));
            // The icon must be embedded in the VideoTimeline assembly under this resource name.
            Assert.NotNull(typeof(TracksSource).Assembly.GetManifestResourceStream("VideoTimeline.Resources.animator.png"));
            // The name, in black, after the icon (a square as tall as the clip).
            Assert.Contains(Enumerable.Range(0, 140 * 55), p => bmp.GetPixel(158 + p % 140, 3 + p / 140).GetBrightness() < 0.3);
            Assert.DoesNotContain(Enumerable.Range(0, 50 * 50), p => bmp.GetPixel(104 + p % 50, 5 + p / 50).GetBrightness() < 0.3);
        }

        [Fact]
        public void EasingsRunFromStartToEndThroughTheirMidpoints()
        {
            double h = Math.Sqrt(0.5);
            // Entries are indexed by each EasingFunction's numeric value, so this list must follow
            // the enum's order. Flicker is checked only by range, so its entry is never compared.
            double[] middle = { .5, .25, .75, .5, .125, .875, .5, .0625, .9375, .5, .03125, .96875, .5, 1 - h, h, .5, .03125, .96875, .5,
                1 - Math.Sqrt(.75), Math.Sqrt(.75), .5, .5, .5, .5, .5, double.NaN, .5 - h / 2, 1 - h * Math.Exp(-3) };
            foreach (EasingFunction f in Enum.GetValues(typeof(EasingFunction)))
            {
                // The value at t ms of a 1000 ms move from 0 to 1.
                Func<double, double> at = t => MediaGlobals.GetPositionFromTransition(f, t, 0, 1, 1000);
                if (f == EasingFunction.Flicker)
                {
                    Assert.InRange(at(500), .75, 1);
                    continue;
                }
                // Reverse runs from 1 to 0. The ends are compared to 2 decimal places, the
                // midpoint to 9.
                Assert.Equal(f == EasingFunction.Reverse ? 1 : 0, at(0), 2);
                Assert.Equal(middle[(int)f], at(500), 9);
                Assert.Equal(f == EasingFunction.Reverse ? 0 : 1, at(1000), 2);
            }
            // With a duration of zero, time 0 already gives the end value 1.
            Assert.Equal(1, MediaGlobals.GetPositionFromTransition(EasingFunction.EaseInQuad, 0, 0, 1, 0));
        }
    }
}
