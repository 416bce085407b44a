// Stand-in for the Icm.MediaGis CAD engine: the engine's own kinds of shape, which the project's
// media shapes derive from.
using System;
using System.Drawing;
using System.IO;

namespace Icm.MediaGis.Core
{
    /// <summary>
    /// Points[0] and Points[1] are opposite corners of the unrotated box; RotationAngle turns it
    /// about its centre.
    /// </summary>
    public class RectangleShape : BaseShape
    {
        public RectangleShape(PointReal p1, PointReal p2)
            : base(2)
        {
            _PenStyle = new PenStyle();
            _BrushStyle = new BrushStyle();
            Points.Add(p1);
            Points.Add(p2);
        }

        public override bool IsClosed()
        {
            return true;
        }

        protected override Vector GetDrawPoints()
        {
            return CalcPolyPoints(null);
        }

        private RectReal Box()
        {
            return Points.Count < 2 ? new RectReal() : Globals.ReorderRect2D(new RectReal(Points[0], Points[1]));
        }

        /// <summary>
        /// The corners (xmin,ymin), (xmax,ymin), (xmax,ymax), (xmin,ymax) and the first again,
        /// rotated by RotationAngle about the centre and then transformed by m (null: none).
        /// </summary>
        protected Vector CalcPolyPoints(MatrixReal m)
        {
            RectReal r = Box();
            MatrixReal rot = MatrixReal.Rotate2D(RotationAngle, r.Center);
            Vector v = new Vector(5);
            foreach (PointReal p in new[] { r.Emin, new PointReal(r.Xmax, r.Ymin), r.Emax, new PointReal(r.Xmin, r.Ymax), r.Emin })
            {
                v.Add(MatrixReal.TransformPoint2D(MatrixReal.TransformPoint2D(p, rot), m));
            }
            return v;
        }

        /// <summary>
        /// p1 is the centre of rotation, p2 the rotation handle beyond the middle of the top edge.
        /// </summary>
        protected void MoveAndRotateControlPts(out PointReal p1, out PointReal p2)
        {
            Vector q = CalcPolyPoints(null);
            p1 = Mid(q[0], q[2]);
            PointReal top = Mid(q[2], q[3]);
            p2 = new PointReal(top.X + (top.X - p1.X) / 2, top.Y + (top.Y - p1.Y) / 2);
        }

        private static PointReal Mid(PointReal a, PointReal b)
        {
            return new PointReal((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        }

        /// <summary>
        /// 0-3 the corners, 4-7 the middles of the edges (bottom, right, top, left), 8 the centre,
        /// 9 the rotation handle.
        /// </summary>
        public virtual Vector GetControlPoints(Grapher grapher)
        {
            Vector q = CalcPolyPoints(null);
            PointReal c, h;
            MoveAndRotateControlPts(out c, out h);
            Vector v = new Vector(10);
            for (int i = 0; i < 4; i++)
            {
                v.Add(q[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                v.Add(Mid(q[i], q[i + 1]));
            }
            v.Add(c);
            v.Add(h);
            return v;
        }

        public virtual ControlPointType GetControlPointType(int index)
        {
            return index == 9 ? ControlPointType.External : index == 8 ? ControlPointType.Normal : ControlPointType.Node;
        }

        /// <summary>
        /// A corner or edge handle resizes with the opposite side kept, the centre moves the
        /// shape and the rotation handle turns it.
        /// </summary>
        public virtual void UpdateControlPoint(Grapher grapher, int index, PointReal value)
        {
            PointReal c, h;
            MoveAndRotateControlPts(out c, out h);
            if (index == 9)
            {
                RotationAngle = Globals.Angle2D(c, value) - Math.PI / 2;
                return;
            }
            RectReal r = Box();
            double x0 = r.Xmin, y0 = r.Ymin, x1 = r.Xmax, y1 = r.Ymax;
            PointReal v = MatrixReal.TransformPoint2D(value, MatrixReal.Rotate2D(-RotationAngle, c));
            switch (index)
            {
                case 0: x0 = v.X; y0 = v.Y; break;
                case 1: x1 = v.X; y0 = v.Y; break;
                case 2: x1 = v.X; y1 = v.Y; break;
                case 3: x0 = v.X; y1 = v.Y; break;
                case 4: y0 = v.Y; break;
                case 5: x1 = v.X; break;
                case 6: y1 = v.Y; break;
                case 7: x0 = v.X; break;
                case 8:
                    x0 += v.X - c.X; x1 += v.X - c.X;
                    y0 += v.Y - c.Y; y1 += v.Y - c.Y;
                    break;
                default: return;
            }
            RectReal n = Globals.ReorderRect2D(new RectReal(x0, y0, x1, y1));
            SetBox(MatrixReal.TransformPoint2D(n.Center, MatrixReal.Rotate2D(RotationAngle, c)), n.Width, n.Height);
        }

        private void SetBox(PointReal centre, double width, double height)
        {
            Points.BeginUpdate();
            Points[0] = new PointReal(centre.X - width / 2, centre.Y - height / 2);
            Points[1] = new PointReal(centre.X + width / 2, centre.Y + height / 2);
            Points.EndUpdate();
        }

        /// <summary>
        /// The transformed corners give the new box and rotation (a skew becomes a rectangle).
        /// </summary>
        public override void ApplyTransform(Grapher g)
        {
            if (TransformMatrix == null)
            {
                return;
            }
            Vector q = CalcPolyPoints(TransformMatrix);
            Points.BeginUpdate();
            RotationAngle = Globals.Angle2D(q[0], q[1]);
            ResetTransform();
            SetBox(Mid(q[0], q[2]), Globals.Dist2D(q[0], q[1]), Globals.Dist2D(q[1], q[2]));
            Points.EndUpdate();
        }
    }

    /// <summary>
    /// The ellipse inscribed in the rectangle of its two corner points.
    /// </summary>
    public class EllipseShape : RectangleShape
    {
        private int _NumPointsInCurve = 72;

        public EllipseShape()
            : base(PointReal.Empty, PointReal.Empty)
        {
        }

        public int NumPointsInCurve
        {
            get { return _NumPointsInCurve; }
            set { _NumPointsInCurve = value; UpdateBounds(); }
        }

        protected override Vector GetDrawPoints()
        {
            Vector box = CalcPolyPoints(null);
            PointReal c = new PointReal((box[0].X + box[2].X) / 2, (box[0].Y + box[2].Y) / 2);
            double a = Globals.Dist2D(box[0], box[1]) / 2, b = Globals.Dist2D(box[1], box[2]) / 2;
            double cos = Math.Cos(RotationAngle), sin = Math.Sin(RotationAngle);
            int n = Math.Max(8, _NumPointsInCurve);
            Vector v = new Vector(n + 1);
            for (int i = 0; i <= n; i++)
            {
                double t = 2 * Math.PI * i / n, x = a * Math.Cos(t), y = b * Math.Sin(t);
                v.Add(c.X + x * cos - y * sin, c.Y + x * sin + y * cos);
            }
            return v;
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            writer.Write(_NumPointsInCurve);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            NumPointsInCurve = reader.ReadInt32();
        }
    }

    /// <summary>
    /// The box an image is drawn in.
    /// </summary>
    public class ImageShape : RectangleShape
    {
        public ImageShape(PointReal p1, PointReal p2)
            : base(p1, p2)
        {
        }
    }

    public class PolygonShape : BaseShape
    {
        public PolygonShape(int numPoints)
            : base(numPoints)
        {
            _PenStyle = new PenStyle();
            _BrushStyle = new BrushStyle();
        }

        public PolygonShape(PointReal[] points)
            : this(points.Length)
        {
            foreach (PointReal p in points)
            {
                Points.Add(p);
            }
        }

        public PolygonShape(Vector points)
            : this(points.Count)
        {
            Points.CopyFrom(points);
        }

        /// <summary>
        /// The outline of another shape, with its pen and brush.
        /// </summary>
        public PolygonShape(BaseShape shape)
            : this(shape.DrawPoints)
        {
            if (shape.PenStyle != null) PenStyle.CopyFrom(shape.PenStyle);
            if (shape.BrushStyle != null) BrushStyle.CopyFrom(shape.BrushStyle);
        }

        public override bool IsClosed()
        {
            return true;
        }
    }

    public class PolylineShape : BaseShape
    {
        public PolylineShape(int numPoints)
            : base(numPoints)
        {
            _PenStyle = new PenStyle();
        }

        public PolylineShape(Vector points)
            : this(points.Count)
        {
            Points.CopyFrom(points);
        }
    }

    /// <summary>
    /// A clamped uniform B-spline of the given Order (degree + 1) over the control points.
    /// </summary>
    public class SplineShape : BaseShape
    {
        private int _NumPointsInCurve = 50;
        private int _Order = 3;

        public SplineShape(int numPts)
            : base(numPts)
        {
            _PenStyle = new PenStyle();
        }

        public SplineShape(PointReal[] pts)
            : this(pts.Length)
        {
            foreach (PointReal p in pts)
            {
                Points.Add(p);
            }
        }

        public int NumPointsInCurve { get { return _NumPointsInCurve; } set { _NumPointsInCurve = value; UpdateBounds(); } }
        public int Order { get { return _Order; } set { _Order = value; UpdateBounds(); } }

        protected override Vector GetDrawPoints()
        {
            int n = Points.Count, p = Math.Min(Math.Max(_Order - 1, 1), n - 1), samples = Math.Max(2, _NumPointsInCurve);
            if (n < 3)
            {
                return Points;
            }
            double[] knots = new double[n + p + 1];
            for (int i = 0; i < knots.Length; i++)
            {
                knots[i] = i <= p ? 0 : i >= n ? 1 : (double)(i - p) / (n - p);
            }
            Vector v = new Vector(samples);
            for (int s = 0; s < samples; s++)
            {
                // de Boor's algorithm on the knot span holding t.
                double t = (double)s / (samples - 1);
                int k = p;
                while (k < n - 1 && t >= knots[k + 1])
                {
                    k++;
                }
                PointReal[] d = new PointReal[p + 1];
                for (int j = 0; j <= p; j++)
                {
                    d[j] = Points[k - p + j];
                }
                for (int r = 1; r <= p; r++)
                {
                    for (int j = p; j >= r; j--)
                    {
                        int i = k - p + j;
                        double den = knots[i + p - r + 1] - knots[i], a = den == 0 ? 0 : (t - knots[i]) / den;
                        d[j] = new PointReal((1 - a) * d[j - 1].X + a * d[j].X, (1 - a) * d[j - 1].Y + a * d[j].Y);
                    }
                }
                v.Add(d[p]);
            }
            return v;
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            writer.Write(_NumPointsInCurve);
            writer.Write(_Order);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            _NumPointsInCurve = reader.ReadInt32();
            Order = reader.ReadInt32();
        }
    }

    /// <summary>
    /// Points[0] is the centre, Points[1] the start and Points[2] the end of a counter-clockwise
    /// arc; its radius is the distance to the start.
    /// </summary>
    public class ArcShape : BaseShape
    {
        private int _NumPointsInCurve = 36;
        private ArcStyle _ArcStyle = ArcStyle.Open;

        public ArcShape()
            : base(3)
        {
            _PenStyle = new PenStyle();
            _BrushStyle = new BrushStyle();
            Points.BeginUpdate();
            Points.Add(0, 0);
            Points.Add(1, 0);
            Points.Add(0, 1);
            Points.EndUpdate();
        }

        public PointReal Center
        {
            get { return Points[0]; }
            set
            {
                double dx = value.X - Points[0].X, dy = value.Y - Points[0].Y;
                Points.BeginUpdate();
                for (int i = 0; i < 3; i++)
                {
                    Points[i] = new PointReal(Points[i].X + dx, Points[i].Y + dy);
                }
                Points.EndUpdate();
            }
        }

        public double Radius
        {
            get { return Globals.Dist2D(Points[0], Points[1]); }
            set
            {
                Points.BeginUpdate();
                for (int i = 1; i < 3; i++)
                {
                    double a = Globals.Angle2D(Points[0], Points[i]);
                    Points[i] = new PointReal(Points[0].X + value * Math.Cos(a), Points[0].Y + value * Math.Sin(a));
                }
                Points.EndUpdate();
            }
        }

        public int NumPointsInCurve { get { return _NumPointsInCurve; } set { _NumPointsInCurve = value; UpdateBounds(); } }
        public ArcStyle ArcStyle { get { return _ArcStyle; } set { _ArcStyle = value; UpdateBounds(); } }

        public override bool IsClosed()
        {
            return _ArcStyle != ArcStyle.Open;
        }

        protected override Vector GetDrawPoints()
        {
            if (Points.Count < 3)
            {
                return Points;
            }
            PointReal c = Points[0];
            double r = Radius, a0 = Globals.Angle2D(c, Points[1]), sweep = Globals.Angle2D(c, Points[2]) - a0;
            if (sweep <= 0)
            {
                sweep += 2 * Math.PI;
            }
            int n = Math.Max(2, _NumPointsInCurve);
            Vector v = new Vector(n + 2);
            for (int i = 0; i <= n; i++)
            {
                double a = a0 + sweep * i / n;
                v.Add(c.X + r * Math.Cos(a), c.Y + r * Math.Sin(a));
            }
            if (_ArcStyle == ArcStyle.Pie)
            {
                v.Add(c);
            }
            return v;
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            writer.Write(_NumPointsInCurve);
            writer.Write((byte)_ArcStyle);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            _NumPointsInCurve = reader.ReadInt32();
            ArcStyle = (ArcStyle)reader.ReadByte();
        }
    }

    /// <summary>
    /// Text whose top-left corner is Points[0]. Height is the height of a line (the font size)
    /// in world units; Width is the width of the box the text wraps in (0: no wrapping).
    /// </summary>
    public class TextShape : BaseShape
    {
        private string _Text = string.Empty;
        private double _Width;
        private double _Height = 12;

        public TextShape()
            : base(1)
        {
            _FontStyle = new FontStyle();
            Points.Add(PointReal.Empty);
        }

        public string Text { get { return _Text; } set { _Text = value ?? string.Empty; UpdateBounds(); } }
        public double Width { get { return _Width; } set { _Width = value; UpdateBounds(); } }
        public double Height { get { return _Height; } set { _Height = value; UpdateBounds(); } }

        public override bool IsClosed()
        {
            return true;
        }

        private string[] Lines()
        {
            return _Text.Split('\n');
        }

        /// <summary>
        /// Width, or without one about the width of the longest line in a font lineHeight high.
        /// </summary>
        protected double BoxWidth(double lineHeight)
        {
            int longest = 0;
            foreach (string line in Lines())
            {
                longest = Math.Max(longest, line.Length);
            }
            return _Width > 0 ? _Width : lineHeight * 0.6 * longest;
        }

        protected override Vector GetDrawPoints()
        {
            return BoxPoints(BoxWidth(_Height), _Height * Lines().Length);
        }

        /// <summary>
        /// The box w wide and h high, turned by RotationAngle: bottom-left, bottom-right,
        /// top-right, top-left (Points[0]) and bottom-left again.
        /// </summary>
        protected Vector BoxPoints(double w, double h)
        {
            PointReal o = Points[0];
            double cos = Math.Cos(RotationAngle), sin = Math.Sin(RotationAngle);
            Vector v = new Vector(5);
            v.Add(o.X + h * sin, o.Y - h * cos);
            v.Add(o.X + w * cos + h * sin, o.Y + w * sin - h * cos);
            v.Add(o.X + w * cos, o.Y + w * sin);
            v.Add(o);
            v.Add(v[0]);
            return v;
        }

        /// <summary>
        /// The transformed box gives the new corner, rotation, width and line height.
        /// </summary>
        public override void ApplyTransform(Grapher g)
        {
            if (TransformMatrix == null)
            {
                return;
            }
            Vector before = DrawPoints, q = new Vector(5);
            foreach (PointReal p in before)
            {
                q.Add(MatrixReal.TransformPoint2D(p, TransformMatrix));
            }
            double h = Globals.Dist2D(before[0], before[3]);
            Points.BeginUpdate();
            RotationAngle = Globals.Angle2D(q[0], q[1]);
            _Height = h > 0 ? _Height * Globals.Dist2D(q[0], q[3]) / h : _Height;
            _Width = _Width > 0 ? Globals.Dist2D(q[0], q[1]) : 0;
            Points[0] = q[3];
            ResetTransform();
            Points.EndUpdate();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            writer.Write(_Text);
            writer.Write(_Width);
            writer.Write(_Height);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            _Text = reader.ReadString();
            _Width = reader.ReadDouble();
            Height = reader.ReadDouble();
        }
    }

    /// <summary>
    /// Shapes kept and drawn together; its outline is the box around them (call UpdateBounds
    /// after changing Shapes).
    /// </summary>
    public class GroupShape : BaseShape
    {
        private readonly ShapeList _Shapes = new ShapeList();

        public GroupShape()
            : base(0)
        {
        }

        public ShapeList Shapes { get { return _Shapes; } }

        public override bool IsClosed()
        {
            return true;
        }

        protected override Vector GetDrawPoints()
        {
            RectReal r = RectReal.Invalid;
            foreach (BaseShape s in _Shapes)
            {
                Globals.MinBound(ref r.Emin, s.Bounds.Emin);
                Globals.MaxBound(ref r.Emax, s.Bounds.Emax);
            }
            Vector v = new Vector(5);
            if (_Shapes.Count > 0)
            {
                foreach (PointReal p in new[] { r.Emin, new PointReal(r.Xmax, r.Ymin), r.Emax, new PointReal(r.Xmin, r.Ymax), r.Emin })
                {
                    v.Add(p);
                }
            }
            return v;
        }

        public override void ApplyTransform(Grapher g)
        {
            if (TransformMatrix == null)
            {
                return;
            }
            foreach (BaseShape s in _Shapes)
            {
                s.MatrixTransform(TransformMatrix);
                s.ApplyTransform(g);
            }
            ResetTransform();
        }

        public override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            foreach (BaseShape s in _Shapes)
            {
                s.Draw(grapher, ref bitmap, graphics, clipArea, region, drawMode == ShapeDrawMode.Selected ? ShapeDrawMode.Normal : drawMode);
            }
            DrawSelection(grapher, graphics, drawMode);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            writer.Write(_Shapes.Count);
            foreach (BaseShape s in _Shapes)
            {
                Globals.WriteShape(writer, s);
            }
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // The members are loaded into those the group holds, so a reference to one stays the
            // group's member.
            BaseShape[] members = _Shapes.ToArray();
            _Shapes.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                _Shapes.Add(Globals.ReadShape(reader, i < members.Length ? members[i] : null));
            }
            UpdateBounds();
        }
    }
}
