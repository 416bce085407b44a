using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// Base of the figures drawn in a turnable rectangle: the outline (DrawPoints, and so the hit
    /// tests) is the polygon of the figure laid out in the rectangle, the handles are the
    /// rectangle's, and a text is drawn inside the rectangle.
    /// </summary>
    public abstract class MediaBaseRectShape : MediaBoxShape
    {
        private MediaTextExShape _TextShape = new MediaTextExShape();

        protected MediaBaseRectShape()
            : base(PointReal.Empty, PointReal.Empty)
        {
        }

        public MediaTextExShape TextShape { get { return _TextShape; } }

        /// <summary>
        /// Adds the corners of the figure in the rectangle's own frame: x from 0 to width, y from
        /// 0 (bottom) to height (top).
        /// </summary>
        protected abstract void AddFigure(List<PointReal> figure, double width, double height);

        /// <summary>
        /// The figure in the turned rectangle, closed by its first point again.
        /// </summary>
        protected override Vector GetDrawPoints()
        {
            Vector box = CalcPolyPoints(null);
            double w = Globals.Dist2D(box[0], box[1]), h = Globals.Dist2D(box[0], box[3]);
            List<PointReal> figure = new List<PointReal>();
            AddFigure(figure, w, h);
            double fx = w > 0 ? 1 / w : 0, fy = h > 0 ? 1 / h : 0;
            Vector v = new Vector(figure.Count + 1);
            foreach (PointReal p in figure)
            {
                double u = p.X * fx, t = p.Y * fy;
                v.Add(box[0].X + (box[1].X - box[0].X) * u + (box[3].X - box[0].X) * t,
                    box[0].Y + (box[1].Y - box[0].Y) * u + (box[3].Y - box[0].Y) * t);
            }
            v.Add(v[0]);
            return v;
        }

        /// <summary>
        /// A quarter of the circle about (cx, cy), counter-clockwise from the given angle.
        /// </summary>
        protected static void AddCorner(List<PointReal> figure, double cx, double cy, double radius, double fromDegrees)
        {
            for (int i = 0; i <= 6; i++)
            {
                double a = (fromDegrees + i * 15) * Math.PI / 180;
                figure.Add(new PointReal(cx + radius * Math.Cos(a), cy + radius * Math.Sin(a)));
            }
        }

        /// <summary>
        /// A star of the given number of points touching the rectangle's sides, the first point
        /// up; inner is the size of the inner corners against the outer ones.
        /// </summary>
        protected static void AddStar(List<PointReal> figure, double width, double height, int points, double inner)
        {
            for (int i = 0; i < 2 * points; i++)
            {
                double a = Math.PI / 2 + i * Math.PI / points, k = i % 2 == 0 ? 0.5 : inner / 2;
                figure.Add(new PointReal(width / 2 + k * width * Math.Cos(a), height / 2 + k * height * Math.Sin(a)));
            }
        }

        public override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            base.Draw(grapher, ref bitmap, graphics, clipArea, region, drawMode);
            MediaEffects.DrawText(_TextShape, CalcPolyPoints(TransformMatrix), grapher, graphics, clipArea, drawMode);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            _TextShape = MediaEffects.LoadText(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            MediaEffects.SaveText(writer, _TextShape);
        }
    }
}
