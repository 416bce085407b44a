// Stand-in for the Icm.MediaGis CAD engine: pen, brush, font and symbol styles of a shape, with
// their GDI+ pens and brushes and their stream format.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Icm.MediaGis.Core
{
    public class PenStyle
    {
        private Color _Color = Color.Black;
        private LineStyle _Style = LineStyle.Solid;
        private DashStyle _DashStyle = DashStyle.Solid;
        private float _Thickness = 1f;

        public Color Color { get { return _Color; } set { _Color = value; } }
        public LineStyle Style { get { return _Style; } set { _Style = value; } }
        public DashStyle DashStyle { get { return _DashStyle; } set { _DashStyle = value; } }
        public float Thickness { get { return _Thickness; } set { _Thickness = value; } }

        /// <summary>
        /// A pen that replaces the style when set; the stand-in never sets one.
        /// </summary>
        public Pen CustomPen { get { return null; } }

        /// <summary>
        /// A new pen (the caller disposes it); a Solid DashStyle follows the line style.
        /// </summary>
        public Pen CreatePen(float widthInPixels)
        {
            Pen pen = new Pen(_Color, Math.Max(widthInPixels, 0.1f));
            pen.DashStyle = _DashStyle != DashStyle.Solid ? _DashStyle : (DashStyle)(int)_Style;
            return pen;
        }

        public void CopyFrom(PenStyle p)
        {
            _Color = p._Color;
            _Style = p._Style;
            _DashStyle = p._DashStyle;
            _Thickness = p._Thickness;
        }

        internal void SaveToStream(BinaryWriter writer)
        {
            writer.Write(_Color.ToArgb());
            writer.Write((byte)_Style);
            writer.Write((byte)_DashStyle);
            writer.Write(_Thickness);
        }

        internal void LoadFromStream(BinaryReader reader)
        {
            _Color = Color.FromArgb(reader.ReadInt32());
            _Style = (LineStyle)reader.ReadByte();
            _DashStyle = (DashStyle)reader.ReadByte();
            _Thickness = reader.ReadSingle();
        }
    }

    /// <summary>
    /// The end colour and directions of a brush's gradient.
    /// </summary>
    public class QuickGradient
    {
        public Color ToColor { get; set; } = Color.White;
        public GradientStyle GradientStyle { get; set; }
        public QuickGradientLinearDirection QuickGradientLinearDirection { get; set; }
        public QuickGradientRadialPosition QuickGradientRadialPosition { get; set; }
    }

    public class BrushStyle
    {
        private Color _Color = Color.White;
        private FillStyle _Style = FillStyle.Solid;
        private QuickGradient _Gradient = new QuickGradient();

        public Color Color { get { return _Color; } set { _Color = value; } }
        public FillStyle Style { get { return _Style; } set { _Style = value; } }
        public QuickGradient QuickGradientParameters { get { return _Gradient; } }

        /// <summary>
        /// A brush that replaces the style when set; the stand-in never sets one.
        /// </summary>
        public Brush CustomBrush { get { return null; } }

        /// <summary>
        /// A new solid brush in Color (the caller disposes it); null for FillStyle.None.
        /// </summary>
        public Brush CreateBrush()
        {
            return _Style == FillStyle.None ? null : new SolidBrush(_Color);
        }

        /// <summary>
        /// For the gradient styles, a gradient from Color to QuickGradientParameters.ToColor over
        /// r; otherwise the same as CreateBrush.
        /// </summary>
        public Brush CreateGradientBrush(Rectangle r)
        {
            r.Width = Math.Max(r.Width, 1);
            r.Height = Math.Max(r.Height, 1);
            if (_Style == FillStyle.LinearGradient)
            {
                LinearGradientMode mode = _Gradient.QuickGradientLinearDirection == QuickGradientLinearDirection.Diagonal
                    ? LinearGradientMode.ForwardDiagonal : LinearGradientMode.Horizontal;
                return new LinearGradientBrush(r, _Color, _Gradient.ToColor, mode);
            }
            if (_Style == FillStyle.RadialGradient)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(r);
                PathGradientBrush brush = new PathGradientBrush(path);
                brush.CenterColor = _Color;
                brush.SurroundColors = new[] { _Gradient.ToColor };
                if (_Gradient.QuickGradientRadialPosition == QuickGradientRadialPosition.TopLeft)
                {
                    brush.CenterPoint = new PointF(r.Left, r.Top);
                }
                return brush;
            }
            return CreateBrush();
        }

        /// <summary>
        /// As CreateGradientBrush(r) for r given in device pixels, drawn on a Graphics whose
        /// transform is m.
        /// </summary>
        public Brush CreateGradientBrush(Rectangle r, Matrix m)
        {
            Brush brush = CreateGradientBrush(r);
            if (m != null && m.IsInvertible)
            {
                Matrix inverse = m.Clone();
                inverse.Invert();
                if (brush is LinearGradientBrush)
                {
                    ((LinearGradientBrush)brush).MultiplyTransform(inverse, MatrixOrder.Append);
                }
                else if (brush is PathGradientBrush)
                {
                    ((PathGradientBrush)brush).MultiplyTransform(inverse, MatrixOrder.Append);
                }
            }
            return brush;
        }

        public void CopyFrom(BrushStyle b)
        {
            _Color = b._Color;
            _Style = b._Style;
            _Gradient.ToColor = b._Gradient.ToColor;
            _Gradient.GradientStyle = b._Gradient.GradientStyle;
            _Gradient.QuickGradientLinearDirection = b._Gradient.QuickGradientLinearDirection;
            _Gradient.QuickGradientRadialPosition = b._Gradient.QuickGradientRadialPosition;
        }

        public void SaveToStream(BinaryWriter writer)
        {
            writer.Write((short)100);
            writer.Write(_Color.ToArgb());
            writer.Write((byte)_Style);
            writer.Write(_Gradient.ToColor.ToArgb());
            writer.Write((byte)_Gradient.GradientStyle);
            writer.Write((byte)_Gradient.QuickGradientLinearDirection);
            writer.Write((byte)_Gradient.QuickGradientRadialPosition);
        }

        public void LoadFromStream(BinaryReader reader)
        {
            reader.ReadInt16();
            _Color = Color.FromArgb(reader.ReadInt32());
            _Style = (FillStyle)reader.ReadByte();
            _Gradient.ToColor = Color.FromArgb(reader.ReadInt32());
            _Gradient.GradientStyle = (GradientStyle)reader.ReadByte();
            _Gradient.QuickGradientLinearDirection = (QuickGradientLinearDirection)reader.ReadByte();
            _Gradient.QuickGradientRadialPosition = (QuickGradientRadialPosition)reader.ReadByte();
        }
    }

    /// <summary>
    /// The font of a text shape: family name, GDI+ style and the brush the text is filled with.
    /// The size comes from the text shape's Height.
    /// </summary>
    public class FontStyle
    {
        private string _Name = "Arial";
        private System.Drawing.FontStyle _Style = System.Drawing.FontStyle.Regular;
        private BrushStyle _BrushStyle = new BrushStyle { Color = Color.Black };

        public string Name { get { return _Name; } set { _Name = value; } }
        public System.Drawing.FontStyle Style { get { return _Style; } set { _Style = value; } }
        public BrushStyle BrushStyle { get { return _BrushStyle; } }

        internal void SaveToStream(BinaryWriter writer)
        {
            writer.Write(_Name ?? string.Empty);
            writer.Write((int)_Style);
            _BrushStyle.SaveToStream(writer);
        }

        internal void LoadFromStream(BinaryReader reader)
        {
            _Name = reader.ReadString();
            _Style = (System.Drawing.FontStyle)reader.ReadInt32();
            _BrushStyle.LoadFromStream(reader);
        }
    }

    /// <summary>
    /// The point symbol of a shape (no registered engine shape has one).
    /// </summary>
    public class SymbolStyle
    {
        public int Index { get; set; }
        public double Height { get; set; }
    }
}
