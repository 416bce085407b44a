// Stand-in for the Icm.MediaGis CAD engine: its global settings, the shape registry, the shape
// stream envelope and the 2D geometry helpers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Icm.MediaGis.Core
{
    public class GridSettings
    {
        public bool ShowGrid { get; set; }
    }

    /// <summary>
    /// Engine settings; images are loaded by name from ImagesPath.
    /// </summary>
    public class MapPreferences
    {
        private readonly GridSettings _GridInfo = new GridSettings();
        private readonly Dictionary<string, Image> _Images = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        public GridSettings GridInfo { get { return _GridInfo; } }

        /// <summary>
        /// Images already loaded, by name; GetImage returns these without loading.
        /// </summary>
        public IDictionary<string, Image> Images { get { return _Images; } }

        public string ImagesPath { get; set; } = string.Empty;
        public int NumDecimals { get; } = 2;
        public Color RubberColor { get; } = Color.Red;

        /// <summary>
        /// The cached image, or a new one loaded from ImagesPath (owned is then true: the caller
        /// disposes it); null when there is no such file.
        /// </summary>
        public Image GetImage(string name, out bool owned)
        {
            owned = false;
            Image image;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (_Images.TryGetValue(name, out image))
            {
                return image;
            }
            string path = Path.Combine(ImagesPath, name);
            if (!File.Exists(path))
            {
                return null;
            }
            owned = true;
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }
    }

    public class RegisteredShapeInfo
    {
        public Type Type { get; set; }
        public string Name { get; set; }
    }

    public class PolyReduction
    {
        public float Pixeles { get; set; } = 1f;
    }

    public static class Globals
    {
        internal const double Fuzz = 1e-6;

        private static readonly MapPreferences _Preferences = new MapPreferences();
        private static readonly List<RegisteredShapeInfo> _RegisteredShapes = new List<RegisteredShapeInfo>();
        private static readonly PolyReduction _PolyReductionParams = new PolyReduction();

        /// <summary>
        /// The registry slot of the engine's polygon (the project replaces the type in place).
        /// </summary>
        internal static int PolygonIndex;

        static Globals()
        {
            RegisterShape("Polyline", typeof(PolylineShape));
            PolygonIndex = _RegisteredShapes.Count;
            RegisterShape("Polygon", typeof(PolygonShape));
            RegisterShape("Rectangle", typeof(RectangleShape));
            RegisterShape("Arc", typeof(ArcShape));
            RegisterShape("Ellipse", typeof(EllipseShape));
            RegisterShape("Image", typeof(ImageShape));
            RegisterShape("Spline", typeof(SplineShape));
            RegisterShape("Group", typeof(GroupShape));
            RegisterShape("Text", typeof(TextShape));
        }

        public static MapPreferences Preferences { get { return _Preferences; } }
        public static List<RegisteredShapeInfo> RegisteredShapes { get { return _RegisteredShapes; } }
        public static PolyReduction PolyReductionParams { get { return _PolyReductionParams; } }
        public static readonly MatrixReal IDENTITY_MATRIX2D = MatrixReal.IDENTITY_MATRIX2D;

        #region Shape registry

        public static void RegisterShape(string name, Type type)
        {
            _RegisteredShapes.Add(new RegisteredShapeInfo { Name = name, Type = type });
        }

        public static int GetShapeIndex(Type t)
        {
            return _RegisteredShapes.FindIndex(r => r.Type == t);
        }

        /// <summary>
        /// A new shape of the registered type, through its (int numPoints) constructor, else its
        /// () constructor (the project replaces the engine's rectangle and image, which have
        /// neither, before it creates shapes).
        /// </summary>
        public static BaseShape CreateShape(int shapeIndex, int numPoints)
        {
            Type t = _RegisteredShapes[shapeIndex].Type;
            if (t.GetConstructor(new[] { typeof(int) }) != null)
            {
                return (BaseShape)Activator.CreateInstance(t, numPoints);
            }
            return (BaseShape)Activator.CreateInstance(t);
        }

        /// <summary>
        /// The envelope of a stored shape: shape index, number of points, then SaveToStream.
        /// </summary>
        internal static void WriteShape(BinaryWriter writer, BaseShape shape)
        {
            writer.Write(shape.ShapeIndex);
            writer.Write(shape.Points.Count);
            shape.SaveToStream(writer);
        }

        /// <summary>
        /// Reads an envelope into the given shape, or into a new one when into is null or (a
        /// group's member) of another kind.
        /// </summary>
        internal static BaseShape ReadShape(BinaryReader reader, BaseShape into)
        {
            int index = reader.ReadInt32();
            int numPoints = reader.ReadInt32();
            BaseShape shape = into != null && into.ShapeIndex == index ? into : CreateShape(index, numPoints);
            shape.LoadFromStream(reader);
            return shape;
        }

        internal static byte[] ShapeToBytes(BaseShape shape)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                WriteShape(new BinaryWriter(stream), shape);
                return stream.ToArray();
            }
        }

        internal static BaseShape ShapeFromBytes(byte[] data, BaseShape into)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return ReadShape(new BinaryReader(stream), into);
            }
        }

        #endregion

        #region Geometry

        public static MatrixReal Translate2D(double dx, double dy)
        {
            return MatrixReal.Translate2D(dx, dy);
        }

        public static MatrixReal Rotate2D(double angle, PointReal centre)
        {
            return MatrixReal.Rotate2D(angle, centre);
        }

        public static MatrixReal Scale2D(double sx, double sy, PointReal centre)
        {
            return MatrixReal.Scale2D(sx, sy, centre);
        }

        public static PointReal TransformPoint2D(PointReal p, MatrixReal m)
        {
            return MatrixReal.TransformPoint2D(p, m);
        }

        public static RectReal TransformRect2D(RectReal r, MatrixReal m)
        {
            return MatrixReal.TransformBoundingBox2D(r, m);
        }

        public static PointReal Point2D(double x, double y)
        {
            return new PointReal(x, y);
        }

        public static double Dist2D(PointReal a, PointReal b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        /// <summary>
        /// The direction from one point to the other, in radians.
        /// </summary>
        public static double Angle2D(PointReal from, PointReal to)
        {
            return Math.Atan2(to.Y - from.Y, to.X - from.X);
        }

        internal static double SignedArea(IList<PointReal> v)
        {
            double a = 0;
            for (int i = 0, j = v.Count - 1; i < v.Count; j = i++)
            {
                a += v[j].X * v[i].Y - v[i].X * v[j].Y;
            }
            return a / 2;
        }

        public static double Area2D(Vector v)
        {
            return Math.Abs(SignedArea(new List<PointReal>(v)));
        }

        /// <summary>
        /// The centre of gravity of the polygon (asCentreOfGravity, when it has an area), else
        /// the mean of the points.
        /// </summary>
        public static void FindCG(Vector v, out PointReal p, bool asCentreOfGravity)
        {
            List<PointReal> pts = new List<PointReal>(v);
            double area = SignedArea(pts), x = 0, y = 0;
            if (asCentreOfGravity && Math.Abs(area) > Fuzz)
            {
                for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
                {
                    double f = pts[j].X * pts[i].Y - pts[i].X * pts[j].Y;
                    x += (pts[j].X + pts[i].X) * f;
                    y += (pts[j].Y + pts[i].Y) * f;
                }
                p = new PointReal(x / (6 * area), y / (6 * area));
                return;
            }
            foreach (PointReal q in pts)
            {
                x += q.X;
                y += q.Y;
            }
            p = pts.Count == 0 ? PointReal.Empty : new PointReal(x / pts.Count, y / pts.Count);
        }

        internal static PointReal ClosestOnSegment(PointReal p, PointReal a, PointReal b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len));
            return new PointReal(a.X + t * dx, a.Y + t * dy);
        }

        /// <summary>
        /// The foot of the perpendicular from p to the line through a and b.
        /// </summary>
        public static PointReal Perpend(PointReal p, PointReal a, PointReal b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, len = dx * dx + dy * dy;
            double t = len == 0 ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len;
            return new PointReal(a.X + t * dx, a.Y + t * dy);
        }

        /// <summary>
        /// The smallest distance between the two outlines, with the nearest point on each.
        /// </summary>
        public static void GetMinimumDistance2D(Vector a, Vector b, out double d, out PointReal pa, out PointReal pb)
        {
            d = double.MaxValue;
            pa = pb = PointReal.Empty;
            for (int pass = 0; pass < 2; pass++)
            {
                Vector from = pass == 0 ? a : b, to = pass == 0 ? b : a;
                foreach (PointReal p in from)
                {
                    for (int i = 0; i < to.Count; i++)
                    {
                        PointReal q = ClosestOnSegment(p, to[i], to[Math.Min(i + 1, to.Count - 1)]);
                        double dist = Dist2D(p, q);
                        if (dist < d)
                        {
                            d = dist;
                            pa = pass == 0 ? p : q;
                            pb = pass == 0 ? q : p;
                        }
                    }
                }
            }
        }

        public static bool IsPointInBox2D(PointReal p, RectReal r)
        {
            return p.X >= r.Xmin && p.X <= r.Xmax && p.Y >= r.Ymin && p.Y <= r.Ymax;
        }

        public static bool IsNearPoint2D(PointReal a, PointReal b, double aperture, ref double dist)
        {
            dist = Dist2D(a, b);
            return dist <= aperture;
        }

        /// <summary>
        /// True when the two rectangles overlap or touch.
        /// </summary>
        public static bool IsRectVisible(RectReal r, RectReal view)
        {
            return r.Xmin <= view.Xmax && r.Xmax >= view.Xmin && r.Ymin <= view.Ymax && r.Ymax >= view.Ymin;
        }

        public static RectReal ClipBoxToArea(RectReal r, RectReal area)
        {
            return r.IntersectRect(area);
        }

        public static void MaxBound(ref PointReal acc, PointReal p)
        {
            acc.X = Math.Max(acc.X, p.X);
            acc.Y = Math.Max(acc.Y, p.Y);
        }

        public static void MinBound(ref PointReal acc, PointReal p)
        {
            acc.X = Math.Min(acc.X, p.X);
            acc.Y = Math.Min(acc.Y, p.Y);
        }

        public static RectReal ReorderRect2D(RectReal r)
        {
            r.Normalize();
            return r;
        }

        private static bool SegmentsCross(PointReal a, PointReal b, PointReal c, PointReal d)
        {
            double d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
            {
                return true;
            }
            return (d1 == 0 && OnSegment(c, d, a)) || (d2 == 0 && OnSegment(c, d, b))
                || (d3 == 0 && OnSegment(a, b, c)) || (d4 == 0 && OnSegment(a, b, d));
        }

        private static double Cross(PointReal o, PointReal a, PointReal b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        private static bool OnSegment(PointReal a, PointReal b, PointReal p)
        {
            return p.X >= Math.Min(a.X, b.X) && p.X <= Math.Max(a.X, b.X) && p.Y >= Math.Min(a.Y, b.Y) && p.Y <= Math.Max(a.Y, b.Y);
        }

        /// <summary>
        /// True when a segment of a crosses or touches a segment of b; closedA/closedB add each
        /// outline's closing segment.
        /// </summary>
        public static bool VectIntersect(Vector a, Vector b, object extra, bool closedA, bool closedB)
        {
            int na = closedA ? a.Count : a.Count - 1, nb = closedB ? b.Count : b.Count - 1;
            for (int i = 0; i < na; i++)
            {
                for (int j = 0; j < nb; j++)
                {
                    if (SegmentsCross(a[i], a[(i + 1) % a.Count], b[j], b[(j + 1) % b.Count]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Drops repeated consecutive points (and a closing repeat of the first) and makes the
        /// outline run counter-clockwise.
        /// </summary>
        public static void NormalizePolygon(BaseShape s)
        {
            List<PointReal> pts = new List<PointReal>();
            foreach (PointReal p in s.Points)
            {
                if (pts.Count == 0 || !pts[pts.Count - 1].IsFuzzEqualTo(p))
                {
                    pts.Add(p);
                }
            }
            if (pts.Count > 1 && pts[0].IsFuzzEqualTo(pts[pts.Count - 1]))
            {
                pts.RemoveAt(pts.Count - 1);
            }
            if (SignedArea(pts) < 0)
            {
                pts.Reverse();
            }
            s.Points.BeginUpdate();
            s.Points.Clear();
            foreach (PointReal p in pts)
            {
                s.Points.Add(p);
            }
            s.Points.EndUpdate();
        }

        #endregion

        public static string RemoveSlash(string path)
        {
            return path.TrimEnd('\\', '/');
        }
    }
}
