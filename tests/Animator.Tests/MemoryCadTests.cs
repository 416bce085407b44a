/*
 * Checks that the in-memory CAD store survives a binary stream round trip and that a nested CAD
 * draws where it should. The first test writes a layer and reads it into a fresh layer, then
 * compares the header, the shape records, the oid numbering and the R-tree pages. The second test
 * does the same with an animator shape that holds its own CAD, then draws it through a clip-time
 * hook. The constructor fills the shape registry because xUnit builds a new instance for every
 * test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Icm.MediaGis.Core;
using VideoTimeline;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.Shapes;
using VideoTimeline.MemCad;
using Xunit;
using static Animator.Tests.EditorWindowTests;

namespace Animator.Tests
{
    public class MemoryCadTests
    {
        // Shapes are stored by their kind's place in the registry, which other tests fill with the
        // media shapes; these tests do the same, whatever runs first.
        public MemoryCadTests()
        {
            MediaGlobals.RegisterMediaShapes();
        }

        [Fact]
        public void MemoryLayerKeepsItsHeaderPagesAndShapesThroughItsStream()
        {
            var layer = new MemoryLayer();
            layer.Header.Name = "Canvas";
            layer.Header.Columns.Add("Events", typeof(byte[]), 0);
            var shape = new MemoryShape();
            shape.Record.ShapeData = new byte[] { 9 };
            // The empty shape goes in first, so the shape carrying data gets oid 2, and the reload
            // must put it back at index 2 with that oid.
            layer.AddShape(new MemoryShape { Record = { ShapeData = new byte[0] } });
            layer.AddShape(shape);
            var page = new RTreePage { Level = 1 };
            page.Add(new RectReal(1, 2, 3, 4), 2);
            layer.AddRTreePage(page);

            var stream = new MemoryStream();
            layer.SaveToStream(new BinaryWriter(stream));
            // The stream has to be rewound, or the reader would start at the end of what was just
            // written.
            stream.Position = 0;
            var copy = new MemoryLayer();
            copy.LoadFromStream(new BinaryReader(stream));

            Assert.Equal("Canvas", copy.Header.Name);
            Assert.Equal("Events", copy.Header.Columns.Single().ColumnName);
            Assert.Equal(2, copy.Shapes[2].Record.Oid);
            Assert.Equal(new byte[] { 9 }, copy.Shapes[2].Record.ShapeData);
            // The copy continues the numbering after the two shapes it read back, so its next
            // shape gets oid 3 rather than 1.
            Assert.Equal(3, copy.AddShape(new MemoryShape()));
            Assert.Equal(4, copy.RTreePages[1].Boxes[0].Ymax);
            Assert.Equal(new[] { 1, 2 }, new[] { copy.RTreePages[1].Level, copy.RTreePages[1].Oids[0] });
        }

        [Fact]
        public void AnimatorShapeKeepsItsNestedCanvasAndDrawsItIntoItsBounds()
        {
            // The 100 x 100 movie is mapped onto bounds of 100..200 on each axis, so one movie
            // unit becomes one world unit.
            var animator = new MediaAnimatorShape { MovieWidth = 100, MovieHeight = 100, BackColor = Color.Yellow };
            animator.Points[0] = new PointReal(100, 100);
            animator.Points[1] = new PointReal(200, 200);
            animator.Cad.AddLayer("Canvas", new DBColumnCollection());
            animator.Cad.Layers[0].AddShape(Rect(0, 0, 50, 50));
            animator.Cad.ClippingShape = "Guide";
            var stream = new MemoryStream();
            animator.SaveToStream(new BinaryWriter(stream));
            stream.Position = 0;
            // Loaded into a used shape, as the clip reuses one shape per kind.
            var copy = new MediaAnimatorShape();
            copy.Cad.AddLayer("Old", new DBColumnCollection());
            copy.LoadFromStream(new BinaryReader(stream));
            Assert.Equal("Guide", copy.Cad.ClippingShape);
            Assert.Equal("Canvas", copy.Cad.Layers.Single().Name);

            // The movie (0..100) fills the bounds (100..200), so its red square is at 100..150.
            Bitmap Draw(TimeSpan clipTime)
            {
                var grapher = new Grapher(96, 96);
                grapher.SetViewPort(new Size(300, 300));
                // The window and the viewport are both 300 units, so each world unit is one pixel,
                // with world Y pointing up.
                grapher.SetWindow(new RectReal(0, 0, 300, 300));
                var bmp = new Bitmap(300, 300);
                BeforePaintShapeEventHandler hook = TracksSource.GetBeforePaintShapeDelegate(clipTime);
                copy.Cad.BeforePaintShape += hook;
                using (var g = Graphics.FromImage(bmp))
                    copy.Draw(grapher, ref bmp, g, grapher.CurrentParams.VisualWindow, null, ShapeDrawMode.Normal);
                // The hook is removed so that a second call to Draw does not run two hooks on the
                // same CAD.
                copy.Cad.BeforePaintShape -= hook;
                return bmp;
            }
            Bitmap shown = Draw(TimeSpan.Zero);
            // Pixel (125, 175) is world (125, 125), which lies inside the square at 100..150.
            Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(125, 175).ToArgb());
            // Pixel (175, 125) is world (175, 175), which is inside the bounds but off the square,
            // so it shows the back colour.
            Assert.Equal(Color.Yellow.ToArgb(), shown.GetPixel(175, 125).ToArgb());
            // At a clip time of -1 ms the square's spot shows the back colour instead of red.
            Assert.Equal(Color.Yellow.ToArgb(), Draw(TimeSpan.FromMilliseconds(-1)).GetPixel(125, 175).ToArgb());
        }
    }
}
