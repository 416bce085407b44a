// Stand-in for the Icm.MediaGis CAD engine: plain geometry value types (points, rectangles,
// 3x3 matrices) and the small lists the engine passes around.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Icm.MediaGis.Core
{
    /// <summary>
    /// Raised by a Vector after its points change outside an update block.
    /// </summary>
    public delegate void ValueChanged();

    /// <summary>
    /// A point in world coordinates (Y grows upward).
    /// </summary>
    public struct PointReal
    {
        public double X;
        public double Y;

        public PointReal(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static PointReal Empty
        {
            get { return new PointReal(0, 0); }
        }

        /// <summary>
        /// Equal within Globals.Fuzz on both axes.
        /// </summary>
        public bool IsFuzzEqualTo(PointReal p)
        {
            return Math.Abs(X - p.X) <= Globals.Fuzz && Math.Abs(Y - p.Y) <= Globals.Fuzz;
        }

        public bool FuzzEquals(PointReal p)
        {
            return IsFuzzEqualTo(p);
        }

        public static bool operator ==(PointReal a, PointReal b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(PointReal a, PointReal b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is PointReal && this == (PointReal)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 31);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##}; {1:0.##}", X, Y);
        }
    }

    /// <summary>
    /// An axis-aligned rectangle given by its minimum and maximum corners.
    /// </summary>
    public struct RectReal
    {
        public PointReal Emin;
        public PointReal Emax;

        /// <summary>
        /// The arguments are the two corners; they are not reordered (see Normalize).
        /// </summary>
        public RectReal(double xmin, double ymin, double xmax, double ymax)
        {
            Emin = new PointReal(xmin, ymin);
            Emax = new PointReal(xmax, ymax);
        }

        public RectReal(PointReal p1, PointReal p2)
        {
            Emin = p1;
            Emax = p2;
        }

        /// <summary>
        /// Inverted extents, so that Globals.MinBound/MaxBound grow it from the first point.
        /// </summary>
        public static RectReal Invalid
        {
            get { return new RectReal(double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue); }
        }

        public double Xmin { get { return Emin.X; } }
        public double Ymin { get { return Emin.Y; } }
        public double Xmax { get { return Emax.X; } }
        public double Ymax { get { return Emax.Y; } }
        public double Width { get { return Emax.X - Emin.X; } }
        public double Height { get { return Emax.Y - Emin.Y; } }

        public PointReal Center
        {
            get { return new PointReal((Emin.X + Emax.X) / 2, (Emin.Y + Emax.Y) / 2); }
        }

        /// <summary>
        /// True when the rectangle has no area (also for Invalid and inverted rectangles).
        /// </summary>
        public bool IsEmpty()
        {
            return !(Width > 0 && Height > 0);
        }

        /// <summary>
        /// Orders the corners so that Emin holds the smaller coordinates.
        /// </summary>
        public void Normalize()
        {
            PointReal a = Emin, b = Emax;
            Emin = new PointReal(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y));
            Emax = new PointReal(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        /// <summary>
        /// The common part; inverted (IsEmpty) when the two do not overlap.
        /// </summary>
        public RectReal IntersectRect(RectReal r)
        {
            return new RectReal(Math.Max(Xmin, r.Xmin), Math.Max(Ymin, r.Ymin), Math.Min(Xmax, r.Xmax), Math.Min(Ymax, r.Ymax));
        }

        public static bool operator ==(RectReal a, RectReal b)
        {
            return a.Emin == b.Emin && a.Emax == b.Emax;
        }

        public static bool operator !=(RectReal a, RectReal b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is RectReal && this == (RectReal)obj;
        }

        public override int GetHashCode()
        {
            return Emin.GetHashCode() ^ (Emax.GetHashCode() * 17);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##}; {1:0.##}; {2:0.##}; {3:0.##}", Xmin, Ymin, Xmax, Ymax);
        }
    }

    /// <summary>
    /// A 3x3 matrix for 2D transforms: x' = M0*x + M1*y + M2, y' = M3*x + M4*y + M5. Callers treat
    /// null as identity.
    /// </summary>
    public class MatrixReal
    {
        private readonly double[] _M = new double[9];

        public static readonly MatrixReal IDENTITY_MATRIX2D = new MatrixReal(true);

        public MatrixReal(bool identity)
        {
            if (identity)
            {
                _M[0] = _M[4] = _M[8] = 1;
            }
        }

        private static MatrixReal Of(double a, double b, double c, double d, double e, double f)
        {
            MatrixReal m = new MatrixReal(true);
            m._M[0] = a; m._M[1] = b; m._M[2] = c;
            m._M[3] = d; m._M[4] = e; m._M[5] = f;
            return m;
        }

        public bool IsEqualTo(MatrixReal m)
        {
            for (int i = 0; i < 9; i++)
            {
                if (Math.Abs(_M[i] - m._M[i]) > Globals.Fuzz)
                {
                    return false;
                }
            }
            return true;
        }

        public void CopyFrom(MatrixReal m)
        {
            Array.Copy(m._M, _M, 9);
        }

        /// <summary>
        /// target = step x target, so the step acts after everything already in target.
        /// </summary>
        public static void Matrix3x3PreMultiply(MatrixReal step, MatrixReal target)
        {
            double[] r = new double[9];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        r[i * 3 + j] += step._M[i * 3 + k] * target._M[k * 3 + j];
                    }
                }
            }
            Array.Copy(r, target._M, 9);
        }

        public static MatrixReal Translate2D(double dx, double dy)
        {
            return Of(1, 0, dx, 0, 1, dy);
        }

        /// <summary>
        /// Counter-clockwise (world Y up) by angle radians about centre.
        /// </summary>
        public static MatrixReal Rotate2D(double angle, PointReal centre)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return Of(c, -s, centre.X - c * centre.X + s * centre.Y, s, c, centre.Y - s * centre.X - c * centre.Y);
        }

        public static MatrixReal Scale2D(double sx, double sy, PointReal centre)
        {
            return Of(sx, 0, centre.X * (1 - sx), 0, sy, centre.Y * (1 - sy));
        }

        /// <summary>
        /// Shears x by tan(ax) of y and y by tan(ay) of x.
        /// </summary>
        public static MatrixReal Skew2D(double ax, double ay)
        {
            return Of(1, Math.Tan(ax), 0, Math.Tan(ay), 1, 0);
        }

        public static PointReal TransformPoint2D(PointReal p, MatrixReal m)
        {
            if (m == null)
            {
                return p;
            }
            double[] a = m._M;
            return new PointReal(a[0] * p.X + a[1] * p.Y + a[2], a[3] * p.X + a[4] * p.Y + a[5]);
        }

        /// <summary>
        /// The axis-aligned box around the four transformed corners.
        /// </summary>
        public static RectReal TransformBoundingBox2D(RectReal r, MatrixReal m)
        {
            RectReal result = RectReal.Invalid;
            foreach (PointReal p in new[] { r.Emin, r.Emax, new PointReal(r.Xmin, r.Ymax), new PointReal(r.Xmax, r.Ymin) })
            {
                PointReal q = TransformPoint2D(p, m);
                Globals.MinBound(ref result.Emin, q);
                Globals.MaxBound(ref result.Emax, q);
            }
            return result;
        }

        internal void WriteTo(System.IO.BinaryWriter writer)
        {
            foreach (double d in _M)
            {
                writer.Write(d);
            }
        }

        internal static MatrixReal ReadFrom(System.IO.BinaryReader reader)
        {
            MatrixReal m = new MatrixReal(false);
            for (int i = 0; i < 9; i++)
            {
                m._M[i] = reader.ReadDouble();
            }
            return m;
        }
    }

    /// <summary>
    /// A list of integers (oids, part start indexes).
    /// </summary>
    public class IntegerList : List<int>
    {
        public int IndexOfValue(int v)
        {
            return IndexOf(v);
        }
    }

    /// <summary>
    /// A list of shapes.
    /// </summary>
    public class ShapeList : List<BaseShape>
    {
    }
}
