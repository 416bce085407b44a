using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.MemCad;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// A nested animation: a canvas (Cad) MovieWidth x MovieHeight shown in the shape's rectangle
    /// (kept in proportion with PreserveAspectRatio) on its BackColor. The animator clip animates
    /// the nested canvas and gives the shape its grapher before drawing it.
    /// </summary>
    public class MediaAnimatorShape : MediaBoxShape
    {
        private int _MovieWidth = 640;
        private int _MovieHeight = 480;
        private bool _PreserveAspectRatio = true;
        private Color _BackColor = Color.White;
        private Grapher _MyGrapher;
        private MemoryCad _Cad = new MemoryCad();

        public MediaAnimatorShape()
            : base(PointReal.Empty, PointReal.Empty)
        {
        }

        public int MovieWidth { get { return _MovieWidth; } set { _MovieWidth = value; } }
        public int MovieHeight { get { return _MovieHeight; } set { _MovieHeight = value; } }
        public bool PreserveAspectRatio { get { return _PreserveAspectRatio; } set { _PreserveAspectRatio = value; } }
        public Color BackColor { get { return _BackColor; } set { _BackColor = value; } }
        public MemoryCad Cad { get { return _Cad; } }

        /// <summary>
        /// The grapher of the nested canvas (the movie mapped onto the shape's rectangle on the
        /// screen); without one Draw makes the same mapping itself.
        /// </summary>
        public Grapher MyGrapher { set { _MyGrapher = value; } }

        /// <summary>
        /// Draws the rectangle with its effects, then the movie's area in BackColor with the shapes
        /// of the nested canvas on it.
        /// </summary>
        public override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            base.Draw(grapher, ref bitmap, graphics, clipArea, region, drawMode);
            if (drawMode == ShapeDrawMode.Rubber || drawMode == ShapeDrawMode.Draging || Bounds.IsEmpty())
            {
                return;
            }
            Grapher movie = _MyGrapher;
            if (movie == null)
            {
                movie = new Grapher(graphics.DpiX, graphics.DpiY);
                movie.SetViewPort(grapher.RealToRect(Bounds));
                movie.PreserveAspectRatio = _PreserveAspectRatio;
                movie.SetWindow(0.0, _MovieWidth, 0.0, _MovieHeight);
            }
            GraphicsState state = MediaEffects.Clip(graphics, region);
            Rectangle area = movie.RealToRect(new RectReal(0, 0, _MovieWidth, _MovieHeight));
            using (Brush brush = new SolidBrush(_BackColor))
            {
                graphics.FillRectangle(brush, area);
            }
            graphics.SetClip(area, CombineMode.Intersect);
            DrawCanvas(movie, ref bitmap, graphics, drawMode == ShapeDrawMode.Selected ? ShapeDrawMode.Normal : drawMode);
            graphics.Restore(state);
        }

        /// <summary>
        /// Draws the live shapes of the nested canvas, layer by layer, through the movie's
        /// grapher; a handler of the canvas's BeforePaintShape may skip a shape.
        /// </summary>
        private void DrawCanvas(Grapher movie, ref Bitmap bitmap, Graphics graphics, ShapeDrawMode drawMode)
        {
            RectReal wnd = movie.CurrentParams.VisualWindow;
            foreach (Layer layer in _Cad.Layers)
            {
                IShapeEnumerator shapes = layer.GetEnumerator();
                while (shapes.MoveNext())
                {
                    if (shapes.IsDeleted)
                    {
                        continue;
                    }
                    BaseShape shape = shapes.LoadShape();
                    bool draw = true;
                    _Cad.OnBeforePaintShape(layer, shapes.Oid, shape, movie, graphics, wnd, drawMode, ref draw);
                    if (draw)
                    {
                        shape.Draw(movie, ref bitmap, graphics, wnd, null, drawMode);
                    }
                }
            }
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            _MovieWidth = reader.ReadInt32();
            _MovieHeight = reader.ReadInt32();
            _PreserveAspectRatio = reader.ReadByte() != 0;
            _BackColor = Color.FromArgb(reader.ReadInt32());
            // The nested canvas is read as the animator clip reads its own: map data, layers, then
            // the document is opened.
            _Cad = new MemoryCad();
            _Cad.MapData.LoadFromStream(reader);
            for (int c = reader.ReadInt32(); c > 0; c--)
            {
                MemoryLayer layer = new MemoryLayer();
                layer.LoadFromStream(reader);
                _Cad.MemoryLayers.Add(layer.Header.Name, layer);
            }
            _Cad.DoOpen();
            _Cad.ClippingShape = reader.ReadString();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write(_MovieWidth);
            writer.Write(_MovieHeight);
            writer.Write((byte)(_PreserveAspectRatio ? 1 : 0));
            writer.Write(_BackColor.ToArgb());
            _Cad.MapData.SaveToStream(writer);
            writer.Write(_Cad.MemoryLayers.Count);
            foreach (MemoryLayer layer in _Cad.MemoryLayers.Values)
            {
                layer.SaveToStream(writer);
            }
            writer.Write(_Cad.ClippingShape);
        }
    }
}
