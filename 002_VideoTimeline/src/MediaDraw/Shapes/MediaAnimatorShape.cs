using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// A nested animation: a canvas MovieWidth x MovieHeight shown in the shape's rectangle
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

        public MediaAnimatorShape()
            : base(PointReal.Empty, PointReal.Empty)
        {
        }

        public int MovieWidth { get { return _MovieWidth; } set { _MovieWidth = value; } }
        public int MovieHeight { get { return _MovieHeight; } set { _MovieHeight = value; } }
        public bool PreserveAspectRatio { get { return _PreserveAspectRatio; } set { _PreserveAspectRatio = value; } }
        public Color BackColor { get { return _BackColor; } set { _BackColor = value; } }

        /// <summary>
        /// The grapher of the nested canvas (the movie mapped onto the shape's rectangle on the
        /// screen); without one Draw makes the same mapping itself.
        /// </summary>
        public Grapher MyGrapher { set { _MyGrapher = value; } }

        /// <summary>
        /// The nested canvas is mapped onto the upright bounds, so the shape does not turn.
        /// </summary>
        public override bool CanRotate()
        {
            return false;
        }

        /// <summary>
        /// Draws the rectangle with its effects, then the movie's area in BackColor.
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
            using (Brush brush = new SolidBrush(_BackColor))
            {
                graphics.FillRectangle(brush, movie.RealToRect(new RectReal(0, 0, _MovieWidth, _MovieHeight)));
            }
            graphics.Restore(state);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            _MovieWidth = reader.ReadInt32();
            _MovieHeight = reader.ReadInt32();
            _PreserveAspectRatio = reader.ReadByte() != 0;
            _BackColor = Color.FromArgb(reader.ReadInt32());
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
        }
    }
}
