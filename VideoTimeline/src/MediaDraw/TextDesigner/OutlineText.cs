using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MediaDraw.TextDesigner
{
    /// <summary>
    /// Draws a path in pixels (the outline of a text or of a shape) the way outline text is
    /// drawn: first the shadow, then the outline of the chosen text strategy, then the fill. A
    /// Text* call chooses the strategy and its colours, a shadow call the shadow; DrawPath applies
    /// both. Thicknesses are pen widths in pixels.
    /// </summary>
    public class OutlineText
    {
        private enum Strategy { None, Outline, DblOutline, Glow, GradOutline, NoOutline, OnlyOutline, DblGlow }

        private enum ShadowKind { None, Plain, Diffused, Extrude }

        private Strategy _Strategy = Strategy.None;
        private Color _TextColor;
        private Brush _TextBrush;
        private Color _Color1;
        private Color _Color2;
        private int _Thickness1;
        private int _Thickness2;
        private bool _RoundedEdge = true;

        private bool _ShadowEnabled;
        private ShadowKind _Shadow = ShadowKind.None;
        private Color _ShadowColor;
        private int _ShadowThickness;
        private Point _ShadowOffset;

        #region Text strategies

        public void TextOutline(Color text, Color outline, int thickness) { Set(Strategy.Outline, text, null, outline, outline, thickness, 0); }
        public void TextOutline(Brush text, Color outline, int thickness) { Set(Strategy.Outline, Color.Empty, text, outline, outline, thickness, 0); }
        public void TextDblOutline(Color text, Color outline1, Color outline2, int thickness1, int thickness2) { Set(Strategy.DblOutline, text, null, outline1, outline2, thickness1, thickness2); }
        public void TextDblOutline(Brush text, Color outline1, Color outline2, int thickness1, int thickness2) { Set(Strategy.DblOutline, Color.Empty, text, outline1, outline2, thickness1, thickness2); }
        public void TextGlow(Color text, Color glow, int thickness) { Set(Strategy.Glow, text, null, glow, glow, thickness, 0); }
        public void TextGlow(Brush text, Color glow, int thickness) { Set(Strategy.Glow, Color.Empty, text, glow, glow, thickness, 0); }
        public void TextGradOutline(Color text, Color outline1, Color outline2, int thickness) { Set(Strategy.GradOutline, text, null, outline1, outline2, thickness, 0); }
        public void TextGradOutline(Brush text, Color outline1, Color outline2, int thickness) { Set(Strategy.GradOutline, Color.Empty, text, outline1, outline2, thickness, 0); }
        public void TextNoOutline(Color text) { Set(Strategy.NoOutline, text, null, text, text, 0, 0); }
        public void TextNoOutline(Brush text) { Set(Strategy.NoOutline, Color.Empty, text, Color.Empty, Color.Empty, 0, 0); }
        public void TextDblGlow(Color text, Color glow1, Color glow2, int thickness1, int thickness2) { Set(Strategy.DblGlow, text, null, glow1, glow2, thickness1, thickness2); }
        public void TextDblGlow(Brush text, Color glow1, Color glow2, int thickness1, int thickness2) { Set(Strategy.DblGlow, Color.Empty, text, glow1, glow2, thickness1, thickness2); }

        /// <summary>
        /// Only the outline, never filled; roundedEdge rounds the corners of the outline.
        /// </summary>
        public void TextOnlyOutline(Color outline, int thickness, bool roundedEdge)
        {
            Set(Strategy.OnlyOutline, Color.Empty, null, outline, outline, thickness, 0);
            _RoundedEdge = roundedEdge;
        }

        private void Set(Strategy strategy, Color text, Brush brush, Color color1, Color color2, int thickness1, int thickness2)
        {
            _Strategy = strategy;
            _TextColor = text;
            _TextBrush = brush;
            _Color1 = color1;
            _Color2 = color2;
            _Thickness1 = thickness1;
            _Thickness2 = thickness2;
            _RoundedEdge = true;
        }

        #endregion

        #region Shadows

        public void EnableShadow(bool enable)
        {
            _ShadowEnabled = enable;
        }

        public void SetNullShadow()
        {
            _Shadow = ShadowKind.None;
        }

        /// <summary>
        /// A copy of the path moved by offset, filled and outlined thickness wide.
        /// </summary>
        public void Shadow(Color color, int thickness, Point offset) { SetShadow(ShadowKind.Plain, color, thickness, offset); }

        /// <summary>
        /// As Shadow, with a soft edge thickness wide.
        /// </summary>
        public void DiffusedShadow(Color color, int thickness, Point offset) { SetShadow(ShadowKind.Diffused, color, thickness, offset); }

        /// <summary>
        /// Copies of the path at every pixel step from the offset back to the path, a solid block.
        /// </summary>
        public void Extrude(Color color, int thickness, Point offset) { SetShadow(ShadowKind.Extrude, color, thickness, offset); }

        private void SetShadow(ShadowKind kind, Color color, int thickness, Point offset)
        {
            _Shadow = kind;
            _ShadowColor = color;
            _ShadowThickness = thickness;
            _ShadowOffset = offset;
        }

        #endregion

        /// <summary>
        /// Draws the shadow (when enabled), the outline of the strategy and, with fillInside, the
        /// inside in the text colour or brush. With no strategy chosen only the shadow is drawn.
        /// A closed path gets a filled shadow, an open one an outlined shadow.
        /// </summary>
        public void DrawPath(Graphics g, GraphicsPath path, bool fillInside)
        {
            if (_ShadowEnabled && _Shadow != ShadowKind.None)
            {
                DrawShadow(g, path);
            }
            switch (_Strategy)
            {
                case Strategy.None:
                    return;
                case Strategy.Outline:
                    Stroke(g, path, _Color1, _Thickness1);
                    break;
                case Strategy.DblOutline:
                    Stroke(g, path, _Color2, _Thickness1 + _Thickness2);
                    Stroke(g, path, _Color1, _Thickness1);
                    break;
                case Strategy.Glow:
                    Glow(g, path, _Color1, _Thickness1);
                    break;
                case Strategy.DblGlow:
                    Glow(g, path, _Color2, _Thickness1 + _Thickness2);
                    Glow(g, path, _Color1, _Thickness1);
                    break;
                case Strategy.GradOutline:
                    // From the outer colour at the full width in to the inner colour at width 1.
                    for (int i = _Thickness1; i >= 1; i--)
                    {
                        float t = (float)i / _Thickness1;
                        Stroke(g, path, Color.FromArgb((int)(_Color1.A + (_Color2.A - _Color1.A) * t), (int)(_Color1.R + (_Color2.R - _Color1.R) * t),
                            (int)(_Color1.G + (_Color2.G - _Color1.G) * t), (int)(_Color1.B + (_Color2.B - _Color1.B) * t)), i);
                    }
                    break;
                case Strategy.OnlyOutline:
                    Stroke(g, path, _Color1, _Thickness1);
                    return;
            }
            if (fillInside)
            {
                Brush brush = _TextBrush ?? new SolidBrush(_TextColor);
                g.FillPath(brush, path);
                if (brush != _TextBrush)
                {
                    brush.Dispose();
                }
            }
        }

        private void DrawShadow(Graphics g, GraphicsPath path)
        {
            byte[] types = path.PathTypes;
            bool closed = types.Length > 0 && (types[types.Length - 1] & (byte)PathPointType.CloseSubpath) != 0;
            int steps = _Shadow == ShadowKind.Extrude ? Math.Max(1, Math.Max(Math.Abs(_ShadowOffset.X), Math.Abs(_ShadowOffset.Y))) : 1;
            for (int s = steps; s >= 1; s--)
            {
                using (GraphicsPath moved = (GraphicsPath)path.Clone())
                using (Matrix m = new Matrix())
                {
                    m.Translate(_ShadowOffset.X * s / (float)steps, _ShadowOffset.Y * s / (float)steps);
                    moved.Transform(m);
                    Color color = _Shadow == ShadowKind.Diffused ? Color.FromArgb(_ShadowColor.A / 2, _ShadowColor) : _ShadowColor;
                    if (_Shadow == ShadowKind.Diffused)
                    {
                        Glow(g, moved, _ShadowColor, _ShadowThickness * 2);
                    }
                    else
                    {
                        Stroke(g, moved, color, _ShadowThickness);
                    }
                    if (closed)
                    {
                        using (Brush brush = new SolidBrush(color))
                        {
                            g.FillPath(brush, moved);
                        }
                    }
                }
            }
        }

        private void Stroke(Graphics g, GraphicsPath path, Color color, int width)
        {
            if (width <= 0)
            {
                return;
            }
            using (Pen pen = new Pen(color, width) { LineJoin = _RoundedEdge ? LineJoin.Round : LineJoin.Miter })
            {
                g.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Faint outlines from width 1 up to the thickness, so the colour fades out from the path.
        /// </summary>
        private void Glow(Graphics g, GraphicsPath path, Color color, int thickness)
        {
            Color layer = Color.FromArgb(Math.Max(1, color.A * 2 / Math.Max(1, thickness)), color);
            for (int i = 1; i <= thickness; i++)
            {
                Stroke(g, path, layer, i);
            }
        }
    }
}
