// Stand-in for the Icm.MediaGis CAD engine: maps world coordinates (Y up) to device pixels
// (Y down) and back.
using System;
using System.Drawing;

namespace Icm.MediaGis.Core
{
    /// <summary>
    /// The current mapping's visible world rectangle.
    /// </summary>
    public class GrapherParams
    {
        public RectReal VisualWindow { get; internal set; }
    }

    /// <summary>
    /// The view (a world rectangle) is stretched over the viewport (a pixel rectangle); with
    /// PreserveAspectRatio both axes get the smaller scale and the view is centred.
    /// </summary>
    public class Grapher
    {
        private readonly float _DpiX, _DpiY;
        private Rectangle _ViewPort = new Rectangle(0, 0, 1, 1);
        private RectReal _View = new RectReal(0, 0, 1, 1);
        private bool _PreserveAspectRatio;
        private double _ScaleX = 1, _ScaleY = 1, _OffsetX, _OffsetY;
        private readonly GrapherParams _CurrentParams = new GrapherParams();

        public event EventHandler Change;

        public Grapher(float dpiX, float dpiY)
        {
            _DpiX = dpiX;
            _DpiY = dpiY;
            Update();
        }

        public float DpiX { get { return _DpiX; } }
        public float DpiY { get { return _DpiY; } }
        public GrapherParams CurrentParams { get { return _CurrentParams; } }

        public bool PreserveAspectRatio
        {
            set { _PreserveAspectRatio = value; Update(); }
        }

        public void SetViewPort(Size s)
        {
            SetViewPort(new Rectangle(Point.Empty, s));
        }

        public void SetViewPort(Rectangle r)
        {
            _ViewPort = r;
            Update();
        }

        /// <summary>
        /// Sets the document window and shows all of it.
        /// </summary>
        public void SetWindow(RectReal r)
        {
            SetViewTo(r);
        }

        public void SetWindow(double xmin, double xmax, double ymin, double ymax)
        {
            SetWindow(new RectReal(xmin, ymin, xmax, ymax));
        }

        public void Window(RectReal r)
        {
            SetWindow(r);
        }

        /// <summary>
        /// Shows the given world rectangle in the viewport.
        /// </summary>
        public void SetViewTo(RectReal r)
        {
            r.Normalize();
            _View = r;
            Update();
        }

        private void Update()
        {
            double w = _View.Width > 0 ? _View.Width : 1, h = _View.Height > 0 ? _View.Height : 1;
            _ScaleX = Math.Max(_ViewPort.Width, 1) / w;
            _ScaleY = Math.Max(_ViewPort.Height, 1) / h;
            if (_PreserveAspectRatio)
            {
                _ScaleX = _ScaleY = Math.Min(_ScaleX, _ScaleY);
            }
            _OffsetX = _ViewPort.Left + (_ViewPort.Width - w * _ScaleX) / 2 - _View.Xmin * _ScaleX;
            _OffsetY = _ViewPort.Top + (_ViewPort.Height - h * _ScaleY) / 2 + (_View.Ymin + h) * _ScaleY;
            RectReal visual = new RectReal(PointToReal(new Point(_ViewPort.Left, _ViewPort.Bottom)), PointToReal(new Point(_ViewPort.Right, _ViewPort.Top)));
            _CurrentParams.VisualWindow = visual;
            if (Change != null)
            {
                Change(this, EventArgs.Empty);
            }
        }

        public PointF RealToPointF(PointReal p)
        {
            return new PointF((float)(_OffsetX + p.X * _ScaleX), (float)(_OffsetY - p.Y * _ScaleY));
        }

        public Point RealToPoint(PointReal p)
        {
            return Point.Round(RealToPointF(p));
        }

        public Rectangle RealToRect(RectReal r)
        {
            Point a = RealToPoint(r.Emin), b = RealToPoint(r.Emax);
            return Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        public PointReal PointToReal(Point p)
        {
            return new PointReal((p.X - _OffsetX) / _ScaleX, (_OffsetY - p.Y) / _ScaleY);
        }

        public RectReal RectToReal(Rectangle r)
        {
            RectReal result = new RectReal(PointToReal(new Point(r.Left, r.Bottom)), PointToReal(new Point(r.Right, r.Top)));
            result.Normalize();
            return result;
        }

        public float InchesToDistY(double inches)
        {
            return (float)(inches * _DpiY);
        }

        /// <summary>
        /// A pen thickness is in world units, so it follows the zoom (vertical scale).
        /// </summary>
        public float GetPixelsForPen(float thickness)
        {
            return (float)(thickness * _ScaleY);
        }
    }
}
