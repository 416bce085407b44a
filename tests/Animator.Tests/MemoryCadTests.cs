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
        public void CanvasSavedAsTheClipSavesItReopensWithItsLayersRowsAndValues()
        {
            var cad = new MemoryCad { GridSnap = new PointReal(2, 3), CoordSystem = CoordSystem.RightHanded };
            var columns = new DBColumnCollection();
            columns.Add("Events", typeof(byte[]), 0);
            cad.AddLayer("Canvas", columns);
            cad.AddLayer("Top", new DBColumnCollection());
            cad.CurrentLayerName = "Canvas";
            Layer canvas = cad.Layers[0];
            int a = canvas.AddShape(Rect(0, 0, 5, 5)), b = canvas.AddShape(Rect(0, 0, 5, 5));
            object[] values = { new byte[] { 1, 2 }, null };
            canvas.Go(a);
            for (int i = 0; i < values.Length; i++)
                canvas.CurrentRow["V" + i] = values[i];
            canvas.CurrentRow.SaveDBColumnsChanges();
            canvas.DeleteShape(b);

            // As the animator clip saves its canvas: map data, then each layer's name and data.
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            cad.UpdateDataTables();
            cad.MapData.SaveToStream(writer);
            writer.Write(cad.Layers.Count);
            foreach (Layer layer in cad.Layers)
            {
                writer.Write(layer.Name);
                cad.MemoryLayers[layer.Name].SaveToStream(writer);
            }
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            var copy = new MemoryCad();
            copy.MapData.LoadFromStream(reader);
            for (int n = reader.ReadInt32(); n > 0; n--)
            {
                string name = reader.ReadString();
                var memoryLayer = new MemoryLayer();
                memoryLayer.LoadFromStream(reader);
                copy.MemoryLayers.Add(name, memoryLayer);
            }
            copy.DoOpen();

            Assert.Equal(new[] { "Canvas", "Top" }, copy.Layers.Select(l => l.Name));
            Assert.Equal("Canvas", copy.CurrentLayer().Name);
            Assert.Equal(3, copy.GridSnap.Y);
            Assert.Equal(CoordSystem.RightHanded, copy.CoordSystem);
            Layer c = copy.Layers[0];
            Assert.Equal(typeof(byte[]), c.Columns["Events"].Type);
            Assert.Equal(new RectReal(0, 0, 5, 5), c.LoadShape(a).Points.Bounds);
            Assert.Null(c.LoadShape(b));
            c.Go(b);
            Assert.True(c.CurrentRow.IsDeleted);
            c.Go(a);
            Assert.Equal(values, Enumerable.Range(0, values.Length).Select(i => c.CurrentRow["V" + i]));
            Assert.Equal(b + 1, c.AddShape(Rect(0, 0, 5, 5)));
        }

        [Fact]
        public void MemoryLayerKeepsItsHeaderPagesAndShapesThroughItsStream()
        {
            var layer = new MemoryLayer();
            layer.Header.Name = "Canvas";
            layer.Header.Columns.Add("Events", typeof(byte[]), 0);
            var shape = new MemoryShape();
            shape.Record.ShapeData = new byte[] { 9 };
            layer.AddShape(new MemoryShape { Record = { ShapeData = new byte[0] } });
            layer.AddShape(shape);
            var page = new RTreePage { Level = 1 };
            page.Add(new RectReal(1, 2, 3, 4), 2);
            layer.AddRTreePage(page);

            var stream = new MemoryStream();
            layer.SaveToStream(new BinaryWriter(stream));
            stream.Position = 0;
            var copy = new MemoryLayer();
            copy.LoadFromStream(new BinaryReader(stream));

            Assert.Equal("Canvas", copy.Header.Name);
            Assert.Equal("Events", copy.Header.Columns.Single().ColumnName);
            Assert.Equal(2, copy.Shapes[2].Record.Oid);
            Assert.Equal(new byte[] { 9 }, copy.Shapes[2].Record.ShapeData);
            Assert.Equal(3, copy.AddShape(new MemoryShape()));
            Assert.Equal(4, copy.RTreePages[1].Boxes[0].Ymax);
            Assert.Equal(new[] { 1, 2 }, new[] { copy.RTreePages[1].Level, copy.RTreePages[1].Oids[0] });
        }

        [Fact]
        public void AnimatorShapeKeepsItsNestedCanvasAndDrawsItIntoItsBounds()
        {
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
                grapher.SetWindow(new RectReal(0, 0, 300, 300));
                var bmp = new Bitmap(300, 300);
                BeforePaintShapeEventHandler hook = TracksSource.GetBeforePaintShapeDelegate(clipTime);
                copy.Cad.BeforePaintShape += hook;
                using (var g = Graphics.FromImage(bmp))
                    copy.Draw(grapher, ref bmp, g, grapher.CurrentParams.VisualWindow, null, ShapeDrawMode.Normal);
                copy.Cad.BeforePaintShape -= hook;
                return bmp;
            }
            Bitmap shown = Draw(TimeSpan.Zero);
            Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(125, 175).ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), shown.GetPixel(175, 125).ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), Draw(TimeSpan.FromMilliseconds(-1)).GetPixel(125, 175).ToArgb());
        }
    }
}
