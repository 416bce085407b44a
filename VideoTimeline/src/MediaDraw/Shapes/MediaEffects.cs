using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Icm.MediaGis.Core;
using MediaDraw.TextDesigner;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// The media part of the media shapes that do not carry their own (the area guide, image
    /// filters, image and video warp, round rectangle and spline shapes do): visibility,
    /// smoothing, outline effect, drop shadow and glow, the IMediaShape pen and brush members of
    /// the owner, their stream, and the drawing of outlines, inside texts and images through the
    /// Grapher.
    /// </summary>
    internal sealed class MediaEffects
    {
        private readonly BaseShape _Owner;
        private OutlineEffect _OutlineEffect = OutlineEffect.None;
        private bool _Visible = true;
        private SmoothingMode _SmoothingMode = SmoothingMode.AntiAlias;
        private readonly TextDropShadow _DropShadow = new TextDropShadow();
        private readonly TextGlow _Glow = new TextGlow();

        public MediaEffects(BaseShape owner)
        {
            _Owner = owner;
        }

        public OutlineEffect OutlineEffect { get { return _OutlineEffect; } set { _OutlineEffect = value; } }
        public bool Visible { get { return _Visible; } set { _Visible = value; } }
        public SmoothingMode SmoothingMode { get { return _SmoothingMode; } set { _SmoothingMode = value; } }
        public TextDropShadow DropShadow { get { return _DropShadow; } }
        public TextGlow Glow { get { return _Glow; } }

        #region Pen and brush (fixed values for a shape that has none)

        /// <summary>
        /// A text shape is filled with the brush of its font.
        /// </summary>
        private BrushStyle Brush
        {
            get { return _Owner.BrushStyle ?? (_Owner.FontStyle != null ? _Owner.FontStyle.BrushStyle : null); }
        }

        private PenStyle Pen { get { return _Owner.PenStyle; } }

        private static Color Alpha(float opacity, Color color)
        {
            return Color.FromArgb((int)Math.Round(opacity * 255f), color);
        }

        public float FillOpacity { get { return Brush != null ? Brush.Color.A / 255f : 1f; } set { if (Brush != null) Brush.Color = Alpha(value, Brush.Color); } }
        public float FillOpacity2 { get { return Brush != null ? Brush.QuickGradientParameters.ToColor.A / 255f : 1f; } set { if (Brush != null) Brush.QuickGradientParameters.ToColor = Alpha(value, Brush.QuickGradientParameters.ToColor); } }
        public Color FillColor { get { return Brush != null ? Brush.Color : Color.Empty; } set { if (Brush != null) Brush.Color = value; } }
        public Color FillColor2 { get { return Brush != null ? Brush.QuickGradientParameters.ToColor : Color.Empty; } set { if (Brush != null) Brush.QuickGradientParameters.ToColor = value; } }
        public FillStyle FillStyle { get { return Brush != null ? Brush.Style : FillStyle.None; } set { if (Brush != null) Brush.Style = value; } }
        public GradientStyle FillGradientStyle { get { return Brush != null ? Brush.QuickGradientParameters.GradientStyle : GradientStyle.None; } set { if (Brush != null) Brush.QuickGradientParameters.GradientStyle = value; } }
        public QuickGradientLinearDirection FillLinearGradientDirection { get { return Brush != null ? Brush.QuickGradientParameters.QuickGradientLinearDirection : QuickGradientLinearDirection.None; } set { if (Brush != null) Brush.QuickGradientParameters.QuickGradientLinearDirection = value; } }
        public QuickGradientRadialPosition FillRadialGradientOrigin { get { return Brush != null ? Brush.QuickGradientParameters.QuickGradientRadialPosition : QuickGradientRadialPosition.None; } set { if (Brush != null) Brush.QuickGradientParameters.QuickGradientRadialPosition = value; } }
        public Color StrokeColor { get { return Pen != null ? Pen.Color : Color.Empty; } set { if (Pen != null) Pen.Color = value; } }
        public float StrokeThickness { get { return Pen != null ? Pen.Thickness : 0f; } set { if (Pen != null) Pen.Thickness = value; } }
        public LineStyle StrokeStyle { get { return Pen != null ? Pen.Style : LineStyle.Solid; } set { if (Pen != null) Pen.Style = value; } }
        public float StrokeOpacity { get { return Pen != null ? Pen.Color.A / 255f : 1f; } set { if (Pen != null) Pen.Color = Alpha(value, Pen.Color); } }

        /// <summary>
        /// One alpha (opacity 0..1) for the fill, the gradient end, the pen, the shadow and both
        /// glow colours, keeping their RGB.
        /// </summary>
        public void SetOpacity(float opacity)
        {
            FillOpacity = opacity;
            FillOpacity2 = opacity;
            StrokeOpacity = opacity;
            _DropShadow.Color = Alpha(opacity, _DropShadow.Color);
            _Glow.OutlineColor1 = Alpha(opacity, _Glow.OutlineColor1);
            _Glow.OutlineColor2 = Alpha(opacity, _Glow.OutlineColor2);
        }

        /// <summary>
        /// The look of a guide, as the area guide has: no fill and a dashed WhiteSmoke outline.
        /// </summary>
        public static void SetGuideStyle(BaseShape shape)
        {
            if (shape.BrushStyle != null)
            {
                shape.BrushStyle.Style = FillStyle.None;
            }
            shape.PenStyle.Style = LineStyle.Dash;
            shape.PenStyle.DashStyle = DashStyle.Dash;
            shape.PenStyle.Thickness = 2f;
            shape.PenStyle.Color = Color.WhiteSmoke;
        }

        #endregion

        #region Stream

        /// <summary>
        /// Written after the engine's data: an Int16 version, visibility, smoothing mode and
        /// outline effect (a byte each), drop shadow and glow.
        /// </summary>
        public void SaveToStream(BinaryWriter writer)
        {
            Int16 version = 100;
            writer.Write(version);
            writer.Write((byte)(_Visible ? 1 : 0));
            writer.Write((byte)_SmoothingMode);
            writer.Write((byte)_OutlineEffect);
            _DropShadow.SaveToStream(writer);
            _Glow.SaveToStream(writer);
        }

        public void LoadFromStream(BinaryReader reader)
        {
            Int16 version = reader.ReadInt16();
            _Visible = reader.ReadByte() != 0;
            _SmoothingMode = (SmoothingMode)reader.ReadByte();
            _OutlineEffect = (OutlineEffect)reader.ReadByte();
            _DropShadow.LoadFromStream(reader);
            _Glow.LoadFromStream(reader);
        }

        /// <summary>
        /// An inside text after a presence byte (null: none).
        /// </summary>
        public static void SaveText(BinaryWriter writer, MediaTextExShape text)
        {
            writer.Write((byte)(text != null ? 1 : 0));
            if (text != null)
            {
                text.SaveToStream(writer);
            }
        }

        public static MediaTextExShape LoadText(BinaryReader reader)
        {
            if (reader.ReadByte() == 0)
            {
                return null;
            }
            MediaTextExShape text = new MediaTextExShape();
            text.LoadFromStream(reader);
            return text;
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Saves the state of the graphics and limits it to the region (null: no limit).
        /// </summary>
        public static GraphicsState Clip(Graphics graphics, Region region)
        {
            GraphicsState state = graphics.Save();
            if (region != null)
            {
                graphics.SetClip(region, CombineMode.Intersect);
            }
            return state;
        }

        /// <summary>
        /// The points after the transform m (null: none), in pixels.
        /// </summary>
        public static GraphicsPath ScreenPath(Grapher grapher, Vector points, MatrixReal m, bool closed)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Alternate);
            PointF[] pts = new PointF[points.Count];
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = grapher.RealToPointF(MatrixReal.TransformPoint2D(points[i], m));
            }
            if (pts.Length > 1)
            {
                path.AddLines(pts);
                if (closed)
                {
                    path.CloseFigure();
                }
            }
            return path;
        }

        /// <summary>
        /// The corners of a box: bottom-left, bottom-right, top-right, top-left.
        /// </summary>
        public static Vector Box(RectReal r)
        {
            Vector v = new Vector(4);
            v.Add(r.Emin);
            v.Add(r.Xmax, r.Ymin);
            v.Add(r.Emax);
            v.Add(r.Xmin, r.Ymax);
            return v;
        }

        /// <summary>
        /// Draws the owner's outline (a closed one filled): the drop shadow and the outline effect
        /// through OutlineText and, with no effect, the fill in the brush and the outline in the
        /// pen. Rubber and dragging modes draw only a dashed outline in the rubber colour.
        /// </summary>
        public void DrawPath(Grapher grapher, Graphics graphics, Region region, GraphicsPath path, bool closed, ShapeDrawMode drawMode)
        {
            if (path.PointCount == 0)
            {
                return;
            }
            GraphicsState state = Clip(graphics, region);
            graphics.SmoothingMode = _SmoothingMode;
            if (drawMode == ShapeDrawMode.Rubber || drawMode == ShapeDrawMode.Draging)
            {
                using (Pen rubber = new Pen(Globals.Preferences.RubberColor) { DashStyle = DashStyle.Dash })
                {
                    graphics.DrawPath(rubber, path);
                }
                graphics.Restore(state);
                return;
            }
            BrushStyle style = closed ? Brush : null;
            Brush brush = style == null ? null : style.CustomBrush ?? style.CreateGradientBrush(Rectangle.Round(path.GetBounds()));

            OutlineText outline = new OutlineText();
            outline.EnableShadow(_DropShadow.Visible);
            Point offset = new Point(_DropShadow.OffsetX, _DropShadow.OffsetY);
            if (_DropShadow.Extruded)
            {
                outline.Extrude(_DropShadow.Color, _DropShadow.Thickness, offset);
            }
            else if (_DropShadow.Diffused)
            {
                outline.DiffusedShadow(_DropShadow.Color, _DropShadow.Thickness, offset);
            }
            else
            {
                outline.Shadow(_DropShadow.Color, _DropShadow.Thickness, offset);
            }
            SetOutlineEffect(outline, brush);
            outline.DrawPath(graphics, path, closed);

            if (_OutlineEffect == OutlineEffect.None)
            {
                if (brush != null)
                {
                    graphics.FillPath(brush, path);
                }
                if (Pen != null)
                {
                    Pen pen = Pen.CustomPen ?? Pen.CreatePen(grapher.GetPixelsForPen(Pen.Thickness));
                    graphics.DrawPath(pen, path);
                    if (pen != Pen.CustomPen)
                    {
                        pen.Dispose();
                    }
                }
            }
            if (brush != null && brush != style.CustomBrush)
            {
                brush.Dispose();
            }
            graphics.Restore(state);
        }

        /// <summary>
        /// The OutlineText strategy of the outline effect, with the glow's colours and
        /// thicknesses; None chooses none, so only the shadow is drawn.
        /// </summary>
        private void SetOutlineEffect(OutlineText text, Brush brush)
        {
            switch (_OutlineEffect)
            {
                case OutlineEffect.SingleOutline: text.TextOutline(brush, _Glow.OutlineColor1, _Glow.Thickness1); break;
                case OutlineEffect.DoubleOutline: text.TextDblOutline(brush, _Glow.OutlineColor1, _Glow.OutlineColor2, _Glow.Thickness1, _Glow.Thickness2); break;
                case OutlineEffect.TextGlow: text.TextGlow(brush, _Glow.OutlineColor1, _Glow.Thickness1); break;
                case OutlineEffect.GradientOutline: text.TextGradOutline(brush, _Glow.OutlineColor1, _Glow.OutlineColor2, _Glow.Thickness1 + _Glow.Thickness2); break;
                case OutlineEffect.NoOutline: text.TextNoOutline(brush); break;
                case OutlineEffect.JustOutline: text.TextOnlyOutline(_Glow.OutlineColor1, _Glow.Thickness1, false); break;
                case OutlineEffect.DoubleTextGlow: text.TextDblGlow(brush, _Glow.OutlineColor1, _Glow.OutlineColor2, _Glow.Thickness1, _Glow.Thickness2); break;
            }
        }

        /// <summary>
        /// Fits the inside text into the box (corners as Box gives them) and draws it above the
        /// shape, as the round rectangle does with its text. An empty text draws nothing.
        /// </summary>
        public static void DrawText(MediaTextExShape text, Vector box, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode drawMode)
        {
            if (text == null || string.IsNullOrEmpty(text.Text))
            {
                return;
            }
            text.Width = Globals.Dist2D(box[0], box[1]);
            text.Height = Globals.Dist2D(box[1], box[2]);
            text.Points[0] = box[3];
            text.RotateAngle = Globals.Angle2D(box[0], box[1]);
            text.AdjustSize(grapher, text.Text);
            Bitmap bitmap = null;
            text.Draw(grapher, ref bitmap, graphics, clipArea, null, drawMode);
        }

        /// <summary>
        /// A copy of the image keyed and filtered (the caller disposes it): the filters may
        /// dispose their input, and the image stays as it is.
        /// </summary>
        public static Image Prepare(Image image, ChromaKey key, ImageFilterParams filter)
        {
            Bitmap copy = new Bitmap(image);
            key.Render(copy);
            return filter.ApplyFilter(ref copy);
        }

        /// <summary>
        /// Draws the image stretched over the box (corners as Box gives them; a rotated box turns
        /// the image), its alpha scaled by the opacity (outside 0..1: opaque), and under it a
        /// reflection that fades out over the given length in world units (0: none).
        /// </summary>
        public static void DrawImage(Grapher grapher, Graphics graphics, Region region, Image image, Vector box, float opacity, double reflection)
        {
            PointF bl = grapher.RealToPointF(box[0]), tl = grapher.RealToPointF(box[3]);
            GraphicsState state = Clip(graphics, region);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = opacity < 0f || opacity > 1f ? 1f : opacity });
                graphics.DrawImage(image, new[] { tl, grapher.RealToPointF(box[2]), bl },
                    new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, attributes);
                double height = Globals.Dist2D(box[0], box[3]);
                int rows = height > 0 ? (int)(image.Height * Math.Min(1, reflection / height)) : 0;
                if (rows > 0)
                {
                    using (Bitmap mirror = Reflection(image, rows))
                    {
                        float f = (float)rows / image.Height;
                        PointF below = new PointF(bl.X + (bl.X - tl.X) * f, bl.Y + (bl.Y - tl.Y) * f);
                        graphics.DrawImage(mirror, new[] { bl, grapher.RealToPointF(box[1]), below },
                            new RectangleF(0, 0, mirror.Width, mirror.Height), GraphicsUnit.Pixel, attributes);
                    }
                }
            }
            graphics.Restore(state);
        }

        /// <summary>
        /// The bottom rows of the image upside down, from half its alpha fading out to clear.
        /// The pixels are copied one by one: under Mono's libgdiplus a bitmap drawn on through a
        /// Graphics no longer shows what is written to it through LockBits.
        /// </summary>
        private static Bitmap Reflection(Image image, int rows)
        {
            Bitmap mirror = new Bitmap(image.Width, rows, PixelFormat.Format32bppArgb);
            using (Bitmap source = new Bitmap(image))
            {
                BitmapData from = BitmapFilter.LockImage(source), to = BitmapFilter.LockImage(mirror);
                for (int y = 0; y < rows; y++)
                {
                    for (int x = 0; x < mirror.Width; x++)
                    {
                        Color c = BitmapFilter.GetPixel(from, x, source.Height - 1 - y, 4);
                        BitmapFilter.SetPixel(to, x, y, Color.FromArgb(c.A * (rows - y) / (2 * rows), c), 4);
                    }
                }
                BitmapFilter.UnlockImage(source, from);
                BitmapFilter.UnlockImage(mirror, to);
            }
            return mirror;
        }

        #endregion
    }
}
