using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// Text in a box: Points[0] is the box's top-left corner, Width and Height its size (in world
    /// units) and RotateAngle turns it. The text is laid out in the box with the alignments and
    /// format flags, in a font FontHeightInPoints high; AdjustSize grows the box to the text as
    /// AutoSizeMode says. It is also the inside text of the shapes that carry one.
    /// </summary>
    public class MediaTextExShape : MediaTextShape
    {
        private StringAlignment _Alignment = StringAlignment.Near;
        private StringAlignment _LineAlignment = StringAlignment.Near;
        private StringFormatFlags _FormatFlags;
        private AutoSizeMode _AutoSizeMode = AutoSizeMode.None;
        private string _BindingText = string.Empty;
        private float _FontHeightInPoints = 12f;

        public StringAlignment Alignment { get { return _Alignment; } set { _Alignment = value; } }
        public StringAlignment LineAlignment { get { return _LineAlignment; } set { _LineAlignment = value; } }
        public StringFormatFlags FormatFlags { get { return _FormatFlags; } set { _FormatFlags = value; } }
        public AutoSizeMode AutoSizeMode { get { return _AutoSizeMode; } set { _AutoSizeMode = value; } }

        /// <summary>
        /// The data field whose value is shown in place of Text (empty: none).
        /// </summary>
        public string BindingText { get { return _BindingText; } set { _BindingText = value ?? string.Empty; } }

        /// <summary>
        /// The size of the font in world units (the points of the canvas); Height is the box's.
        /// </summary>
        public float FontHeightInPoints { get { return _FontHeightInPoints; } set { _FontHeightInPoints = value; UpdateBounds(); } }

        /// <summary>
        /// The box: bottom-left, bottom-right, top-right, top-left (Points[0]) and bottom-left
        /// again. Without a Width it is as wide as the longest line is about to be.
        /// </summary>
        protected override Vector GetDrawPoints()
        {
            return BoxPoints(BoxWidth(_FontHeightInPoints), Height);
        }

        protected override void AddText(GraphicsPath path, FontFamily family, Grapher grapher, PointReal origin)
        {
            float width = Math.Abs(grapher.RealToPointF(new PointReal(origin.X + BoxWidth(_FontHeightInPoints), origin.Y)).X - grapher.RealToPointF(origin).X);
            using (StringFormat format = new StringFormat(_FormatFlags) { Alignment = _Alignment, LineAlignment = _LineAlignment })
            {
                path.AddString(Text, family, (int)FontStyle.Style, Pixels(grapher, origin, _FontHeightInPoints),
                    new RectangleF(0, 0, width, Pixels(grapher, origin, Height)), format);
            }
        }

        /// <summary>
        /// Grows the box to hold the text as drawn (wrapped at the box width when growing up or
        /// down): GrowDown keeps the top, GrowUp the bottom, GrowRight the left and GrowLeft the
        /// right side. None, or a text that fits, leaves the box as it is.
        /// </summary>
        public void AdjustSize(Grapher grapher, string text)
        {
            if (_AutoSizeMode == AutoSizeMode.None || string.IsNullOrEmpty(text))
            {
                return;
            }
            bool vertical = _AutoSizeMode == AutoSizeMode.GrowUp || _AutoSizeMode == AutoSizeMode.GrowDown;
            SizeF size;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontStyle.Name, _FontHeightInPoints, FontStyle.Style, GraphicsUnit.Pixel))
            using (StringFormat format = new StringFormat(_FormatFlags))
            {
                size = vertical ? g.MeasureString(text, font, (int)Math.Ceiling(Width), format) : g.MeasureString(text, font, PointF.Empty, format);
            }
            double grow = vertical ? size.Height - Height : size.Width - Width, cos = Math.Cos(RotationAngle), sin = Math.Sin(RotationAngle);
            if (grow <= 0)
            {
                return;
            }
            Points.BeginUpdate();
            if (_AutoSizeMode == AutoSizeMode.GrowUp)
            {
                Points[0] = new PointReal(Points[0].X - grow * sin, Points[0].Y + grow * cos);
            }
            else if (_AutoSizeMode == AutoSizeMode.GrowLeft)
            {
                Points[0] = new PointReal(Points[0].X - grow * cos, Points[0].Y - grow * sin);
            }
            if (vertical)
            {
                Height = size.Height;
            }
            else
            {
                Width = size.Width;
            }
            Points.EndUpdate();
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            Int16 version = reader.ReadInt16();
            _Alignment = (StringAlignment)reader.ReadByte();
            _LineAlignment = (StringAlignment)reader.ReadByte();
            _FormatFlags = (StringFormatFlags)reader.ReadInt32();
            _AutoSizeMode = (AutoSizeMode)reader.ReadByte();
            _BindingText = reader.ReadString();
            FontHeightInPoints = reader.ReadSingle();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 version = 100;
            writer.Write(version);
            writer.Write((byte)_Alignment);
            writer.Write((byte)_LineAlignment);
            writer.Write((int)_FormatFlags);
            writer.Write((byte)_AutoSizeMode);
            writer.Write(_BindingText);
            writer.Write(_FontHeightInPoints);
        }
    }
}
