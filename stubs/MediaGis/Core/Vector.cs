// Stand-in for the Icm.MediaGis CAD engine: the point list of a shape, with its geometry tests,
// its stream format and its plain GDI+ drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Icm.MediaGis.Core
{
    /// <summary>
    /// A list of points, optionally split into parts (Parts holds the start index of each part).
    /// Point tests return: -1 on the outline (within the tolerance), -2 inside, -3 outside.
    /// </summary>
    public class Vector : IEnumerable<PointReal>
    {
        private readonly List<PointReal> _Points;
        private readonly IntegerList _Parts = new IntegerList();
        private int _UpdateCount;

        /// <summary>
        /// Called after each change of the points made outside BeginUpdate/EndUpdate.
        /// </summary>
        public ValueChanged Change;

        public Vector(int capacity)
        {
            _Points = new List<PointReal>(capacity);
        }

        /// <summary>
        /// Every vector grows as points are added: the one caller (DrawTrackItem) is only ever
        /// given true.
        /// </summary>
        public bool CanGrow
        {
            set { }
        }

        public bool InUpdate()
        {
            return _UpdateCount > 0;
        }

        public void BeginUpdate()
        {
            _UpdateCount++;
        }

        public void EndUpdate()
        {
            if (_UpdateCount > 0 && --_UpdateCount == 0)
            {
                Changed();
            }
        }

        private void Changed()
        {
            if (_UpdateCount == 0 && Change != null)
            {
                Change();
            }
        }

        public int Count
        {
            get { return _Points.Count; }
        }

        public PointReal this[int index]
        {
            get { return _Points[index]; }
            set { _Points[index] = value; Changed(); }
        }

        public IntegerList Parts
        {
            get { return _Parts; }
        }

        /// <summary>
        /// Invalid when there are no points.
        /// </summary>
        public RectReal Bounds
        {
            get
            {
                RectReal r = RectReal.Invalid;
                foreach (PointReal p in _Points)
                {
                    Globals.MinBound(ref r.Emin, p);
                    Globals.MaxBound(ref r.Emax, p);
                }
                return r;
            }
        }

        public void Add(PointReal p)
        {
            _Points.Add(p);
            Changed();
        }

        public void Add(double x, double y)
        {
            Add(new PointReal(x, y));
        }

        public void Clear()
        {
            _Points.Clear();
            _Parts.Clear();
            Changed();
        }

        public void CopyFrom(Vector v)
        {
            _Points.Clear();
            _Points.AddRange(v._Points);
            _Parts.Clear();
            _Parts.AddRange(v._Parts);
            Changed();
        }

        /// <summary>
        /// The points of each part, transformed by m (null is identity).
        /// </summary>
        internal List<List<PointReal>> Rings(MatrixReal m)
        {
            List<List<PointReal>> rings = new List<List<PointReal>>();
            int parts = Math.Max(1, _Parts.Count);
            for (int i = 0; i < parts; i++)
            {
                int start = _Parts.Count > 0 ? _Parts[i] : 0;
                int end = i + 1 < _Parts.Count ? _Parts[i + 1] : _Points.Count;
                List<PointReal> ring = new List<PointReal>();
                for (int j = start; j < end; j++)
                {
                    ring.Add(MatrixReal.TransformPoint2D(_Points[j], m));
                }
                rings.Add(ring);
            }
            return rings;
        }

        /// <summary>
        /// Sum of the segment lengths of every part; closed adds each part's closing segment.
        /// </summary>
        public double Perimeter(bool closed)
        {
            double len = 0;
            foreach (List<PointReal> ring in Rings(null))
            {
                for (int i = 1; i < ring.Count; i++)
                {
                    len += Globals.Dist2D(ring[i - 1], ring[i]);
                }
                if (closed && ring.Count > 2)
                {
                    len += Globals.Dist2D(ring[ring.Count - 1], ring[0]);
                }
            }
            return len;
        }

        /// <summary>
        /// Even-odd test over every part: -1 within tol of an edge, -2 inside, -3 outside; dist is
        /// the distance to the nearest edge.
        /// </summary>
        public int PointInPolygon2D(PointReal p, out double dist, double tol, MatrixReal m)
        {
            bool inside = false;
            dist = double.MaxValue;
            foreach (List<PointReal> ring in Rings(m))
            {
                for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                {
                    PointReal a = ring[i], b = ring[j];
                    dist = Math.Min(dist, Globals.Dist2D(p, Globals.ClosestOnSegment(p, a, b)));
                    if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    {
                        inside = !inside;
                    }
                }
            }
            if (dist <= tol)
            {
                return -1;
            }
            return inside ? -2 : -3;
        }

        /// <summary>
        /// The same codes as PointInPolygon2D, without a transform.
        /// </summary>
        public int VertLineMethodPointInPolygon2D(PointReal p, out double dist, double tol)
        {
            return PointInPolygon2D(p, out dist, tol, null);
        }

        /// <summary>
        /// -1 when p lies within tol of the open polyline of any part, otherwise -3; dist is the
        /// distance to the nearest segment.
        /// </summary>
        public int PointOnPolyLine2D(PointReal p, ref double dist, double tol, MatrixReal m)
        {
            dist = double.MaxValue;
            foreach (List<PointReal> ring in Rings(m))
            {
                for (int i = 0; i < ring.Count; i++)
                {
                    PointReal a = ring[i], b = ring[Math.Min(i + 1, ring.Count - 1)];
                    dist = Math.Min(dist, Globals.Dist2D(p, Globals.ClosestOnSegment(p, a, b)));
                }
            }
            return dist <= tol ? -1 : -3;
        }

        /// <summary>
        /// True for a negative signed area (world Y up).
        /// </summary>
        public bool RotatesClockWise()
        {
            return Globals.SignedArea(_Points) < 0;
        }

        /// <summary>
        /// The point at the given distance along the polyline, on the segment index1..index2.
        /// False (and the last point) when the distance is past the end.
        /// </summary>
        public bool TravelDistance(double distance, out PointReal p, out int index1, out int index2)
        {
            double walked = 0;
            for (int i = 1; i < _Points.Count; i++)
            {
                double len = Globals.Dist2D(_Points[i - 1], _Points[i]);
                if (walked + len >= distance && len > 0)
                {
                    double t = Math.Max(0, distance - walked) / len;
                    p = new PointReal(_Points[i - 1].X + (_Points[i].X - _Points[i - 1].X) * t, _Points[i - 1].Y + (_Points[i].Y - _Points[i - 1].Y) * t);
                    index1 = i - 1;
                    index2 = i;
                    return true;
                }
                walked += len;
            }
            index1 = index2 = _Points.Count - 1;
            p = _Points.Count > 0 ? _Points[_Points.Count - 1] : PointReal.Empty;
            return false;
        }

        public void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();
            int count = reader.ReadInt32();
            _Points.Clear();
            for (int i = 0; i < count; i++)
            {
                double x = reader.ReadDouble();
                _Points.Add(new PointReal(x, reader.ReadDouble()));
            }
            count = reader.ReadInt32();
            _Parts.Clear();
            for (int i = 0; i < count; i++)
            {
                _Parts.Add(reader.ReadInt32());
            }
            Changed();
        }

        public void SaveToStream(BinaryWriter writer)
        {
            writer.Write((short)100);
            writer.Write(_Points.Count);
            foreach (PointReal p in _Points)
            {
                writer.Write(p.X);
                writer.Write(p.Y);
            }
            writer.Write(_Parts.Count);
            foreach (int part in _Parts)
            {
                writer.Write(part);
            }
        }

        /// <summary>
        /// Fills the closed outline with the brush and strokes it with the pen (either may be null).
        /// Rubber and dragging modes draw only a dashed outline in the rubber colour.
        /// </summary>
        public void DrawClosed(Grapher grapher, Graphics graphics, RectReal clipArea, RectReal clipArea2,
            PenStyle pen, BrushStyle brush, MatrixReal m, ShapeDrawMode mode)
        {
            Draw(grapher, graphics, pen, brush, m, mode, true);
        }

        internal void Draw(Grapher grapher, Graphics graphics, PenStyle pen, BrushStyle brush, MatrixReal m, ShapeDrawMode mode, bool closed)
        {
            using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
            {
                foreach (List<PointReal> ring in Rings(m))
                {
                    if (ring.Count < 2)
                    {
                        continue;
                    }
                    path.StartFigure();
                    path.AddLines(ring.ConvertAll(p => grapher.RealToPointF(p)).ToArray());
                    if (closed)
                    {
                        path.CloseFigure();
                    }
                }
                if (path.PointCount == 0)
                {
                    return;
                }
                bool rubber = mode == ShapeDrawMode.Rubber || mode == ShapeDrawMode.Draging;
                if (closed && brush != null && !rubber)
                {
                    using (Brush b = brush.CreateGradientBrush(Rectangle.Round(path.GetBounds())))
                    {
                        if (b != null)
                        {
                            graphics.FillPath(b, path);
                        }
                    }
                }
                if (rubber)
                {
                    using (Pen p = new Pen(Globals.Preferences.RubberColor) { DashStyle = DashStyle.Dash })
                    {
                        graphics.DrawPath(p, path);
                    }
                }
                else if (pen != null)
                {
                    using (Pen p = pen.CreatePen(grapher.GetPixelsForPen(pen.Thickness)))
                    {
                        graphics.DrawPath(p, path);
                    }
                }
            }
        }

        public IEnumerator<PointReal> GetEnumerator()
        {
            return _Points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
