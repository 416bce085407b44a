/*
 * Draws one frame of a video file distorted onto the quadrilateral formed by a polygon shape's
 * corner points, after first outlining the polygon with an optional outline, glow or shadow
 * effect. Draw finds the file and gets a FrameGrabber, reused during sequential playback. It then
 * picks the frame time, applies chroma keying and the image filter, and fills an off-screen bitmap
 * by mapping each target pixel back into the scaled frame. SaveToStream and LoadFromStream keep
 * the settings in one fixed, versioned field order that both must follow. The IMediaShape members
 * pass fill and stroke settings through to the inherited BrushStyle and PenStyle.
 */
using System;
using Icm.MediaGis.Core;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Drawing2D;
using VideoTimeline.Engine;
using VideoTimeline.ImageFilter;
using AForge.Imaging.Filters;
using MediaDraw.TextDesigner;

namespace VideoTimeline.MediaDraw.Shapes
{
    public class MediaVideoWarpShape : PolygonShape, IMediaShape
    {
        #region Constructors

        /// <summary>
        /// Starts with five points; Draw only warps the frame when there are exactly five draw
        /// points, and uses the first four as corners.
        /// </summary>
        public MediaVideoWarpShape()
            : base(5) { }

        public MediaVideoWarpShape(PointReal[] pts)
            : base(pts) { }

        public MediaVideoWarpShape(Vector vector)
            : base(vector) { }

        public MediaVideoWarpShape(BaseShape shape)
            : base(shape) { }

        #endregion //Constructors

        #region Properties

        public string VideoFileName
        {
            get { return _VideoFileName; }
            set { _VideoFileName = value; }
        }

        public string VideoUrl
        {
            get { return _VideoUrl; }
            set { _VideoUrl = value; }
        }

        /// <summary>
        /// Read-only: the same ChromaKey instance is kept for the shape's life and is changed in
        /// place, by LoadFromStream among others.
        /// </summary>
        public ChromaKey ChromaKey
        {
            get { return _ChromaKey; }
        }

        public ImageFilterParams ImageFilterParams
        {
            get { return _ImageFilterParams; }
            set { _ImageFilterParams = value; }
        }

        public float Opacity
        {
            get { return _Opacity; }
            set { _Opacity = value; }
        }

        /// <summary>
        /// Used as the frame time only when UseSampleTime is true, counted from the end when
        /// Reverse is set. It is still compared with the media length even when UseSampleTime is
        /// false.
        /// </summary>
        public TimeSpan SampleTime
        {
            get { return _SampleTime; }
            set { _SampleTime = value; }
        }

        public bool UseSampleTime
        {
            get { return _UseSampleTime; }
            set { _UseSampleTime = value; }
        }

        public bool AudioOn
        {
            get { return _AudioOn; }
            set { _AudioOn = value; }
        }

        public bool Reverse
        {
            get { return _Reverse; }
            set { _Reverse = value; }
        }

        public double SpeedFactor
        {
            get { return _SpeedFactor; }
            set { _SpeedFactor = value; }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Reads the fields in exactly the order SaveToStream writes them, after the base polygon
        /// data, so any change on one side needs the same change on the other.
        /// </summary>
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);

            Int16 nVersion = reader.ReadInt16();

            // Any nonzero byte counts as true; SaveToStream writes only 0 or 1.
            this._Visible = reader.ReadByte() == 0 ? false : true;

            // SmoothingMode and OutlineEffect are stored as single bytes and cast straight back to
            // their enums.
            this._SmoothingMode = (SmoothingMode)reader.ReadByte();

            this._OutlineEffect = (MediaDraw.Shapes.OutlineEffect)reader.ReadByte();

            this._DropShadow.LoadFromStream(reader);
            this._Glow.LoadFromStream(reader);

            // Each string is preceded by a presence byte. A 0 means no string follows, and the
            // field becomes string.Empty rather than null.
            this._FieldName = reader.ReadByte() != 0 ? reader.ReadString() : string.Empty;

            this._ChromaKey.LoadFromStream(reader);

            // At this position SaveToStream writes a filter-type byte followed by the filter's own
            // data, so this read has to consume both.
            this._ImageFilterParams = MediaImageShape.LoadImageFilterParams(reader);

            this._VideoFileName = reader.ReadByte() != 0 ? reader.ReadString() : string.Empty;

            this._Opacity = reader.ReadSingle();

            this._AudioOn = reader.ReadByte() == 0 ? false : true;

            this._Reverse = reader.ReadByte() == 0 ? false : true;

            this._SpeedFactor = reader.ReadDouble();

            // The URL was added in version 101. A stream of version 100 or lower stops after
            // SpeedFactor and leaves _VideoUrl at its null default.
            if (nVersion > 100)
            {
                this._VideoUrl = reader.ReadByte() != 0 ? reader.ReadString() : string.Empty;
            }
        }

        /// <summary>
        /// Writes version 101 after the base polygon data. SampleTime and UseSampleTime are not
        /// part of the stream, so a loaded shape keeps whatever values it already had.
        /// </summary>
        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);

            // If this number is raised, LoadFromStream has to gate any new trailing fields on it,
            // as it does for the URL with nVersion > 100.
            Int16 nVersion = 101;

            writer.Write(nVersion);

            byte b = (byte)(this._Visible ? 1 : 0);
            writer.Write(b);

            b = (byte)this._SmoothingMode;
            writer.Write(b);

            b = (byte)this._OutlineEffect;
            writer.Write(b);

            this._DropShadow.SaveToStream(writer);
            this._Glow.SaveToStream(writer);

            // Null and empty both write only a 0 byte, and both load back as string.Empty.
            b = (byte)(!String.IsNullOrEmpty(this._FieldName) ? 1 : 0);
            writer.Write(b);

            if (b != 0)
            {
                writer.Write(this._FieldName);
            }

            this._ChromaKey.SaveToStream(writer);

            // _ImageFilterParams must not be null here. Its type byte is written ahead of the
            // params' own data.
            b = (byte)this._ImageFilterParams.FilterType;
            writer.Write(b);
            this._ImageFilterParams.SaveToStream(writer);

            b = (byte)(!String.IsNullOrEmpty(this._VideoFileName) ? 1 : 0);
            writer.Write(b);

            if (b != 0)
            {
                writer.Write(this._VideoFileName);
            }

            writer.Write(this._Opacity);

            b = this._AudioOn ? (byte)1 : (byte)0;
            writer.Write(b);

            b = this._Reverse ? (byte)1 : (byte)0;
            writer.Write(b);

            writer.Write(_SpeedFactor);

            // The presence byte is written even when there is no URL, because the loader reads it
            // for every version above 100.
            b = (byte)(!String.IsNullOrEmpty(this._VideoUrl) ? 1 : 0);
            writer.Write(b);

            if (b != 0)
            {
                writer.Write(this._VideoUrl);
            }
        }

        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }

        /// <summary>
        /// Maps OutlineEffect to one OutlineText call, using the Glow colours and thicknesses. A
        /// null brush means BrushStyle.Color is used as the fill instead. A value that no branch
        /// matches, such as None, makes no call.
        /// </summary>
        public void SetOutlineEffect(OutlineText pOutlineText, Brush pBrush)
        {
            if (pBrush == null)
            {
                if (_OutlineEffect == OutlineEffect.SingleOutline)
                {
                    pOutlineText.TextOutline(BrushStyle.Color, this.Glow.OutlineColor1,
                                               this.Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleOutline)
                {
                    pOutlineText.TextDblOutline(BrushStyle.Color, this.Glow.OutlineColor1,
                                                  this.Glow.OutlineColor2, this.Glow.Thickness1, this.Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.TextGlow)
                {
                    pOutlineText.TextGlow(BrushStyle.Color, this.Glow.OutlineColor1, this.Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.GradientOutline)
                {
                    // Takes a single width, the sum of both glow thicknesses; for example 2 and 3
                    // give 5.
                    pOutlineText.TextGradOutline(BrushStyle.Color, this.Glow.OutlineColor1,
                                                   this.Glow.OutlineColor2, this.Glow.Thickness1 + this.Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.NoOutline)
                {
                    pOutlineText.TextNoOutline(BrushStyle.Color);
                }
                else if (_OutlineEffect == OutlineEffect.JustOutline)
                {
                    // Draws the outline only, so neither the fill colour nor the brush is passed,
                    // in either branch.
                    pOutlineText.TextOnlyOutline(this.Glow.OutlineColor1, this.Glow.Thickness1, false);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleTextGlow)
                {
                    pOutlineText.TextDblGlow(BrushStyle.Color, this.Glow.OutlineColor1,
                                                      this.Glow.OutlineColor2, this.Glow.Thickness1, this.Glow.Thickness2);
                }
            }
            else
            {
                if (_OutlineEffect == OutlineEffect.SingleOutline)
                {
                    pOutlineText.TextOutline(pBrush, this.Glow.OutlineColor1,
                                               this.Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleOutline)
                {
                    pOutlineText.TextDblOutline(pBrush, this.Glow.OutlineColor1,
                                                  this.Glow.OutlineColor2, this.Glow.Thickness1, this.Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.TextGlow)
                {
                    pOutlineText.TextGlow(pBrush, this.Glow.OutlineColor1, this.Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.GradientOutline)
                {
                    pOutlineText.TextGradOutline(pBrush, this.Glow.OutlineColor1,
                                                   this.Glow.OutlineColor2, this.Glow.Thickness1 + this.Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.NoOutline)
                {
                    pOutlineText.TextNoOutline(pBrush);
                }
                else if (_OutlineEffect == OutlineEffect.JustOutline)
                {
                    pOutlineText.TextOnlyOutline(this.Glow.OutlineColor1, this.Glow.Thickness1, false);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleTextGlow)
                {
                    pOutlineText.TextDblGlow(pBrush, this.Glow.OutlineColor1,
                                                      this.Glow.OutlineColor2, this.Glow.Thickness1, this.Glow.Thickness2);
                }
            }
        }

        /// <summary>
        /// Works in two independent stages: first the polygon's outline effect, only when there is
        /// no transform, then the warped video frame. Both stages use the grapher to turn shape
        /// coordinates into screen pixels.
        /// </summary>
        public unsafe override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea,
                                         Region region, ShapeDrawMode drawMode)
        {
            Vector points = DrawPoints;

            // A missing matrix and an identity matrix both count as untransformed. Any other
            // matrix skips the outline stage but still lets the frame be drawn.
            bool bNoMatrix = ((TransformMatrix == null) || TransformMatrix.IsEqualTo(Globals.IDENTITY_MATRIX2D));

            // Integer screen points for GraphicsPath.AddPolygon; the warp later recomputes the
            // corners as floats.
            Point[] pts = new Point[points.Count];

            for (int i = 0; i < points.Count; i++)
                pts[i] = grapher.RealToPoint(points[i]);

            if (bNoMatrix)
            {
                if (OutlineEffect != OutlineEffect.None)
                {
                    Brush backBrush = null;

                    // Gradient fills get a brush laid out over the shape's screen bounds, while
                    // solid and custom fills use CreateBrush. The brush is disposed after the path
                    // is drawn.
                    if (BrushStyle.CustomBrush == null)
                    {
                        if (BrushStyle.Style == FillStyle.LinearGradient || BrushStyle.Style == FillStyle.RadialGradient)
                            backBrush = BrushStyle.CreateGradientBrush(grapher.RealToRect(this.Bounds));
                        else
                            backBrush = BrushStyle.CreateBrush();
                    }
                    else
                    {
                        backBrush = BrushStyle.CreateBrush();
                    }

                    using (GraphicsPath path = new GraphicsPath(FillMode.Winding))
                    {
                        OutlineText outliner = new OutlineText();

                        outliner.EnableShadow(this.DropShadow.Visible);

                        if (this.DropShadow.Visible)
                        {
                            outliner.SetNullShadow();

                            // Extruded wins over Diffused; if neither is set, a plain shadow is
                            // used.
                            if (this.DropShadow.Extruded)
                            {
                                outliner.Extrude(this.DropShadow.Color, this.DropShadow.Thickness,
                                       new Point(this.DropShadow.OffsetX, this.DropShadow.OffsetY));
                            }
                            else if (this.DropShadow.Diffused)
                            {
                                outliner.DiffusedShadow(this.DropShadow.Color, this.DropShadow.Thickness,
                                       new Point(this.DropShadow.OffsetX, this.DropShadow.OffsetY));
                            }
                            else
                            {
                                outliner.Shadow(this.DropShadow.Color, this.DropShadow.Thickness,
                                       new Point(this.DropShadow.OffsetX, this.DropShadow.OffsetY));
                            }
                        }

                        // The path being outlined is the polygon itself, built from the integer
                        // screen points.
                        path.AddPolygon(pts);
                        SetOutlineEffect(outliner, backBrush);
                        outliner.DrawPath(graphics, path, false);
                    }

                    if (backBrush != null)
                        backBrush.Dispose();
                }
            }

            // A shape with no video yet draws no frame.
            if (string.IsNullOrEmpty(this._VideoFileName))
                return;

            // Saved here, after the early return for a shape with no video, and restored at the
            // end of the method. The outline stage above therefore drew with the caller's mode.
            SmoothingMode backupSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = this.SmoothingMode;

            // A name with no directory, or whose full path does not exist, is looked up by file
            // name alone in the preferences' media folder. For example, a stored path to a missing
            // clip.avi becomes MediaPath combined with clip.avi.
            string basePath = Path.GetDirectoryName(this._VideoFileName);
            string filePath = string.IsNullOrEmpty(basePath) || !File.Exists(this._VideoFileName)
                                                         ? Path.Combine(TimelineGlobals.Preferences.MediaPath,
                                                                        Path.GetFileName(this._VideoFileName))
                                                         : this._VideoFileName;

            // If neither location exists, nothing is drawn, but the smoothing mode is still
            // restored.
            if (File.Exists(filePath))
            {
                FrameGrabber frameGrabber;

                // During sequential playback, one grabber per resolved path is cached and reused
                // across draws; otherwise a new grabber is created on every call.
                if (TimelineGlobals.PlayingSequentially)
                {
                    if (!TimelineGlobals.CachedFrameGrabbers.TryGetValue(filePath, out frameGrabber))
                    {
                        frameGrabber = new FrameGrabber(filePath);
                        TimelineGlobals.CachedFrameGrabbers.Add(filePath, frameGrabber);
                    }
                }
                else
                {
                    frameGrabber = new FrameGrabber(filePath);
                }

                // MediaLength is in seconds, so it is scaled to milliseconds before comparing. A
                // SampleTime past the end draws no frame; reversed, it counts back from the end.
                if (this.SampleTime.TotalMilliseconds <= (frameGrabber.MediaLength * 1000))
                {
                    // Example with a 10 s clip: without UseSampleTime the frame at 5 s is used.
                    // With it, a SampleTime of 3 s gives 3 s, or 7 s when Reverse is set.
                    TimeSpan time = !_UseSampleTime ? TimeSpan.FromSeconds(frameGrabber.MediaLength / 2)
                        : _Reverse ? TimeSpan.FromSeconds(frameGrabber.MediaLength) - _SampleTime : _SampleTime;
                    // The chosen time is passed in seconds, the same unit as MediaLength.
                    Image overlayImage = frameGrabber.GetImageAtTime(time.TotalMilliseconds / 1000);

                    try
                    {
                        Image image = overlayImage;

                        // Keying changes the grabbed frame in place, only for the green and blue
                        // key types. It runs before filtering, so the filter sees the keyed
                        // pixels.
                        if (_ChromaKey.ChromaType == ChromaKeyType.KeyGreen || _ChromaKey.ChromaType == ChromaKeyType.KeyBlue)
                        {
                            _ChromaKey.Render(image as Bitmap);
                        }

                        // The filter runs on a copy, since some filters (threshold, motion blur, wet
                        // floor) dispose the bitmap passed in; the result is disposed after drawing.
                        Bitmap filterBitmap = new Bitmap(image);
                        // From here on, image is the filter's result, and it is disposed after the
                        // warp. The grabbed frame is disposed separately in the outer finally.
                        image = this._ImageFilterParams.ApplyFilter(ref filterBitmap);

                        // Only a five-point shape is warped. With any other point count, the
                        // filtered frame is still produced and disposed without being drawn.
                        if (points.Count == 5)
                        {
                            // The target covers the screen bounds of all draw points, and both
                            // off-screen bitmaps are sized to it.
                            Rectangle targetRect = grapher.RealToRect(points.Bounds);

                            Bitmap targetBitmap = new Bitmap(targetRect.Width, targetRect.Height);

                            try
                            {
                                // Pixels that no source point maps to stay transparent (a new
                                // bitmap is), so only the quad shows. It is not cleared through a
                                // Graphics: under Mono's libgdiplus the pixels written below would
                                // then not be drawn.

                                Bitmap frameBitmap = new Bitmap(targetRect.Width, targetRect.Height);

                                try
                                {
                                    using (var frameGraphics = Graphics.FromImage(frameBitmap))
                                    {
                                        // Scales the frame to the target size. Its width and
                                        // height ratios to targetRect are then both 1, so
                                        // untransformed points index frameBitmap directly.
                                        frameGraphics.DrawImage(image, new Rectangle(0, 0, frameBitmap.Width, frameBitmap.Height),
                                                     new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                                    }

                                    int width = frameBitmap.Width;
                                    int height = frameBitmap.Height;
                                    int targetWidth = targetBitmap.Width;
                                    int targetHeight = targetBitmap.Height;

                                    // Both bitmaps are locked as 32bpp ARGB, so each pixel is read
                                    // and written as one int and each row is width ints long.
                                    var frameData = frameBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly,
                                                                PixelFormat.Format32bppArgb);
                                    int stride = frameData.Stride;
                                    IntPtr frameScan0 = frameData.Scan0;

                                    var targetData = targetBitmap.LockBits(new Rectangle(0, 0, targetWidth, targetHeight), ImageLockMode.ReadWrite,
                                                               PixelFormat.Format32bppArgb);
                                    int targetStride = targetData.Stride;
                                    IntPtr targetScan0 = targetData.Scan0;

                                    // Only the first four draw points become warp corners,
                                    // converted to float screen coordinates.
                                    PointF[] corners = new[] { grapher.RealToPointF(points[0]), grapher.RealToPointF(points[1]),
                                                       grapher.RealToPointF(points[2]), grapher.RealToPointF(points[3]) };

                                    // The smallest X and Y over the corners give the offset that
                                    // moves them into targetBitmap's coordinates.
                                    float minX = float.MaxValue;
                                    float minY = float.MaxValue;

                                    foreach (PointF point in corners)
                                    {
                                        if (point.X < minX)
                                            minX = point.X;

                                        if (point.Y < minY)
                                            minY = point.Y;
                                    }

                                    // Corners are shifted so the top-left of their bounds is
                                    // (0,0), matching targetBitmap's pixel grid. For example,
                                    // (110,50),(300,60),(310,200),(100,190) become
                                    // (10,0),(200,10),(210,150),(0,140).
                                    PointF[] normPoints = new PointF[4];

                                    for (int i = 0; i < corners.Length; i++)
                                    {
                                        normPoints[i] = new PointF(corners[i].X - minX, corners[i].Y - minY);
                                    }

                                    // Untransform maps each target pixel back to a point in the
                                    // unwarped frame. Looping over the target rather than the
                                    // source means each target pixel is visited exactly once.
                                    ImageWarper warper = new ImageWarper(new Rectangle(0, 0, targetRect.Width, targetRect.Height), normPoints);
                                    int* scan0 = (int*)frameScan0.ToPointer();
                                    int* dstScan0 = (int*)targetScan0.ToPointer();

                                    // Out-of-range opacity falls back to fully opaque: for
                                    // example, 1.5 or -0.2 both become 1, and pixels are copied
                                    // unchanged.
                                    float opacity = this.Opacity < 0f || this.Opacity > 1f ? 1.0f : this.Opacity;

                                    for (int x = 0; x < targetWidth; x++)
                                    {
                                        for (int y = 0; y < targetHeight; y++)
                                        {
                                            PointF source = warper.Untransform(new PointF(x, y));

                                            // Rounding picks the nearest frame pixel; there is no
                                            // blending between neighbours.
                                            int tx = (int)Math.Round(source.X * (width / targetRect.Width));
                                            int ty = (int)Math.Round(source.Y * (height / targetRect.Height));

                                            // A target pixel whose source lands outside the frame
                                            // is skipped and keeps the new bitmap's transparent
                                            // value.
                                            if (tx >= 0 && ty >= 0 && tx < width && ty < height)
                                            {
                                                int pixel = scan0[(ty * width) + tx];

                                                // Only a partial opacity changes the pixel; at
                                                // exactly 1 the pixel is copied as it is.
                                                if (opacity >= 0f && opacity < 1f)
                                                {
                                                    Color c = Color.FromArgb(pixel);
                                                    // Only alpha is scaled: a pixel with alpha 200 at
                                                    // opacity 0.25 gets alpha 50, and its colour
                                                    // channels stay the same.
                                                    byte a = (byte)Math.Round((double)c.A * opacity);
                                                    c = Color.FromArgb(a, c);
                                                    pixel = c.ToArgb();
                                                }

                                                dstScan0[(y * targetWidth) + x] = pixel;
                                            }
                                        }
                                    }

                                    // Both bitmaps must be unlocked before targetBitmap can be drawn.
                                    frameBitmap.UnlockBits(frameData);
                                    targetBitmap.UnlockBits(targetData);

                                    // Drawn at the bounds' top-left without scaling, because the
                                    // bitmap already has the target's size.
                                    graphics.DrawImageUnscaled(targetBitmap, targetRect.Location);
                                }
                                finally
                                {
                                    if (frameBitmap != null)
                                    {
                                        frameBitmap.Dispose();
                                    }
                                }
                            }
                            finally
                            {
                                if (targetBitmap != null)
                                {
                                    targetBitmap.Dispose();
                                }
                            }
                        }
                        image.Dispose();
                    }
                    finally
                    {
                        if (overlayImage != null)
                        {
                            overlayImage.Dispose();
                        }
                    }
                }
            }

            graphics.SmoothingMode = backupSmoothingMode;
        }

        #endregion //Methods

        #region IMediaShape Members

        public OutlineEffect OutlineEffect
        {
            get { return _OutlineEffect; }
            set { _OutlineEffect = value; }
        }

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        /// <summary>
        /// Rotation is fixed at zero: reads return 0 and assignments are discarded, which is why
        /// RotatedWidth and RotatedHeight are simply the bounds.
        /// </summary>
        public double RotateAngle
        {
            get { return 0; }
            set { ; }
        }

        public System.Drawing.Drawing2D.SmoothingMode SmoothingMode
        {
            get { return _SmoothingMode; }
            set { _SmoothingMode = value; }
        }

        /// <summary>
        /// The fill colour's alpha as a value from 0 to 1. Setting 0.5 rounds 127.5 to the even
        /// value 128. A value outside 0 to 1 gives an alpha that Color.FromArgb rejects with an
        /// exception.
        /// </summary>
        public float FillOpacity
        {
            get
            {
                return this.BrushStyle.Color.A / 255.0f;
            }

            set
            {
                this.BrushStyle.Color = Color.FromArgb((int)Math.Round(value * 255), this.BrushStyle.Color);
            }
        }

        /// <summary>
        /// The same alpha conversion, applied to the gradient's end colour.
        /// </summary>
        public float FillOpacity2
        {
            get
            {
                return this.BrushStyle.QuickGradientParameters.ToColor.A / 255.0f;
            }
            set
            {
                this.BrushStyle.QuickGradientParameters.ToColor = Color.FromArgb((int)Math.Round(value * 255), this.BrushStyle.QuickGradientParameters.ToColor);
            }
        }

        public Color FillColor
        {
            get
            {
                return this.BrushStyle.Color;
            }
            set
            {
                this.BrushStyle.Color = value;
            }
        }

        public Color FillColor2
        {
            get
            {
                return this.BrushStyle.QuickGradientParameters.ToColor;
            }
            set
            {
                this.BrushStyle.QuickGradientParameters.ToColor = value;
            }
        }

        public FillStyle FillStyle
        {
            get
            {
                return this.BrushStyle.Style;
            }
            set
            {
                this.BrushStyle.Style = value;
            }
        }

        public Color StrokeColor
        {
            get
            {
                return this.PenStyle.Color;
            }
            set
            {
                this.PenStyle.Color = value;
            }
        }

        public float StrokeThickness
        {
            get
            {
                return this.PenStyle.Thickness;
            }
            set
            {
                this.PenStyle.Thickness = value;
            }
        }

        public LineStyle StrokeStyle
        {
            get
            {
                return this.PenStyle.Style;
            }
            set
            {
                this.PenStyle.Style = value;
            }
        }

        public float StrokeOpacity
        {
            get
            {
                return this.PenStyle.Color.A / 255.0f;
            }
            set
            {
                this.PenStyle.Color = Color.FromArgb((int)Math.Round(value * 255f), this.PenStyle.Color);
            }
        }

        public GradientStyle FillGradientStyle
        {
            get
            {
                return this.BrushStyle.QuickGradientParameters.GradientStyle;
            }

            set
            {
                this.BrushStyle.QuickGradientParameters.GradientStyle = value;
            }
        }

        public QuickGradientLinearDirection FillLinearGradientDirection
        {
            get
            {
                return this.BrushStyle.QuickGradientParameters.QuickGradientLinearDirection;
            }

            set
            {
                this.BrushStyle.QuickGradientParameters.QuickGradientLinearDirection = value;
            }
        }

        public QuickGradientRadialPosition FillRadialGradientOrigin
        {
            get
            {
                return this.BrushStyle.QuickGradientParameters.QuickGradientRadialPosition;
            }

            set
            {
                this.BrushStyle.QuickGradientParameters.QuickGradientRadialPosition = value;
            }
        }

        public TextDropShadow DropShadow
        {
            get { return _DropShadow; }
        }

        public TextGlow Glow
        {
            get { return _Glow; }
        }

        /// <summary>
        /// Sets the video Opacity used by Draw, and gives the same alpha to the fill, gradient end,
        /// pen, shadow and both glow colours. For example, 0.25 gives alpha 64 (63.75 rounded).
        /// Unlike Draw's fallback, a value outside 0 to 1 throws from Color.FromArgb after Opacity
        /// is already set.
        /// </summary>
        public void SetOpacity(float opacity)
        {
            Opacity = opacity;

            // Brush and pen styles are skipped when null. The shadow and glow come from fields
            // that are initialised and never reassigned.
            if (this.BrushStyle != null)
            {
                this.BrushStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255f), this.BrushStyle.Color);
                this.BrushStyle.QuickGradientParameters.ToColor = Color.FromArgb((int)Math.Round(opacity * 255f), this.BrushStyle.QuickGradientParameters.ToColor);
            }

            if (this.PenStyle != null)
            {
                this.PenStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255f), this.PenStyle.Color);
            }

            this.DropShadow.Color = Color.FromArgb((int)Math.Round(opacity * 255f), this.DropShadow.Color);
            this.Glow.OutlineColor1 = Color.FromArgb((int)Math.Round(opacity * 255f), this.Glow.OutlineColor1);
            this.Glow.OutlineColor2 = Color.FromArgb((int)Math.Round(opacity * 255f), this.Glow.OutlineColor2);
        }

        public double RotatedWidth
        {
            get { return this.Bounds.Width; }
        }

        public double RotatedHeight
        {
            get { return this.Bounds.Height; }
        }

        #endregion

        #region Variables

        private string _VideoFileName;
        private string _VideoUrl;

        /// <summary>
        /// Created here and never replaced, only changed in place.
        /// </summary>
        private ChromaKey _ChromaKey = new ChromaKey();
        /// <summary>
        /// A default params object, so SaveToStream and Draw have one to use before any filter is
        /// assigned.
        /// </summary>
        private ImageFilterParams _ImageFilterParams = new ImageFilterParams();

        /// <summary>
        /// Video opacity from 0 to 1; Draw treats any value outside that range as 1.
        /// </summary>
        private float _Opacity = 1.0f;

        private TimeSpan _SampleTime = TimeSpan.Zero;
        private bool _UseSampleTime;

        private bool _AudioOn;
        private bool _Reverse;
        private double _SpeedFactor = 1.0;

        private string _FieldName;

        private OutlineEffect _OutlineEffect;

        private bool _Visible = true;

        /// <summary>
        /// Applied to the Graphics only while the video frame is drawn, after which the caller's
        /// mode is put back.
        /// </summary>
        private System.Drawing.Drawing2D.SmoothingMode _SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        private TextDropShadow _DropShadow = new TextDropShadow();
        private TextGlow _Glow = new TextGlow();

        #endregion
    }
}
