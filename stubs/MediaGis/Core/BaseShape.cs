// Stand-in for the Icm.MediaGis CAD engine: the base of every shape (points, styles, pending
// transform, bounds, hit-test hooks, stream format and a plain GDI+ Draw).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Icm.MediaGis.Core
{
    public abstract class BaseShape
    {
        private readonly Vector _Points;
        private string _Name = string.Empty;
        private string _CompositeOperation = "source-over";
        private double _RotationAngle;
        private MatrixReal _TransformMatrix;
        private RectReal _Bounds = RectReal.Invalid;

        // Each kind of shape creates the styles it has; the others stay null.
        protected PenStyle _PenStyle;
        protected BrushStyle _BrushStyle;
        protected FontStyle _FontStyle;

        protected BaseShape(int numPoints)
        {
            NumPoints = numPoints;
            _Points = new Vector(numPoints);
            _Points.Change = UpdateBounds;
        }

        public string Name { get { return _Name; } set { _Name = value ?? string.Empty; } }

        /// <summary>
        /// The number of points the kind of shape was built for: 5 for an outline of four
        /// corners closed by the first again.
        /// </summary>
        internal int NumPoints { get; }

        /// <summary>
        /// The index of the shape's exact type in Globals.RegisteredShapes (-1 when absent).
        /// </summary>
        public int ShapeIndex { get { return Globals.GetShapeIndex(GetType()); } }

        public string CompositeOperation { get { return _CompositeOperation; } set { _CompositeOperation = value; } }

        public PenStyle PenStyle { get { return _PenStyle; } }
        public BrushStyle BrushStyle { get { return _BrushStyle; } }
        public FontStyle FontStyle { get { return _FontStyle; } }
        /// <summary>
        /// No shape of the stand-in, nor of the project, has a point symbol.
        /// </summary>
        public SymbolStyle SymbolStyle { get { return null; } }

        /// <summary>
        /// The stored points; their meaning depends on the kind of shape.
        /// </summary>
        public Vector Points { get { return _Points; } }

        /// <summary>
        /// The outline as drawn, before the pending transform.
        /// </summary>
        public Vector DrawPoints { get { return GetDrawPoints(); } }

        protected virtual Vector GetDrawPoints()
        {
            return _Points;
        }

        /// <summary>
        /// The box around DrawPoints after the pending transform, as of the last UpdateBounds.
        /// </summary>
        public RectReal Bounds { get { return _Bounds; } }

        /// <summary>
        /// A pending transform that ApplyTransform moves into the points; null when none.
        /// </summary>
        public MatrixReal TransformMatrix { get { return _TransformMatrix; } }

        /// <summary>
        /// Radians, counter-clockwise (world Y up), about the centre of the shape.
        /// </summary>
        public double RotationAngle
        {
            get { return _RotationAngle; }
            set { _RotationAngle = value; UpdateBounds(); }
        }

        public void UpdateBounds()
        {
            if (_Points.InUpdate())
            {
                return;
            }
            Vector v = GetDrawPoints();
            _Bounds = v.Count == 0 ? RectReal.Invalid : MatrixReal.TransformBoundingBox2D(v.Bounds, _TransformMatrix);
        }

        /// <summary>
        /// Shapes whose size depends on the display (text) can measure here.
        /// </summary>
        public virtual void UpdateBounds(Grapher g)
        {
            UpdateBounds();
        }

        /// <summary>
        /// The centre of gravity of a closed shape, the mean of the points of an open one.
        /// </summary>
        public void Centroid(out double x, out double y)
        {
            PointReal p;
            Globals.FindCG(DrawPoints, out p, IsClosed());
            PointReal q = MatrixReal.TransformPoint2D(p, _TransformMatrix);
            x = q.X;
            y = q.Y;
        }

        public virtual bool IsClosed()
        {
            return false;
        }

        public virtual bool CanRotate()
        {
            return true;
        }

        /// <summary>
        /// Adds m after the pending transform.
        /// </summary>
        public void MatrixTransform(MatrixReal m)
        {
            if (_TransformMatrix == null)
            {
                _TransformMatrix = new MatrixReal(true);
            }
            MatrixReal.Matrix3x3PreMultiply(m, _TransformMatrix);
            UpdateBounds();
        }

        /// <summary>
        /// Moves the pending transform into the points and clears it.
        /// </summary>
        public virtual void ApplyTransform(Grapher g)
        {
            if (_TransformMatrix == null)
            {
                return;
            }
            _Points.BeginUpdate();
            for (int i = 0; i < _Points.Count; i++)
            {
                _Points[i] = MatrixReal.TransformPoint2D(_Points[i], _TransformMatrix);
            }
            ResetTransform();
            _Points.EndUpdate();
        }

        protected void ResetTransform()
        {
            _TransformMatrix = null;
            UpdateBounds();
        }

        #region Hit tests (this shape against another)

        // Nothing asks a shape these; they are here for the project's shapes to override.

        public virtual bool FullyContains(BaseShape shape)
        {
            return false;
        }

        public virtual bool Contains(BaseShape shape)
        {
            return false;
        }

        public virtual bool Intersects(BaseShape shape)
        {
            return false;
        }

        public virtual bool ContainsCentroid(BaseShape shape)
        {
            return false;
        }

        public virtual bool Outside(BaseShape shape)
        {
            return false;
        }

        public virtual bool FullyOutside(BaseShape shape)
        {
            return false;
        }

        #endregion

        #region Stream

        /// <summary>
        /// Version, name, composite operation, rotation, points, the styles the shape has and the
        /// pending transform.
        /// </summary>
        public virtual void SaveToStream(BinaryWriter writer)
        {
            writer.Write((short)100);
            writer.Write(_Name);
            writer.Write(_CompositeOperation ?? string.Empty);
            writer.Write(_RotationAngle);
            _Points.SaveToStream(writer);
            writer.Write(_PenStyle != null);
            if (_PenStyle != null) _PenStyle.SaveToStream(writer);
            writer.Write(_BrushStyle != null);
            if (_BrushStyle != null) _BrushStyle.SaveToStream(writer);
            writer.Write(_FontStyle != null);
            if (_FontStyle != null) _FontStyle.SaveToStream(writer);
            writer.Write(_TransformMatrix != null);
            if (_TransformMatrix != null) _TransformMatrix.WriteTo(writer);
        }

        public virtual void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();
            _Name = reader.ReadString();
            _CompositeOperation = reader.ReadString();
            _RotationAngle = reader.ReadDouble();
            _Points.BeginUpdate();
            _Points.LoadFromStream(reader);
            if (reader.ReadBoolean()) (_PenStyle = _PenStyle ?? new PenStyle()).LoadFromStream(reader);
            if (reader.ReadBoolean()) (_BrushStyle = _BrushStyle ?? new BrushStyle()).LoadFromStream(reader);
            if (reader.ReadBoolean()) (_FontStyle = _FontStyle ?? new FontStyle()).LoadFromStream(reader);
            _TransformMatrix = reader.ReadBoolean() ? MatrixReal.ReadFrom(reader) : null;
            _Points.EndUpdate();
        }

        #endregion

        /// <summary>
        /// Strokes DrawPoints with the pen and, when closed, fills them with the brush; Selected
        /// adds a dashed frame around the bounds. A region limits the drawing.
        /// </summary>
        public virtual void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            GraphicsState state = graphics.Save();
            if (region != null)
            {
                graphics.SetClip(region, CombineMode.Intersect);
            }
            DrawPoints.Draw(grapher, graphics, _PenStyle, IsClosed() ? _BrushStyle : null, _TransformMatrix, drawMode, IsClosed());
            graphics.Restore(state);
            DrawSelection(grapher, graphics, drawMode);
        }

        protected void DrawSelection(Grapher grapher, Graphics graphics, ShapeDrawMode drawMode)
        {
            if (drawMode != ShapeDrawMode.Selected || _Bounds.Width < 0)
            {
                return;
            }
            Rectangle r = grapher.RealToRect(_Bounds);
            r.Inflate(3, 3);
            using (Pen pen = new Pen(Globals.Preferences.RubberColor) { DashStyle = DashStyle.Dash })
            {
                graphics.DrawRectangle(pen, r);
            }
        }
    }
}
