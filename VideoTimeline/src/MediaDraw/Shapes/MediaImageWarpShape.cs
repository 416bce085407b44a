/*
 * Draws an image warped onto a four-cornered polygon, with optional outline and shadow effects,
 * and saves and loads the shape's settings. ImageWarper builds a projective mapping from a source
 * rectangle onto a target quadrilateral, and also its inverse. MediaImageWarpShape.Draw uses that
 * inverse to fetch, for every pixel of an off-screen bitmap, the matching pixel of the stretched
 * and filtered image. LoadFromStream and SaveToStream share one field order, and a version number
 * gates the fields that come last. SetOpacity applies a single opacity to the image and to every
 * colour the shape uses.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;
using MediaDraw.TextDesigner;
namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// Maps the unit square onto the quadrilateral T using the 3x3 matrix [a b c; d e f; g h i].
    /// Corner (0,0) goes to T[0], (1,0) to T[1], (1,1) to T[2] and (0,1) to T[3]. S only scales
    /// points into and out of that unit square.
    /// </summary>
    public class ImageWarper
    {
        private Rectangle S;  // source rectangle - A, B, C, D are corner points
        private PointF[] T;   // target quadrilateral - p1, p2, p3, p4 are corner points

        // Intermediate Values
        private float a = 0f;
        private float b = 0f;
        private float c = 0f;
        private float d = 0f;
        private float e = 0f;
        private float f = 0f;
        private float g = 0f;
        private float h = 0f;
        private float i = 0f;

        // Reverse Transformation
        private float A;
        private float B;
        private float C;
        private float D;
        private float E;
        private float F;
        private float G;
        private float H;
        private float I;

        /// <summary>
        /// T must hold at least four points, and only T[0] to T[3] are used. The forward matrix is
        /// solved once here and its adjugate is stored in A to I, so the transforms only have to
        /// evaluate ratios.
        /// </summary>
        public ImageWarper(Rectangle source, PointF[] destination)
        {
            S = source;
            T = destination;

            // Intermediate Values
            float dx1 = T[1].X - T[2].X;  //  p1x - p2x
            float dx2 = T[3].X - T[2].X;  //  p3x - p2x
            float dy1 = T[1].Y - T[2].Y;  //  p1y - p2y
            float dy2 = T[3].Y - T[2].Y;  //  p3y - p2y
            float sumx = T[0].X - T[1].X + T[2].X - T[3].X;  //  p0x - p1x + p2x - p3x
            float sumy = T[0].Y - T[1].Y + T[2].Y - T[3].Y;  //  p0y - p1y + p2y - p3y

            // When p0 - p1 + p2 - p3 is zero on both axes, the target is a parallelogram, g and h
            // are 0, and the mapping is affine. Example: S = (0,0,10,10) with T =
            // (0,0),(10,0),(10,10),(0,10) gives a = 10, e = 10 and i = 1, with all other terms 0.
            // Transform((5,5)) then yields (5,5).
            if (sumx == 0f && sumy == 0f)  // This is an Affine tranformation
            {
                a = T[1].X - T[0].X;  //  p1x - p0x
                b = T[2].X - T[1].X;  //  p2x - p1x
                c = T[0].X;           //  p0x
                d = T[1].Y - T[0].Y;  //  p1y - p0y
                e = T[2].Y - T[1].Y;  //  p2y - p1y
                f = T[0].Y;           //  p0y
                g = 0f;
                h = 0f;
                i = 1f;
            }
            else  // This is a Perspective tranformation
            {
                // g and h are found by Cramer's rule. The shared denominator is the cross product
                // of the edges p1 - p2 and p3 - p2, so it is zero when p1, p2 and p3 are
                // collinear.
                g = (sumx * dy2 - sumy * dx2) / (dx1 * dy2 - dx2 * dy1);
                h = (sumy * dx1 - sumx * dy1) / (dx1 * dy2 - dx2 * dy1);

                // a, b, d and e include the g and h terms so that, after division by g*u + h*v +
                // 1, (1,0) lands on p1 and (0,1) lands on p3.
                a = T[1].X - T[0].X + g * T[1].X;  //  p1x - p0x + g*p1x
                b = T[3].X - T[0].X + h * T[3].X;  //  p3x - p0x + h*p3x
                c = T[0].X;                     //  p0x
                d = T[1].Y - T[0].Y + g * T[1].Y;  //  p1y - p0y + g*p1y
                e = T[3].Y - T[0].Y + h * T[3].Y;  //  p3y - p0y + h*p3y
                f = T[0].Y;  //  p0y
                i = 1f;
            }

            // Reverse Transformation
            A = e * i - f * h;            //  e*i - f*h
            B = c * h - b * i;            //  c*h - b*i
            C = b * f - c * e;            //  b*f - c*e
            D = f * g - d * i;            //  f*g - d*i
            E = a * i - c * g;            //  a*i - c*g
            F = c * d - a * f;            //  c*d - a*f
            G = d * h - e * g;
            H = b * g - a * h;
            I = a * e - b * d;
        }

        /// <summary>
        /// Normalises the point into S, so S's top-left becomes (0,0) and its bottom-right becomes
        /// (1,1). It then applies the forward matrix with the perspective divide. An S with zero
        /// width or height divides by zero.
        /// </summary>
        public PointF Transform(PointF Puv)
        {
            PointF Pxy = new PointF();

            Puv.X = (Puv.X - S.X) / S.Width;
            Puv.Y = (Puv.Y - S.Y) / S.Height;

            Pxy.X = (a * Puv.X + b * Puv.Y + c) / (g * Puv.X + h * Puv.Y + i);
            Pxy.Y = (d * Puv.X + e * Puv.Y + f) / (g * Puv.X + h * Puv.Y + i);

            return Pxy;
        }

        /// <summary>
        /// Reverses Transform. It applies the adjugate with the perspective divide to get
        /// unit-square coordinates, then scales those back into S.
        /// </summary>
        public PointF Untransform(PointF Pxy)
        {
            PointF Puv = new PointF();

            Puv.X = (A * Pxy.X + B * Pxy.Y + C) / (G * Pxy.X + H * Pxy.Y + I);
            Puv.Y = (D * Pxy.X + E * Pxy.Y + F) / (G * Pxy.X + H * Pxy.Y + I);

            Puv.X = Puv.X * S.Width + S.X;
            Puv.Y = Puv.Y * S.Height + S.Y;

            return Puv;
        }
    }

    /// <summary>
    /// A polygon shape whose image is drawn warped onto its first four drawn points. Fill, stroke,
    /// shadow and glow settings are kept alongside the image settings and are written to the stream
    /// with them.
    /// </summary>
    public class MediaImageWarpShape : PolygonShape, IMediaShape
    {
        private string _ImageName;
        private string _ImageUrl;
        private bool _AsDataUrl;

        /// <summary>
        /// The Image's Name
        /// </summary>
        public string ImageName { get { return _ImageName; } set { _ImageName = value; } }
        /// <summary>
        /// The Image's Url
        /// </summary>
        public string ImageUrl { get { return _ImageUrl; } set { _ImageUrl = value; } }
        /// <summary>
        /// Whether the Image is specified as Data Url
        /// </summary>
        public bool AsDataUrl { get { return _AsDataUrl; } set { _AsDataUrl = value; } }

        private Image _Image;

        /// <summary>
        /// The Actual Image
        /// </summary>
        public Image Image { get { return _Image; } set { _Image = value; } }

        /// <summary>
        /// A value of 1 means fully opaque. Draw treats any value outside 0 to 1 as 1.
        /// </summary>
        private float _Opacity = 1.0f;

        /// <summary>
        /// Media Image's Opacity
        /// </summary>
        public float Opacity { get { return _Opacity; } set { _Opacity = value; } }

        /// <summary>
        /// Reads the fields in exactly the order SaveToStream writes them, after the base class's
        /// own data. Each string is preceded by a flag byte, and a zero flag yields string.Empty.
        /// Streams with version 100 or lower end before the URL and the data-URL flag, which then
        /// keep their current values.
        /// </summary>
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);

            short ver = reader.ReadInt16();

            _Visible = (reader.ReadByte() == 0 ? false : true);
            _SmoothingMode = (SmoothingMode)reader.ReadByte();
            _OutlineEffect = (OutlineEffect)reader.ReadByte();

            _DropShadow.LoadFromStream(reader);
            _Glow.LoadFromStream(reader);

            _FieldName = reader.ReadByte() == 0 ? string.Empty : reader.ReadString();

            _ChromaKey.LoadFromStream(reader);
            // SaveToStream writes a FilterType byte followed by the params' own data. This whole
            // block is read back here by MediaImageShape.LoadImageFilterParams.
            _ImageFilterParams = MediaImageShape.LoadImageFilterParams(reader);

            _ImageName = reader.ReadByte() == 0 ? string.Empty : reader.ReadString();
            _Opacity = reader.ReadSingle();

            if (ver > 100)
            {
                _ImageUrl = reader.ReadByte() == 0 ? string.Empty : reader.ReadString();
                _AsDataUrl = (reader.ReadByte() == 0) ? false : true;
            }
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);

            // Version 101 is above the threshold of 100 that LoadFromStream checks, so the URL
            // fields written below are read back.
            short ver = 101; writer.Write(ver);

            byte b = (byte)(_Visible ? 1 : 0);
            writer.Write(b);

            b = (byte)_SmoothingMode;
            writer.Write(b);

            b = (byte)_OutlineEffect;
            writer.Write(b);

            _DropShadow.SaveToStream(writer);
            _Glow.SaveToStream(writer);

            // Null and empty strings both write a 0 flag and no text, and both load back as
            // string.Empty.
            b = (byte)(string.IsNullOrEmpty(_FieldName) ? 0 : 1);
            writer.Write(b);
            if (b != 0) writer.Write(_FieldName);

            _ChromaKey.SaveToStream(writer);

            b = (byte)_ImageFilterParams.FilterType;
            writer.Write(b);

            _ImageFilterParams.SaveToStream(writer);

            b = (byte)(string.IsNullOrEmpty(_ImageName) ? 0 : 1);
            writer.Write(b);
            if (b != 0) writer.Write(_ImageName);

            writer.Write(_Opacity);

            b = (byte)(string.IsNullOrEmpty(_ImageUrl) ? 0 : 1);
            writer.Write(b);
            if (b != 0) writer.Write(_ImageUrl);

            b = (byte)(_AsDataUrl ? 1 : 0);
            writer.Write(b);
        }

        private ChromaKey _ChromaKey = new ChromaKey();
        private ImageFilterParams _ImageFilterParams = new ImageFilterParams();

        /// <summary>
        /// The default constructor asks the base for five points, which is the count Draw needs
        /// before it warps the image.
        /// </summary>
        public MediaImageWarpShape() : base(5) { }
        public MediaImageWarpShape(PointReal[] pts) : base(pts) { }
        public MediaImageWarpShape(Vector vector) : base(vector) { }
        public MediaImageWarpShape(BaseShape shape) : base(shape) { }

        public ChromaKey ChromaKey { get { return _ChromaKey; } }
        public ImageFilterParams ImageFilterParams { get { return _ImageFilterParams; } set { _ImageFilterParams = value; } }

        /// <summary>
        /// Chooses the OutlineText call that matches OutlineEffect. It uses the fill colour when
        /// pBrush is null and pBrush otherwise. JustOutline uses neither, and an effect not listed
        /// here leaves pOutlineText unchanged.
        /// </summary>
        public void SetOutlineEffect(OutlineText pOutlineText, Brush pBrush)
        {
            if (pBrush == null)
            {
                if (_OutlineEffect == OutlineEffect.SingleOutline) { pOutlineText.TextOutline(BrushStyle.Color, Glow.OutlineColor1, Glow.Thickness1); }
                else if (_OutlineEffect == OutlineEffect.DoubleOutline) { pOutlineText.TextDblOutline(BrushStyle.Color, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2); }
                else if (_OutlineEffect == OutlineEffect.TextGlow) { pOutlineText.TextGlow(BrushStyle.Color, Glow.OutlineColor1, Glow.Thickness1); }
                else if (_OutlineEffect == OutlineEffect.GradientOutline) { pOutlineText.TextGradOutline(BrushStyle.Color, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1 + Glow.Thickness2); }
                else if (_OutlineEffect == OutlineEffect.NoOutline) { pOutlineText.TextNoOutline(BrushStyle.Color); }
                else if (_OutlineEffect == OutlineEffect.JustOutline) { pOutlineText.TextOnlyOutline(Glow.OutlineColor1, Glow.Thickness1, false); }
                else if (_OutlineEffect == OutlineEffect.DoubleTextGlow) { pOutlineText.TextDblGlow(BrushStyle.Color, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2); }
            }
            else
            {
                if (_OutlineEffect == OutlineEffect.SingleOutline) { pOutlineText.TextOutline(pBrush, Glow.OutlineColor1, Glow.Thickness1); }
                else if (_OutlineEffect == OutlineEffect.DoubleOutline) { pOutlineText.TextDblOutline(pBrush, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2); }
                else if (_OutlineEffect == OutlineEffect.TextGlow) { pOutlineText.TextGlow(pBrush, Glow.OutlineColor1, Glow.Thickness1); }
                else if (_OutlineEffect == OutlineEffect.GradientOutline) { pOutlineText.TextGradOutline(pBrush, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1 + Glow.Thickness2); }
                else if (_OutlineEffect == OutlineEffect.NoOutline) { pOutlineText.TextNoOutline(pBrush); }
                else if (_OutlineEffect == OutlineEffect.JustOutline) { pOutlineText.TextOnlyOutline(Glow.OutlineColor1, Glow.Thickness1, false); }
                else if (_OutlineEffect == OutlineEffect.DoubleTextGlow) { pOutlineText.TextDblGlow(pBrush, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2); }
            }
        }

        /// <summary>
        /// Draws in two stages. First, if an outline effect is set and the transform is null or
        /// identity, the polygon outline and its shadow are drawn through OutlineText. Then the
        /// image is drawn, warped into the polygon. Once an image has been found, every return
        /// restores the graphics SmoothingMode and disposes the image owned here.
        /// </summary>
        public override void Draw( 
            Grapher grapher,
            ref System.Drawing.Bitmap bitmap,
            Graphics graphics,
            RectReal clipArea,
            System.Drawing.Region region,
            ShapeDrawMode drawMode)
        {
            Brush brush;
            Vector v = this.DrawPoints;
            // Outlines are skipped for a shape under a non-identity transform. Only a null matrix
            // or one equal to the identity lets them draw.
            bool drawOutline = TransformMatrix == null || TransformMatrix.IsEqualTo(Globals.IDENTITY_MATRIX2D);

            Point[] points = new Point[v.Count];
            for (int i = 0; i < v.Count; i++)
            {
                points[i] = grapher.RealToPoint(v[i]);
            }

            if (drawOutline && OutlineEffect != OutlineEffect.NoOutline)
            {
                brush = null;
                if (BrushStyle.CustomBrush == null)
                {
                    // Gradient brushes are built for the shape's on-screen bounds, so the gradient
                    // spans the drawn polygon.
                    if (BrushStyle.Style == FillStyle.LinearGradient || BrushStyle.Style == FillStyle.RadialGradient)
                    {
                        brush = BrushStyle.CreateGradientBrush(grapher.RealToRect(Bounds));
                    }
                    else
                    {
                        brush = BrushStyle.CreateBrush();
                    }
                }
                else
                {
                    brush = BrushStyle.CreateBrush();
                }
            
                GraphicsPath path;
                using (path = new GraphicsPath(FillMode.Winding))
                {
                    var outlinetext = new OutlineText();
                    outlinetext.EnableShadow(DropShadow.Visible);
                    // The shadow style is chosen in order: extruded first, then diffused, then a
                    // plain shadow.
                    if (DropShadow.Visible)
                    {
                        outlinetext.SetNullShadow();
                        if (DropShadow.Extruded)
                        {
                            outlinetext.Extrude(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                        }
                        else if (DropShadow.Diffused)
                        {
                            outlinetext.DiffusedShadow(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                        }
                        else
                        {
                            outlinetext.Shadow(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                        }
                    }
                    // The outline is drawn around the on-screen polygon before the image, so the
                    // image is painted over it.
                    path.AddPolygon(points);
                    SetOutlineEffect(outlinetext, brush);
                    outlinetext.DrawPath(graphics, path, false);
                }

                if (brush != null)
                {
                    brush.Dispose();
                }
            }

            bool ownsImage = false;

            // Images fetched by name may be owned by this call, signalled by ownsImage, and are
            // disposed at the end.
            Image img = Image != null ? Image : Globals.Preferences.GetImage(ImageName, out ownsImage);
            if (img == null) return;

            var saveSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode;

            // Only green and blue keys are applied. They act on img cast to Bitmap, before
            // filtering, so the filter sees the keyed pixels.
            if (_ChromaKey.ChromaType == ChromaKeyType.KeyGreen || _ChromaKey.ChromaType == ChromaKeyType.KeyBlue)
            {
                _ChromaKey.Render(img as Bitmap);
            }

            if (img != null)
            {
                // Some filters dispose their input, so the filter runs on a copy; the result is
                // owned here and disposed at the end.
                var filterBitmap = new Bitmap(img);
                // The fetched image is freed once it has been copied. From here on ownsImage is
                // true whatever the image's source, because img now holds whatever ApplyFilter
                // returns.
                if (ownsImage) img.Dispose();
                ownsImage = true;
                img = _ImageFilterParams.ApplyFilter(ref filterBitmap);
            }

            // Only five-point shapes are warped. With any other count, only the outline is drawn,
            // if one is set.
            if (v.Count == 5)
            {
                Rectangle bounds = grapher.RealToRect(v.Bounds);
                // A degenerate on-screen size would make Bitmap creation throw and the warp divide
                // by zero; the image and the smoothing mode are released as at the end.
                if (bounds.Width == 0 || bounds.Height == 0)
                {
                    if (ownsImage) img.Dispose();
                    graphics.SmoothingMode = saveSmoothingMode;
                    return;
                }

                using (Bitmap warped = new System.Drawing.Bitmap(bounds.Width, bounds.Height))
                {
                    // A new bitmap starts transparent. It is not cleared through a Graphics: under
                    // Mono's libgdiplus the pixels written below would then not be drawn.

                    using (var stretched = new System.Drawing.Bitmap(bounds.Width, bounds.Height))
                    {
                        using (var g = Graphics.FromImage(stretched))
                        {
                            // The image is first scaled to the on-screen bounds. Each pixel of
                            // stretched then matches one point of the warper's source rectangle.
                            g.DrawImage(img, new Rectangle(0, 0, stretched.Width, stretched.Height), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                        }

                        // w1 and h1 equal bounds.Width and bounds.Height, so the integer ratios w1
                        // / bounds.Width and h1 / bounds.Height used below are both 1.
                        int w1 = stretched.Width, h1 = stretched.Height, w = warped.Width, h = warped.Height;
                        var sourceData = stretched.LockBits(new Rectangle(0, 0, w1, h1), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        var stride = sourceData.Stride;
                        var sourceScan0 = sourceData.Scan0;
                        var targetData = warped.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        var targetStride = targetData.Stride;
                        var targetScan0 = targetData.Scan0;

                        // Only the first four shape points serve as target corners, converted to
                        // screen coordinates.
                        var pts = new PointF[] {
                            grapher.RealToPointF(v[0]),
                            grapher.RealToPointF(v[1]),
                            grapher.RealToPointF(v[2]),
                            grapher.RealToPointF(v[3])
                        };

                        // The corners are shifted so that their smallest x and y become 0. This
                        // puts them in the local coordinates of the warped bitmap, which is drawn
                        // at bounds.Location.
                        float xmin = float.MaxValue;
                        float ymin = float.MaxValue;
                        foreach (var p in pts)
                        {
                            if (p.X < xmin) xmin = p.X;
                            if (p.Y < ymin) ymin = p.Y;
                        }
                        var shifted = new PointF[4];
                        for (int i = 0; i < pts.Length; i++)
                        {
                            shifted[i] = new PointF(pts[i].X - xmin, pts[i].Y - ymin);
                        }
                        
                        // The source rectangle matches stretched. Its top-left lands on
                        // shifted[0], top-right on shifted[1], bottom-right on shifted[2] and
                        // bottom-left on shifted[3].
                        var warper = new ImageWarper(new Rectangle(0, 0, bounds.Width, bounds.Height), shifted);
                        unsafe
                        {
                            var source = (int*)sourceScan0.ToPointer();
                            var target = (int*)targetScan0.ToPointer();

                            // Out-of-range opacity is treated as fully opaque; with opacity exactly
                            // 1 the pixel alpha is left alone.
                            float opacity = Opacity < 0f || Opacity > 1f ? 1f : Opacity;

                            // Uses inverse mapping: each target pixel looks up the source pixel
                            // that lands on it, so the warped result has no gaps. A target pixel
                            // whose source falls outside stretched stays transparent.
                            for (int _x = 0; _x < w; _x++)
                            {
                                for (int _y = 0; _y < h; _y++)
                                {
                                    var r = warper.Untransform(new PointF(_x, _y));
                                    int x = (int)Math.Round(r.X * (w1 / bounds.Width));
                                    int y = (int)Math.Round(r.Y * (h1 / bounds.Height));

                                    if (x < 0 || y < 0 || x >= w1 || y >= h1) continue;

                                    var pixel = source[y * w1 + x];
                                    if (opacity >= 0f && opacity < 1f)
                                    {
                                        var c = Color.FromArgb(pixel);
                                        // Opacity scales only the alpha channel. For example,
                                        // alpha 200 at opacity 0.5 becomes 100, and the colour
                                        // channels keep their values.
                                        var b = (byte)Math.Round(c.A * opacity);
                                        c = Color.FromArgb(b, c);
                                        pixel = c.ToArgb();
                                    }
                                    target[_y * w + _x] = pixel;
                                }
                            }
                        }
                        // Both bitmaps are unlocked before drawing. warped is then drawn unscaled
                        // at the top-left of the on-screen bounds.
                        stretched.UnlockBits(sourceData);
                        warped.UnlockBits(targetData);
                        graphics.DrawImageUnscaled(warped, bounds.Location);
                    }
                }
            }

            if (ownsImage) img.Dispose();
            graphics.SmoothingMode = saveSmoothingMode;
        }

        private OutlineEffect _OutlineEffect;
        private bool _Visible = true;

        /// <summary>
        /// Whether the media shape should be visible
        /// </summary>
        public bool Visible { get { return _Visible; } set { _Visible = value; } }

        /// <summary>
        /// This always returns 0, and assigned values are ignored.
        /// </summary>
        public double RotateAngle { get { return 0; } set {  } }

        private string _FieldName;

        public string FieldName { get => _FieldName; set => _FieldName = value; }

        public OutlineEffect OutlineEffect { get => _OutlineEffect; set => _OutlineEffect = value; }

        SmoothingMode _SmoothingMode = SmoothingMode.AntiAlias;

        public SmoothingMode SmoothingMode { get { return _SmoothingMode; } set { _SmoothingMode = value; } }

        /// <summary>
        /// Maps the fill colour's alpha to the range 0 to 1. The setter rounds value * 255, so 0.5
        /// becomes 128, because Math.Round rounds halves to even.
        /// </summary>
        public float FillOpacity { get => BrushStyle.Color.A / 255f; set => BrushStyle.Color = Color.FromArgb((int)Math.Round(value * 255), BrushStyle.Color); }

        public float FillOpacity2 { get => BrushStyle.QuickGradientParameters.ToColor.A / 255f; set => BrushStyle.QuickGradientParameters.ToColor = Color.FromArgb((int)Math.Round(value * 255), BrushStyle.QuickGradientParameters.ToColor); }

        public Color FillColor { get => BrushStyle.Color; set => BrushStyle.Color = value; }

        public Color FillColor2 { get => BrushStyle.QuickGradientParameters.ToColor; set => BrushStyle.QuickGradientParameters.ToColor = value; }

        public FillStyle FillStyle { get => BrushStyle.Style; set => BrushStyle.Style = value; }

        public Color StrokeColor { get => PenStyle.Color; set => PenStyle.Color = value; }

        public float StrokeThickness { get => PenStyle.Thickness; set => PenStyle.Thickness = value; }

        public LineStyle StrokeStyle { get => PenStyle.Style; set => PenStyle.Style = value; }

        public float StrokeOpacity { get => PenStyle.Color.A / 255f; set => PenStyle.Color = Color.FromArgb((int)Math.Round(value * 255), PenStyle.Color); }

        public GradientStyle FillGradientStyle { get => BrushStyle.QuickGradientParameters.GradientStyle; set => BrushStyle.QuickGradientParameters.GradientStyle = value; }

        public QuickGradientLinearDirection FillLinearGradientDirection { get => BrushStyle.QuickGradientParameters.QuickGradientLinearDirection; set => BrushStyle.QuickGradientParameters.QuickGradientLinearDirection = value; }

        public QuickGradientRadialPosition FillRadialGradientOrigin { get => BrushStyle.QuickGradientParameters.QuickGradientRadialPosition; set => BrushStyle.QuickGradientParameters.QuickGradientRadialPosition = value; }

        private TextDropShadow _DropShadow = new TextDropShadow();
        private TextGlow _Glow = new TextGlow();

        public TextDropShadow DropShadow { get => _DropShadow; }

        public TextGlow Glow { get => _Glow; }

        /// <summary>
        /// Sets Opacity, then overwrites the alpha of six colours with round(opacity * 255): fill,
        /// gradient end, pen, shadow and both glow colours. For example, 0.5 gives 128. Values
        /// outside 0 to 1 produce an alpha that Color.FromArgb rejects with an ArgumentException.
        /// </summary>
        public void SetOpacity(float opacity)
        {
            Opacity = opacity;

            if (BrushStyle != null)
            {
                BrushStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255), BrushStyle.Color);
                BrushStyle.QuickGradientParameters.ToColor = Color.FromArgb((int)Math.Round(opacity * 255), BrushStyle.QuickGradientParameters.ToColor);
            }
            if (PenStyle != null)
            {
                PenStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255), PenStyle.Color);
            }
            DropShadow.Color = Color.FromArgb((int)Math.Round(opacity * 255), DropShadow.Color);
            Glow.OutlineColor1 = Color.FromArgb((int)Math.Round(opacity * 255), Glow.OutlineColor1);
            Glow.OutlineColor2 = Color.FromArgb((int)Math.Round(opacity * 255), Glow.OutlineColor2);
        }

        /// <summary>
        /// RotateAngle is always 0, so these report the bounds without rotation.
        /// </summary>
        public double RotatedWidth { get => Bounds.Width; }

        public double RotatedHeight { get => Bounds.Height; }
    }
}
