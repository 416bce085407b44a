/*
 * Draws and serialises every media shape kind. NewKinds builds one instance of each type over the
 * box Min-Max, including every concrete MediaBaseRectShape subclass found by reflection. Draw
 * renders a shape through a Grapher whose window equals the bitmap size, so one world unit is one
 * pixel and world y counts upward from the bottom edge. Argb and Has scan the result for exact
 * colours. The tests cover pens, fills and effects, byte-for-byte save and load, control points,
 * image mapping, video timing, the filters shape and text boxes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MediaDraw.Shapes.MoreShapes;
using VideoTimeline.TrackItems;
using Xunit;

namespace Animator.Tests
{
    public class MediaShapeTests
    {
        /// <summary>
        /// World box (10,30)-(50,70), drawn on pixels x 10 to 50 and y 30 to 70 because y is
        /// flipped in the 100-high window.
        /// </summary>
        static readonly PointReal Min = new PointReal(10, 30), Max = new PointReal(50, 70);

        /// <summary>
        /// Corners come in the order a, (b.X, a.Y), b, (a.X, b.Y); close repeats a as a fifth point
        /// for polygons, while polylines and paths get the open four.
        /// </summary>
        static Vector Square(PointReal a, PointReal b, bool close)
        {
            var v = new Vector(5);
            foreach (var p in new[] { a, new PointReal(b.X, a.Y), b, new PointReal(a.X, b.Y), a }.Take(close ? 5 : 4))
                v.Add(p);
            return v;
        }

        /// <summary>
        /// Sets the two defining points in place and returns the same shape, so it can wrap a
        /// constructor call.
        /// </summary>
        static T Box<T>(T s) where T : BaseShape
        {
            s.Points[0] = Min;
            s.Points[1] = Max;
            return s;
        }

        // Every new kind of shape, over (10,30)-(50,70).
        static List<BaseShape> NewKinds()
        {
            // Points[1] and Points[2] both lie 20 units from Points[0] at (30, 50); the third sits
            // at an angle of 6 radians.
            var arc = new MediaArcShape { ArcStyle = ArcStyle.Chord };
            arc.Points[0] = new PointReal(30, 50);
            arc.Points[1] = new PointReal(50, 50);
            arc.Points[2] = new PointReal(30 + 20 * Math.Cos(6), 50 + 20 * Math.Sin(6));
            var kinds = new List<BaseShape> { new MediaPolygonShape(Square(Min, Max, true)), new MediaPolygonGuideShape(Square(Min, Max, true)),
                Box(new MediaEllipseShape()), Box(new MediaEllipseGuideShape()), arc, Box(new MediaHighlightShape()), Box(new MediaVideoShape()),
                Box(new MediaImageShape()), Box(new MediaAnimatedGifShape()), Box(new MediaAnimatorShape()),
                new MediaPolylineShape(Square(Min, Max, false)), new MediaPolylineGuideShape(1), new MediaAnimationPathShape(Square(Min, Max, false)),
                new MediaTextShape { Text = "HH", Height = 30 }, new MediaTextExShape { Text = "HH", Width = 40, Height = 40, FontHeightInPoints = 30 } };
            // kinds[11] is the polyline guide, which is created from an int and gets the open
            // square afterwards.
            kinds[11].Points.CopyFrom(Square(Min, Max, false));
            // Both text shapes start at the box's upper-left corner in world terms, (10, 70).
            kinds[13].Points[0] = kinds[14].Points[0] = new PointReal(10, 70);
            // Any concrete MediaBaseRectShape subclass joins the list automatically, so a new one
            // is tested without editing this method.
            foreach (Type t in typeof(MediaBaseRectShape).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MediaBaseRectShape)) && !t.IsAbstract))
                kinds.Add(Box((BaseShape)Activator.CreateInstance(t)));
            return kinds;
        }

        static Bitmap Draw(BaseShape s, int width = 150, ShapeDrawMode mode = ShapeDrawMode.Screen, Bitmap bmp = null)
        {
            var grapher = new Grapher(96, 96);
            grapher.SetViewPort(new Size(width, 100));
            // Viewport and window have the same size, so the mapping has scale 1; the default
            // width of 150 leaves room right of the box for the shadow checked at x >= 70.
            grapher.SetWindow(new RectReal(0, 0, width, 100));
            bmp = bmp ?? new Bitmap(width, 100);
            using (var g = Graphics.FromImage(bmp))
                s.Draw(grapher, ref bmp, g, grapher.CurrentParams.VisualWindow, null, mode);
            return bmp;
        }

        static int[] Argb(Bitmap b)
        {
            // Rows of 32-bit pixels need no padding, so one Marshal.Copy of Width × Height ints
            // reads the whole image, and index i is pixel (i % Width, i / Width).
            BitmapData d = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var a = new int[b.Width * b.Height];
            Marshal.Copy(d.Scan0, a, 0, a.Length);
            b.UnlockBits(d);
            return a;
        }

        // Some pixel right of minX has exactly this colour.
        static bool Has(Bitmap b, Color c, int minX = 0)
        {
            int[] a = Argb(b);
            // Only an exact ARGB match counts, so blended edge pixels are ignored.
            return Enumerable.Range(0, a.Length).Any(i => i % b.Width >= minX && a[i] == c.ToArgb());
        }

        [Fact]
        public void EachShapeDrawsWithItsPenBrushGlowShadowAndOutlineEffect()
        {
            foreach (BaseShape s in NewKinds().Concat(new[] { Box(new MediaRoundRectangleShape()) }))
            {
                var m = (IMediaShape)s;
                m.FillStyle = FillStyle.Solid;
                m.FillColor = Color.Red;
                m.StrokeColor = Color.Blue;
                m.StrokeThickness = 3;
                // A shape is expected to show red only if it is closed, and blue only if it has a
                // pen style.
                bool filled = s.IsClosed(), pen = s.PenStyle != null;
                Bitmap plain = Draw(s);
                Assert.True(!filled || Has(plain, Color.Red), s.GetType().Name);
                Assert.True(!pen || Has(plain, Color.Blue), s.GetType().Name);

                // With an outline effect the glow colour takes the place of the stroke, so lime
                // must appear and blue must vanish.
                m.OutlineEffect = OutlineEffect.SingleOutline;
                m.Glow.OutlineColor1 = Color.Lime;
                m.Glow.Thickness1 = 6;
                m.DropShadow.Visible = true;
                // Offset 60 moves the shadow of a box that ends at x = 50 to x = 70 and beyond,
                // where only the shadow can put black.
                m.DropShadow.OffsetX = 60;
                m.DropShadow.OffsetY = 0;
                m.DropShadow.Color = Color.Black;
                Bitmap effects = Draw(s);
                Assert.True(!filled || Has(effects, Color.Red), s.GetType().Name);
                Assert.True(Has(effects, Color.Lime) && !Has(effects, Color.Blue), s.GetType().Name);
                Assert.True(Has(effects, Color.Black, 70), s.GetType().Name);
            }

            // The animator shows its movie (640 x 480, in proportion) on its back colour.
            var animator = Box(new MediaAnimatorShape { BackColor = Color.Yellow });
            // A 40-wide box holds the 640 × 480 picture 30 pixels high, centred from y = 35 to 65;
            // (30, 50) falls inside it and (30, 33) just above it.
            Bitmap movie = Draw(animator);
            Assert.Equal(Color.Yellow.ToArgb(), movie.GetPixel(30, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), movie.GetPixel(30, 33).ToArgb());
        }

        static BaseShape New(Type t)
        {
            // As Globals.CreateShape makes a shape to load.
            if (t.GetConstructor(new[] { typeof(int) }) != null)
                return (BaseShape)Activator.CreateInstance(t, 0);
            // Without an int constructor the parameterless one is used, and failing that, two
            // empty points.
            if (t.GetConstructor(Type.EmptyTypes) != null)
                return (BaseShape)Activator.CreateInstance(t);
            return (BaseShape)Activator.CreateInstance(t, PointReal.Empty, PointReal.Empty);
        }

        static byte[] Save(BaseShape s)
        {
            var stream = new MemoryStream();
            s.SaveToStream(new BinaryWriter(stream));
            // Returns the exact bytes, so two saves can be compared whole.
            return stream.ToArray();
        }

        [Fact]
        public void EachShapeSurvivesSaveAndLoad()
        {
            MediaGlobals.RegisterMediaShapes();
            var group = new MediaGroupShape();
            group.Shapes.Add(new MediaPolygonShape(Square(Min, Max, true)));
            // The group takes the polygon's bounds before saving, because Bounds are compared
            // after loading.
            group.UpdateBounds();
            var filters = Box(new MediaImageFiltersShape());
            filters.FilterParameters.Add(new GaussianBlurParams { Radius = 3 });
            // The image shape carries a reflection length, a filter and a blue chroma key, so
            // these nested settings are written as well.
            var image = Box(new MediaImageShape(Min, Max, "a.png") { MaxReflectionLength = 7, ImageFilterParams = new GaussianBlurParams { Radius = 2 } });
            image.ChromaKey.ChromaType = ChromaKeyType.KeyBlue;
            var kinds = NewKinds().Concat(new BaseShape[] { group, filters, image, Box(new MediaRoundRectangleShape { Radius = 4 }),
                Box(new MediaAreaGuideShape()), new MediaImageWarpShape(Square(Min, Max, true)) { ImageName = "b.png" },
                new MediaVideoWarpShape(Square(Min, Max, true)) { VideoFileName = "c.avi" }, new MediaSplineShape(Square(Min, Max, false).ToArray()) });
            foreach (BaseShape s in kinds)
            {
                var m = (IMediaShape)s;
                // Effect, glow, shadow and opacity values are set on every kind, so they become
                // part of the saved bytes.
                m.OutlineEffect = OutlineEffect.DoubleOutline;
                m.Glow.Thickness2 = 7;
                m.DropShadow.OffsetX = 9;
                m.SetOpacity(0.5f);
                // Shapes that hold a text box get text inside it, so the nested text is saved too.
                var text = MediaDrawUtils.GetTextExShape(s);
                if (text != null)
                    text.Text = "inside";
                byte[] saved = Save(s);
                // The empty shape is created as loading does, through New.
                BaseShape loaded = New(s.GetType());
                var reader = new BinaryReader(new MemoryStream(saved));
                loaded.LoadFromStream(reader);
                // The reader must stop exactly at the end of the saved data.
                Assert.Equal(saved.Length, reader.BaseStream.Position);
                // Saving the loaded shape again must give the same bytes, so any field that is
                // written but lost on load shows up here.
                Assert.Equal(saved, Save(loaded));
                Assert.Equal(s.Bounds, loaded.Bounds);
            }
        }

        [Fact]
        public void DefinedShapesAreReshapedByTheirControlPoints()
        {
            var round = Box(new MediaRoundRectangleShape());
            var defined = new RectangleShape[] { round, Box(new MediaAreaGuideShape()), Box(new MediaImageFiltersShape()) };
            foreach (RectangleShape s in defined)
            {
                RectReal before = s.Bounds;
                // Dragging control point 2 to (60, 80) must change the bounds of each defined
                // shape; for the round rectangle it makes the edge 50 units long.
                s.UpdateControlPoint(null, 2, new PointReal(60, 80));
                Assert.NotEqual(before, s.Bounds);
            }
            // The round rectangle's own handle sets the radius, at most a third of the edge.
            Assert.Equal(11, round.GetControlPoints(null).Count);
            // Handle 10 at x = 15 is 5 past the left edge at x = 10, giving radius 5; at x = 45
            // the 35 would exceed a third of the 50-unit edge, so the radius stops at 50 / 3.
            round.UpdateControlPoint(null, 10, new PointReal(15, 95));
            Assert.Equal(5, round.Radius, 6);
            round.UpdateControlPoint(null, 10, new PointReal(45, 95));
            Assert.Equal(50 / 3.0, round.Radius, 6);
        }

        // Red, lime, blue and yellow quarters, clockwise from the top left.
        static Bitmap Quarters()
        {
            var bmp = new Bitmap(20, 20);
            using (var g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.Red, 0, 0, 10, 10);
                g.FillRectangle(Brushes.Lime, 10, 0, 10, 10);
                g.FillRectangle(Brushes.Blue, 10, 10, 10, 10);
                g.FillRectangle(Brushes.Yellow, 0, 10, 10, 10);
            }
            return bmp;
        }

        /// <summary>
        /// Each channel may differ by up to 39 and alpha by up to 19; the expected alpha defaults
        /// to opaque.
        /// </summary>
        static void AssertColor(Color expected, Color actual, int alpha = 255)
        {
            Assert.True(Math.Abs(expected.R - actual.R) < 40 && Math.Abs(expected.G - actual.G) < 40 && Math.Abs(expected.B - actual.B) < 40
                && Math.Abs(alpha - actual.A) < 20, $"{expected} != {actual}");
        }

        [Fact]
        public void ImagesAreMappedIntoTheirCorners()
        {
            // The warp: its four corners (screen (10,10), (90,15), (85,90), (15,85)) take the image's.
            var v = new Vector(5);
            // World points with y counting upward; the screen positions named above are (x, 100 -
            // y), and the first point is repeated to close the polygon.
            foreach (var p in new[] { new PointReal(10, 90), new PointReal(90, 85), new PointReal(85, 10), new PointReal(15, 15), new PointReal(10, 90) })
                v.Add(p);
            // The image is set directly, so no lookup in the global image table is involved.
            var warp = new MediaImageWarpShape(v) { Image = Quarters() };
            Bitmap bmp = Draw(warp, 100, ShapeDrawMode.Normal);
            // Each check sits a few pixels inside a corner, where that corner's quarter of the
            // image lands.
            AssertColor(Color.Red, bmp.GetPixel(16, 18));
            AssertColor(Color.Lime, bmp.GetPixel(82, 22));
            AssertColor(Color.Blue, bmp.GetPixel(80, 82));
            AssertColor(Color.Yellow, bmp.GetPixel(20, 78));
            // At x = 50 the warp's top edge runs near y = 12, so y = 3 lies outside it and stays
            // transparent.
            Assert.Equal(0, bmp.GetPixel(50, 3).A);
            // Filters run on a copy: the image outlives filters that dispose their input.
            warp.ImageFilterParams = new ThresholdParams();
            // Drawn once before the checked draw, so the second draw shows that the image survived
            // the first filtered one.
            Draw(warp, 100, ShapeDrawMode.Normal);
            // Threshold turns the red corner black.
            AssertColor(Color.Black, Draw(warp, 100, ShapeDrawMode.Normal).GetPixel(16, 18));
            // The warp's own image still has its red pixel.
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)warp.Image).GetPixel(0, 0).ToArgb());

            // The image shape, turned a quarter, at half opacity, and unturned with a reflection.
            string name = Guid.NewGuid() + ".png";
            Globals.Preferences.Images[name] = Quarters();
            // The quarter turn moves the lime quarter to the top left and the red one to the
            // bottom left; half opacity gives alpha of about 128.
            var image = new MediaImageShape(new PointReal(10, 10), new PointReal(90, 90), name) { Opacity = 0.5f, RotateAngle = Math.PI / 2 };
            bmp = Draw(image, 100);
            AssertColor(Color.Lime, bmp.GetPixel(15, 15), 128);
            AssertColor(Color.Red, bmp.GetPixel(15, 85), 128);
            // On world y 50 to 90 the image covers screen y 10 to 50; its reflection starts just
            // under it at y = 50, mirroring the yellow bottom-left quarter at about half alpha.
            image = new MediaImageShape(new PointReal(30, 50), new PointReal(70, 90), name) { MaxReflectionLength = 20 };
            bmp = Draw(image, 100);
            AssertColor(Color.Yellow, bmp.GetPixel(35, 52), 128);
            // With a reflection length of 20 the reflection ends before y = 70, so y = 75 is
            // clear.
            Assert.Equal(0, bmp.GetPixel(35, 75).A);
            Globals.Preferences.Images.Remove(name);
        }

        [Fact]
        public void VideoShapesShowTheFrameAtTheClipsTime()
        {
            // Red for the first second, blue for the next.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".avi");
            // Needs ffmpeg on the path; it concatenates one second of red and one of blue, at 10
            // frames per second, into a 32 × 32 AVI.
            var ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", "-v error -f lavfi -i color=c=red:s=32x32:d=1:r=10 -f lavfi -i color=c=blue:s=32x32:d=1:r=10 -filter_complex concat=n=2 -q:v 2 " + file) { UseShellExecute = false });
            // The file must be complete before it is read.
            ffmpeg.WaitForExit();
            try
            {
                // The grabber must report about two seconds.
                Assert.InRange(new FrameGrabber(file).MediaLength, 1.9, 2.1);
                // A warp with no video file must draw without throwing.
                Draw(new MediaVideoWarpShape(Square(Min, Max, true)));
                MediaGlobals.RegisterMediaShapes();
                // Reversed, the video plays from its end.
                foreach (bool reverse in new[] { false, true })
                foreach (BaseShape s in new BaseShape[] { new MediaVideoWarpShape(Square(Min, Max, true)) { VideoFileName = file, Reverse = reverse },
                    Box(new MediaVideoShape { VideoFileName = file, SpeedFactor = 0.5, Reverse = reverse }) })
                {
                    // Each shape goes into a fresh clip, so the pixel at (30, 50) inside the box
                    // shows only that shape.
                    AnimatorTrackItem clip = AnimatorClipTests.Clip();
                    clip.Cad.Layers[0].AddShape(s);
                    Func<double, Color> at = seconds => AnimatorClipTests.Render(clip, seconds * 1000).GetPixel(30, 50);
                    // SpeedFactor 0.5 plays the video at half speed, so every time is doubled: the
                    // switch from red to blue at 1 s comes at 2 s.
                    double speed = s is MediaVideoShape ? 2 : 1;
                    // Reversed, the clip starts on blue and ends on red.
                    AssertColor(reverse ? Color.Blue : Color.Red, at(0));
                    AssertColor(reverse ? Color.Blue : Color.Red, at(0.5 * speed));
                    AssertColor(reverse ? Color.Red : Color.Blue, at(1.5 * speed));
                    // At 3 × speed the video has ended and the pixel is plain white.
                    Assert.Equal(Color.White.ToArgb(), at(3 * speed).ToArgb());
                }
            }
            finally
            {
                // The temp file is deleted even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void ImageFiltersShapeFiltersWhatLiesUnderIt()
        {
            var shape = Box(new MediaImageFiltersShape());
            shape.FilterParameters.Add(new ThresholdParams());
            var frame = new Bitmap(150, 100);
            using (var g = Graphics.FromImage(frame))
                g.Clear(Color.FromArgb(255, 10, 0)); // grey level 131: white
            // In Normal mode the filter is not applied and the pixel keeps its colour; in
            // Rendering mode Threshold turns it white.
            frame = Draw(shape, 150, ShapeDrawMode.Normal, frame);
            Assert.Equal(Color.FromArgb(255, 10, 0).ToArgb(), frame.GetPixel(100, 50).ToArgb());
            frame = Draw(shape, 150, ShapeDrawMode.Rendering, frame);
            Assert.Equal(Color.White.ToArgb(), frame.GetPixel(100, 50).ToArgb());
        }

        [Fact]
        public void NamesAndTheTextInsideAShape()
        {
            MediaGlobals.RegisterMediaShapes();
            // The round rectangle has the public name "Rectangle", while the abstract base comes
            // back as its class name.
            Assert.Equal("Rectangle", MediaDrawUtils.GetShapePublicName(typeof(MediaRoundRectangleShape)));
            Assert.Equal("MediaBaseRectShape", MediaDrawUtils.GetShapePublicName(typeof(MediaBaseRectShape)));

            // The inside text is drawn in the shape; a text box grows to its text.
            var star = Box(new MediaFivePointStarShape());
            // The star's inside text is lime, so that colour must appear among the drawn pixels.
            star.TextShape.Text = "HH";
            star.TextShape.FontHeightInPoints = 20;
            star.TextShape.FontStyle.BrushStyle.Color = Color.Lime;
            Assert.True(Has(Draw(star), Color.Lime));
            // Eight characters at 10 points in a 20 × 5 box: GrowDown raises the height above 20,
            // while Points[0] stays at the origin.
            var text = new MediaTextExShape { Text = "HH HH HH", Width = 20, Height = 5, FontHeightInPoints = 10, AutoSizeMode = AutoSizeMode.GrowDown };
            text.AdjustSize(null, text.Text);
            Assert.True(text.Height > 20 && text.Points[0] == PointReal.Empty);
            // GrowUp instead moves Points[0] upward as the box grows, past y = 15.
            text.AutoSizeMode = AutoSizeMode.GrowUp;
            text.Height = 5;
            text.AdjustSize(null, text.Text);
            Assert.True(text.Points[0].Y > 15);
        }
    }
}
