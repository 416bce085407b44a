/*
 * Draws a rectangle with optional rounded corners, adds outline, shadow and glow effects, and lays
 * an embedded text shape over it. It also adds one control point for editing the radius and saves
 * and loads its fields as binary data. Draw takes one of four paths. A radius of zero or less
 * draws the sharp polygon of DrawPoints, through OutlineText or the base class. A positive radius
 * on screen with no transform builds a pixel GraphicsPath of arcs, rotated about the shape's
 * centre through the Graphics transform. Every other case goes through DrawPoints.DrawClosed. Each
 * path finishes by calling DrawText. LoadFromStream must read fields in exactly the order
 * SaveToStream writes them.
 */
namespace VideoTimeline.MediaDraw.Shapes
{
    using Icm.MediaGis.Core;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using global::MediaDraw.TextDesigner;
    using System;
    using System.IO;
    
    
    /// <summary>
    /// Extends RectangleShape, whose Points[0] and Points[1] are opposite corners and whose
    /// DrawPoints hold the corner polygon used by the sharp and fallback paths.
    /// </summary>
    public class MediaRoundRectangleShape : RectangleShape, IMediaShape
    {
        
        /// <summary>
        /// Corner radius in real units. Zero or negative means sharp corners. Draw clamps it only
        /// locally, to a third of the smaller side, and leaves the stored value unchanged.
        /// </summary>
        private double _Radius;
        
        /// <summary>
        /// Chooses which OutlineText call SetOutlineEffect makes. In Draw, OutlineEffect.None means
        /// a plain fill and stroke with no OutlineText.
        /// </summary>
        private OutlineEffect _OutlineEffect;

        /// <summary>
        /// Created here because DrawText, LoadFromStream and SaveToStream all dereference it
        /// without a null check.
        /// </summary>
        private MediaTextExShape _TextShape = new MediaTextExShape();

        /// <summary>
        /// Stored and streamed as one byte; Draw does not read it.
        /// </summary>
        private bool _Visible = true;

        /// <summary>
        /// Copied onto the Graphics at the start of every Draw and not restored afterwards.
        /// </summary>
        private SmoothingMode _SmoothingMode = SmoothingMode.AntiAlias;

        /// <summary>
        /// The DropShadow and Glow properties have no setters, so these instances live as long as
        /// the shape.
        /// </summary>
        private TextDropShadow _DropShadow = new TextDropShadow();

        private TextGlow _Glow = new TextGlow();

        /// <summary>
        /// Both corners start empty, so the shape has zero size until its points are set.
        /// </summary>
        public MediaRoundRectangleShape()
            :
                base(PointReal.Empty, PointReal.Empty)
        {
        }
        
        /// <summary>
        /// p1 and p2 are opposite corners in any order; Draw normalizes the rectangle before using
        /// it.
        /// </summary>
        public MediaRoundRectangleShape(PointReal p1, PointReal p2)
            :
                base(p1, p2)
        {
        }
        
        /// <summary>
        /// The setter accepts any value without checks. UpdateControlPoint is the only shown caller
        /// that caps it.
        /// </summary>
        public double Radius
        {
            get
            {
                return _Radius;
            }
            set
            {
                _Radius = value;
            }
        }

        /// <summary>
        /// Must stay non-null, because DrawText and both stream methods use it directly.
        /// </summary>
        public MediaTextExShape TextShape
        {
            get
            {
                return _TextShape;
            }
            set
            {
                _TextShape = value;
            }
        }

        /// <summary>
        /// The base fields come first, then a two-byte version, then this class's fields in the
        /// same order SaveToStream writes them. Reordering either method alone shifts every later
        /// read.
        /// </summary>
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // Reserve for subclasses :
            reader.ReadInt16();
            // The version read just above is dropped, so every stream is parsed with the layout
            // version 100 writes.
            this._Radius = reader.ReadDouble();
            this._Visible = (reader.ReadByte() != 0);
            // The byte is cast straight to the enum with no range check, so unknown values are
            // kept as they are.
            _SmoothingMode = (SmoothingMode)reader.ReadByte();
            _OutlineEffect = (OutlineEffect)reader.ReadByte();
            // The nested objects read their own layouts in order: shadow, glow, then text. This
            // must match SaveToStream.
            _DropShadow.LoadFromStream(reader);
            _Glow.LoadFromStream(reader);
            _TextShape.LoadFromStream(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            // Reserve for subclasses :
            Int16 version = 100;
            // Written as Int16, two bytes, to match the ReadInt16 in LoadFromStream.
            writer.Write(version);
            writer.Write(this._Radius);
            // Stored as 1 or 0; LoadFromStream treats any nonzero byte as true.
            byte visible = _Visible == true ? (byte)1 : (byte)0;
            writer.Write(visible);
            // Enums are narrowed to a single byte, so only underlying values 0 to 255 survive a
            // save and load.
            byte enumByte = (byte)this._SmoothingMode;
            writer.Write(enumByte);
            enumByte = (byte)this._OutlineEffect;
            writer.Write(enumByte);
            _DropShadow.SaveToStream(writer);
            _Glow.SaveToStream(writer);
            _TextShape.SaveToStream(writer);		
        }

        /// <summary>
        /// Turns _OutlineEffect into one OutlineText configuration call, taking colours and
        /// thicknesses from Glow. A null pBrush makes the fill a solid BrushStyle.Color; otherwise
        /// pBrush is used. An effect with no matching branch, such as None, makes no call.
        /// JustOutline ignores the fill in both branches.
        /// </summary>
        public void SetOutlineEffect(global::MediaDraw.TextDesigner.OutlineText pOutlineText, Brush pBrush)
        {
            if (pBrush == null)
            {
                if (_OutlineEffect == OutlineEffect.SingleOutline)
                {
                    pOutlineText.TextOutline(BrushStyle.Color, Glow.OutlineColor1, Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleOutline)
                {
                    pOutlineText.TextDblOutline(BrushStyle.Color, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.TextGlow)
                {
                    pOutlineText.TextGlow(BrushStyle.Color, Glow.OutlineColor1, Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.GradientOutline)
                {
                    // Gradient outline takes one thickness, the sum of both. For example,
                    // Thickness1 2 plus Thickness2 3 gives 5.
                    pOutlineText.TextGradOutline(BrushStyle.Color, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1 + Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.NoOutline)
                {
                    pOutlineText.TextNoOutline(BrushStyle.Color);
                }
                else if (_OutlineEffect == OutlineEffect.JustOutline)
                {
                    pOutlineText.TextOnlyOutline(Glow.OutlineColor1, Glow.Thickness1, false);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleTextGlow)
                {
                    pOutlineText.TextDblGlow(BrushStyle.Color, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2);
                }
            }
            else
            {
                if (_OutlineEffect == OutlineEffect.SingleOutline)
                {
                    pOutlineText.TextOutline(pBrush, Glow.OutlineColor1, Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleOutline)
                {
                    pOutlineText.TextDblOutline(pBrush, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.TextGlow)
                {
                    pOutlineText.TextGlow(pBrush, Glow.OutlineColor1, Glow.Thickness1);
                }
                else if (_OutlineEffect == OutlineEffect.GradientOutline)
                {
                    // Same sum as the solid-colour branch, so both fills give the same outline
                    // width.
                    pOutlineText.TextGradOutline(pBrush, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1 + Glow.Thickness2);
                }
                else if (_OutlineEffect == OutlineEffect.NoOutline)
                {
                    pOutlineText.TextNoOutline(pBrush);
                }
                else if (_OutlineEffect == OutlineEffect.JustOutline)
                {
                    pOutlineText.TextOnlyOutline(Glow.OutlineColor1, Glow.Thickness1, false);
                }
                else if (_OutlineEffect == OutlineEffect.DoubleTextGlow)
                {
                    pOutlineText.TextDblGlow(pBrush, Glow.OutlineColor1, Glow.OutlineColor2, Glow.Thickness1, Glow.Thickness2);
                }
            }
        }

        /// <summary>
        /// Fits the embedded text to the shape's current polygon. Width is the distance from
        /// DrawPoints[0] to [1], height from [1] to [2], the anchor is the fourth draw point, and
        /// the rotation matches the shape's. Because it measures the polygon's sides, an unrotated
        /// 100×40 shape gives width 100 and height 40, and rotating it does not change these.
        /// </summary>
        protected void DrawText(Grapher /*!*/grapher,
          Graphics /*!*/graphics, RectReal clipArea, ShapeDrawMode drawMode)
        {
            // Null or empty text draws nothing and leaves TextShape's size and position as they
            // were.
            if (string.IsNullOrEmpty(this.TextShape.Text))
                return;

            Vector points = GetDrawPoints();

            TextShape.Width = Globals.Dist2D(points[0], points[1]);
            TextShape.Height = Globals.Dist2D(points[1], points[2]);
            TextShape.Points[0] = points[3];
            TextShape.RotateAngle = RotateAngle;

            // Runs after width, height and anchor are set, so the sizing works on the new
            // geometry.
            TextShape.AdjustSize(grapher, TextShape.Text);

            // A fresh null bitmap is passed by reference. Anything the text shape puts in it is
            // dropped when the method returns.
            Bitmap bmp = null;
            TextShape.Draw(grapher, ref bmp, graphics, clipArea, null, drawMode);
        }
        
        /// <summary>
        /// Which path is taken depends on Radius, drawMode, TransformMatrix and OutlineEffect. The
        /// pixel-path shortcuts ignore TransformMatrix, so they are used only when it is null or
        /// the identity.
        /// </summary>
        public override void Draw(Grapher /*!*/grapher,
          ref Bitmap bitmap, Graphics /*!*/graphics,
          RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            graphics.SmoothingMode = SmoothingMode;
            // True when there is no transform or it equals the identity. This decides whether the
            // screen shortcuts below may be used.
            bool bIsIdentity = (TransformMatrix == null ||
                TransformMatrix.IsEqualTo(Globals.IDENTITY_MATRIX2D));
            Point pnt = Point.Empty;

            double dRadius = Radius;
            // Sharp corners: the rectangle is drawn as the DrawPoints polygon.
            if (dRadius <= 0)
            {
                // Converts each draw point to pixels for the polygon path below.
                Point[] points = new Point[DrawPoints.Count];
                for (int i = 0; i < DrawPoints.Count; i++)
                {
                    points[i] = grapher.RealToPoint(DrawPoints[i]);
                }

                // OutlineText is used only on screen, with no transform, and with an effect other
                // than None. Any other case falls through to the base class draw.
                if (bIsIdentity && drawMode == ShapeDrawMode.Screen && OutlineEffect != OutlineEffect.None)
                {
                    System.Drawing.Brush backBrush = null;
                    // A gradient without a custom brush is sized to the shape's pixel bounds.
                    // Every other fill comes from CreateBrush.
                    if (BrushStyle.CustomBrush == null && (BrushStyle.Style == FillStyle.LinearGradient ||
                        BrushStyle.Style == FillStyle.RadialGradient))
                    {
                        backBrush = BrushStyle.CreateGradientBrush(grapher.RealToRect(Bounds));
                    }
                    else
                    {
                        backBrush = BrushStyle.CreateBrush();
                    }

                    using (GraphicsPath gPath = new GraphicsPath(FillMode.Winding))
                    {
                        global::MediaDraw.TextDesigner.OutlineText pOutlineText = new global::MediaDraw.TextDesigner.OutlineText();
                        // If the shadow is visible, Extruded takes priority over Diffused; when
                        // neither is set, a plain shadow is used.
                        pOutlineText.EnableShadow(DropShadow.Visible);
                        if (DropShadow.Visible)
                        {
                            pOutlineText.SetNullShadow();
                            if (DropShadow.Extruded == true)
                            {
                                pOutlineText.Extrude(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                            }
                            else if (DropShadow.Diffused == true)
                            {
                                pOutlineText.DiffusedShadow(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                            }
                            else
                            {
                                pOutlineText.Shadow(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                            }
                        }		

                        // The polygon is added before SetOutlineEffect configures the fill and
                        // outline that DrawPath applies to it.
                        gPath.AddPolygon(points);
                        SetOutlineEffect(pOutlineText, backBrush); 

                        pOutlineText.DrawPath(graphics, gPath, true);
                    }

                    if (backBrush != null)
                        backBrush.Dispose();

                    DrawText(grapher, graphics, clipArea, drawMode);
                    return;
                }
                // No effect, off screen, or transformed: RectangleShape draws the sharp rectangle,
                // then the text is laid on top.
                base.Draw(grapher, ref bitmap, graphics, clipArea, region, drawMode);
                DrawText(grapher, graphics, clipArea, drawMode);
                return;
            }

            // Bounds are transformed first so the radius clamp is measured against the shape's
            // drawn size.
            RectReal realRect = bIsIdentity ? Bounds : Globals.TransformRect2D(Bounds, TransformMatrix);

            // Caps the radius at a third of the smaller side. A 90×60 shape with radius 25 uses
            // min(30, 20) = 20, while radius 15 is kept. Because the test is >=, radius exactly 30
            // also becomes 20.
            if (dRadius >= realRect.Width / 3 || dRadius >= realRect.Height / 3)
            {
                dRadius = Math.Min(realRect.Width / 3, realRect.Height / 3);
            }

            PointReal[] corners = new PointReal[2];
            // The path is built from Points, the unrotated corners, rather than DrawPoints.
            // Rotation is applied afterwards through the Graphics transform.
            corners[0] = bIsIdentity ? Points[0] : Globals.TransformPoint2D(Points[0], TransformMatrix);
            corners[1] = bIsIdentity ? Points[1] : Globals.TransformPoint2D(Points[1], TransformMatrix);

            RectReal rect = new RectReal(corners[0], corners[1]);
            // Orders the corners so Xmin < Xmax and Ymin < Ymax, whichever way the two points were
            // given.
            rect.Normalize();

            // Absolute Points[] :
            PointReal[] arcCenters = new PointReal[4];
            // Each arc centre sits dRadius in from one corner, in the order (Xmin,Ymin),
            // (Xmax,Ymin), (Xmax,Ymax), (Xmin,Ymax). The path below visits them in the order 3, 2,
            // 1, 0.
            arcCenters[0] = new PointReal(rect.Xmin + dRadius, rect.Ymin + dRadius);
            arcCenters[1] = new PointReal(rect.Xmax - dRadius, rect.Ymin + dRadius);
            arcCenters[2] = new PointReal(rect.Xmax - dRadius, rect.Ymax - dRadius);
            arcCenters[3] = new PointReal(rect.Xmin + dRadius, rect.Ymax - dRadius);

            // To find rotation point :
            double Xc, Yc;
            Xc = 0; Yc = 0;

            if (this.RotateAngle != 0)	// rotate it :
            {
                Xc = (Points[0].X + Points[1].X) / 2;
                Yc = (Points[0].Y + Points[1].Y) / 2;
                Globals.Rotate2D(RotateAngle, Globals.Point2D(Xc, Yc));
            }
            
            // The rounded GraphicsPath is built only for screen drawing; other modes go to
            // DrawClosed below.
            if (drawMode == ShapeDrawMode.Screen)
            {
                if (bIsIdentity || TransformMatrix == null ||
                    TransformMatrix.IsEqualTo(Globals.IDENTITY_MATRIX2D))
                {
                    // The base class Draw will not do optimization for this case, so do it here :
                    using (GraphicsPath gPath = new GraphicsPath(FillMode.Winding))
                    {
                        // With no rotation the offset is zero. With rotation, pnt is the pixel
                        // centre of the shape, and every path coordinate is shifted by -pnt so the
                        // figure is centred on the origin and can be rotated about itself.
                        pnt = new Point(0, 0);
                        if (this.RotateAngle != 0)	// rotate it :
                        {
                            // Clears any transform already on the Graphics, including one set by
                            // the caller, before the path is measured in plain pixels.
                            graphics.ResetTransform();
                            pnt = grapher.RealToPoint(new PointReal(
                                (Points[0].X + Points[1].X) / 2,
                                (Points[0].Y + Points[1].Y) / 2));
                        }

                        // Calculating the paths along the rectangle's edge :
                        RectReal cornerRect = new RectReal(
                            arcCenters[3].X - dRadius, arcCenters[3].Y - dRadius,
                            arcCenters[3].X + dRadius, arcCenters[3].Y + dRadius);
                        Rectangle cornerRectPact = grapher.RealToRect(cornerRect);
                        // Recalculation Points[] :
                        cornerRectPact.Offset(-pnt.X, -pnt.Y);
                        // The quadrant start angles 180, 270, 0 and 90, each with a 90-degree
                        // sweep, trace the four corners one after another around the outline,
                        // starting with the arc around arcCenters[3].
                        gPath.AddArc(cornerRectPact, 180, 90);

                        Point pt1 = grapher.RealToPoint(new PointReal(arcCenters[3].X, arcCenters[3].Y + dRadius));
                        pt1.Offset(-pnt.X, -pnt.Y);
                        Point pt2 = grapher.RealToPoint(new PointReal(arcCenters[2].X - dRadius, arcCenters[2].Y + dRadius));
                        pt2.Offset(-pnt.X, -pnt.Y);
                        // GDI+ joins each new segment in an open figure to the end of the one
                        // before, so these straight edges and the arcs form one continuous
                        // outline.
                        gPath.AddLine(pt1, pt2);

                        cornerRect = new RectReal(
                            arcCenters[2].X - dRadius, arcCenters[2].Y - dRadius,
                            arcCenters[2].X + dRadius, arcCenters[2].Y + dRadius);
                        cornerRectPact = grapher.RealToRect(cornerRect);
                        cornerRectPact.Offset(-pnt.X, -pnt.Y);
                        gPath.AddArc(cornerRectPact, 270, 90);

                        pt1 = grapher.RealToPoint(new PointReal(arcCenters[2].X + dRadius, arcCenters[2].Y - dRadius));
                        pt1.Offset(-pnt.X, -pnt.Y);
                        pt2 = grapher.RealToPoint(new PointReal(arcCenters[1].X + dRadius, arcCenters[1].Y + dRadius));
                        pt2.Offset(-pnt.X, -pnt.Y);
                        gPath.AddLine(pt1, pt2);

                        cornerRect = new RectReal(
                            arcCenters[1].X - dRadius, arcCenters[1].Y - dRadius,
                            arcCenters[1].X + dRadius, arcCenters[1].Y + dRadius);
                        cornerRectPact = grapher.RealToRect(cornerRect);
                        cornerRectPact.Offset(-pnt.X, -pnt.Y);
                        gPath.AddArc(cornerRectPact, 0, 90);

                        pt1 = grapher.RealToPoint(new PointReal(arcCenters[1].X - dRadius, arcCenters[1].Y - dRadius));
                        pt1.Offset(-pnt.X, -pnt.Y);
                        pt2 = grapher.RealToPoint(new PointReal(arcCenters[0].X + dRadius, arcCenters[0].Y - dRadius));
                        pt2.Offset(-pnt.X, -pnt.Y);
                        gPath.AddLine(pt1, pt2);

                        cornerRect = new RectReal(
                            arcCenters[0].X - dRadius, arcCenters[0].Y - dRadius,
                            arcCenters[0].X + dRadius, arcCenters[0].Y + dRadius);
                        cornerRectPact = grapher.RealToRect(cornerRect);
                        cornerRectPact.Offset(-pnt.X, -pnt.Y);
                        gPath.AddArc(cornerRectPact, 90, 90);

                        // Only three edges are added explicitly. CloseFigure supplies the fourth,
                        // from the end of the last arc back to the start of the first.
                        gPath.CloseFigure();

                        // Pens and brushes that belong to PenStyle or BrushStyle are borrowed;
                        // these flags stop them from being disposed below.
                        bool isPenShouldBeDisposed = true;
                        bool isBrushShouldBeDisposed = true;

                        if (OutlineEffect != OutlineEffect.None)
                        {
                            if (this.RotateAngle != 0)	// rotate it :
                            {
                                // Moves the origin back to the shape's pixel centre and rotates
                                // there. RotateAngle is in radians: 57.2957… is 180/π, so 0.5
                                // becomes -28.65 degrees after the negation.
                                graphics.TranslateTransform(pnt.X, pnt.Y);
                                float Angle = (float)(-this.RotateAngle * 57.29577951308232);
                                graphics.RotateTransform(Angle);
                            }

                            System.Drawing.Brush backBrush = null;
                            if (BrushStyle.CustomBrush == null)
                            {
                                if (BrushStyle.Style == FillStyle.LinearGradient ||
                                    BrushStyle.Style == FillStyle.RadialGradient)
                                {
                                    // The current rotated transform is passed so the gradient
                                    // lines up with the rotated path; its copy is released here.
                                    using (Matrix transform = graphics.Transform)
                                        backBrush = BrushStyle.CreateGradientBrush(grapher.RealToRect(Bounds),
                                            transform);
                                }
                                else
                                {
                                    backBrush = BrushStyle.CreateBrush();
                                }
                            }
                            else
                            {
                                backBrush = BrushStyle.CreateBrush();
                            }
                            

                            // Same shadow setup as the sharp-corner path: Extruded first, then
                            // Diffused, then a plain shadow.
                            global::MediaDraw.TextDesigner.OutlineText pOutlineText = new global::MediaDraw.TextDesigner.OutlineText();
                            pOutlineText.EnableShadow(DropShadow.Visible);
                            if (DropShadow.Visible)
                            {
                                pOutlineText.SetNullShadow();
                                if (DropShadow.Extruded == true)
                                {
                                    pOutlineText.Extrude(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                                }
                                else if (DropShadow.Diffused == true)
                                {
                                    pOutlineText.DiffusedShadow(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                                }
                                else
                                {
                                    pOutlineText.Shadow(DropShadow.Color, DropShadow.Thickness, new Point(DropShadow.OffsetX, DropShadow.OffsetY));
                                }
                            }		
                            SetOutlineEffect(pOutlineText, backBrush);

                            // Draws under the rotated transform set above, so the centred path
                            // appears at the shape's position.
                            pOutlineText.DrawPath(graphics, gPath, true);

                            if (backBrush != null)
                                backBrush.Dispose();

                            // ResetTransform clears the whole transform, leaving the Graphics with
                            // no transform rather than the one it had before Draw.
                            if (this.RotateAngle != 0)	// rotate it :
                            {
                                graphics.ResetTransform();
                            }
                            // The text draws after the transform is cleared, because DrawText
                            // positions it from DrawPoints in its own way.
                            DrawText(grapher, graphics, clipArea, drawMode);
                            return;
                        }
                        else
                        {
                            // No outline effect: a plain GDI+ fill followed by a stroke of the
                            // same path.
                            System.Drawing.Brush brush = null;
                            if (BrushStyle.CustomBrush != null)
                            {
                                brush = BrushStyle.CustomBrush;
                                isBrushShouldBeDisposed = false;
                            }
                            else if (
                              BrushStyle.Style == FillStyle.LinearGradient ||
                              BrushStyle.Style == FillStyle.RadialGradient)
                            {
                                // The gradient rectangle gets the same -pnt shift as the path, so
                                // the gradient stays aligned with the centred figure.
                                cornerRectPact = grapher.RealToRect(Bounds);
                                cornerRectPact.Offset(-pnt.X, -pnt.Y);
                                brush = BrushStyle.CreateGradientBrush(cornerRectPact);
                            }
                            else
                            {
                                brush = BrushStyle.CreateBrush();
                            }

                            Pen pen;
                            if (PenStyle.CustomPen != null)
                            {
                                isPenShouldBeDisposed = false;
                                pen = PenStyle.CustomPen;
                            }
                            else
                            {
                                // Converts the pen thickness from shape units to a pixel width
                                // through the grapher.
                                float width = grapher.GetPixelsForPen(PenStyle.Thickness);
                                pen = PenStyle.CreatePen(width);
                            }

                            if (this.RotateAngle != 0)	// rotate it :
                            {
                                graphics.TranslateTransform(pnt.X, pnt.Y);
                                float Angle = (float)(-this.RotateAngle * 57.29577951308232);
                                graphics.RotateTransform(Angle);
                            }

                            // Filling before stroking keeps the outline on top of the fill.
                            if (brush != null)
                                graphics.FillPath(brush, gPath);

                            if (pen != null)
                                graphics.DrawPath(pen, gPath);

                            if (this.RotateAngle != 0)	// rotate it :
                            {
                                graphics.ResetTransform();
                            }

                            // Only the pen and brush this method created are disposed; borrowed
                            // custom ones are left alone.
                            if (pen != null)
                            {
                                if (isPenShouldBeDisposed)
                                {
                                    pen.Dispose();
                                }
                            }

                            if (brush != null)
                            {
                                if (isBrushShouldBeDisposed == true)
                                {
                                    brush.Dispose();
                                }
                            }
                        }

                    } // using ...
                    DrawText(grapher, graphics, clipArea, drawMode);
                    return;
                }
            }
            // Print modes and transformed shapes draw the closed DrawPoints polygon with the
            // shape's styles and transform, not the rounded pixel path.
            DrawPoints.DrawClosed(grapher, graphics, clipArea, clipArea,
              PenStyle, BrushStyle, TransformMatrix, drawMode);

            DrawText(grapher, graphics, clipArea, drawMode);
        }

        /// <summary>
        /// Returns the base control points followed by one extra handle that sets the radius. That
        /// handle sits on the Ymax edge, Radius along from Xmin, using the unclamped Radius.
        /// </summary>
        public override Vector /*!*/ GetControlPoints(Grapher grapher)
        {
            Vector v = base.GetControlPoints(grapher);	// the first four control points

            RectReal realRect;
            realRect.Emin = Points[0];
            realRect.Emax = Points[1];
            realRect = Globals.ReorderRect2D(realRect);
            // Absolute Point[] :		
            PointReal newPnt = new PointReal(realRect.Xmin + this.Radius, realRect.Ymax);

            // When the shape is rotated, the handle is rotated by RotationAngle about the pivot
            // that MoveAndRotateControlPts returns, so it moves with the rotated edge.
            if (this.RotationAngle != 0)
            {
                PointReal pnt1, pnt2;
                this.MoveAndRotateControlPts(out pnt1, out pnt2);
                MatrixReal m = MatrixReal.Rotate2D(this.RotationAngle, pnt1);

                newPnt = MatrixReal.TransformPoint2D(newPnt, m);
            }

            v.Add(newPnt);	// add the rotate control point
            return v;
        }

        /// <summary>
        /// Indexes 0 to 9 belong to the base class; any higher index, meaning the radius handle, is
        /// reported as Normal.
        /// </summary>
        public override ControlPointType GetControlPointType(int index)
        {
            if (index <= 9)
                return base.GetControlPointType(index);
            return ControlPointType.Normal;
        }

        /// <summary>
        /// Base handles are passed on to the base class. The radius handle sets Radius from where
        /// the drag lands against the rotated edge running from corners[2] to corners[3].
        /// </summary>
        public override void UpdateControlPoint(Grapher grapher, int index, PointReal value)
        {
            if (index <= 9)	// update the base class' control points
            {
                base.UpdateControlPoint(grapher, index, value);
                return;
            }
            // BeginUpdate and EndUpdate bracket the change to Radius while the polygon is read.
            this.Points.BeginUpdate();
            Vector corners = this.CalcPolyPoints(null);	// get the rotated corner points

            PointReal A, B;
            A = corners[2]; B = corners[3];

            // Uses the point Perpend returns for the dragged position against edge A–B.
            PointReal pnt = Globals.Perpend(value, A, B);

            // The radius is that point's distance from B, capped at a third of the edge length.
            // With a 90-unit edge and a point 40 from B, the radius becomes 30.
            this.Radius = Math.Min(Globals.Dist2D(B, pnt), Globals.Dist2D(A, B) / 3);
            this.Points.EndUpdate();
        }
        
        public OutlineEffect OutlineEffect
        {
            get
            {
                return _OutlineEffect;
            }
            set
            {
                _OutlineEffect = value;
            }
        }

        public bool Visible
        {
            get
            {
                return _Visible;
            }
            set
            {
                _Visible = value;
            }
        }

        /// <summary>
        /// Another name for RotationAngle, in radians, as the degree conversion in Draw shows.
        /// </summary>
        public double RotateAngle
        {
            get
            {
                return RotationAngle;
            }
            set
            {
                RotationAngle = value;
            }
        }

        public SmoothingMode SmoothingMode
        {
            get
            {
                return _SmoothingMode;
            }
            set
            {
                _SmoothingMode = value;
            }
        }

        /// <summary>
        /// Opacity is alpha divided by 255. The setter rounds value×255 with Math.Round's default
        /// to-even rule, so 0.5 gives 127.5, which becomes 128. Values outside 0 to 1 produce an
        /// alpha outside 0 to 255, and Color.FromArgb throws on those.
        /// </summary>
        public float FillOpacity
        {
            get
            {
                return BrushStyle.Color.A / 255f;
            }
            set
            {
				BrushStyle.Color = Color.FromArgb(
					(int)Math.Round(value * 255f), BrushStyle.Color);
            }
        }

        /// <summary>
        /// Same mapping as FillOpacity, applied to the gradient's end colour instead of the fill
        /// colour.
        /// </summary>
        public float FillOpacity2
        {
            get
            {
                return BrushStyle.QuickGradientParameters.ToColor.A / 255f;
            }
            set
            {
                // Only the alpha changes; the RGB of ToColor is kept.
                BrushStyle.QuickGradientParameters.ToColor =
                    Color.FromArgb((int)Math.Round(value * 255f), BrushStyle.QuickGradientParameters.ToColor);
            }
        }

        public Color FillColor
        {
            get
            {
                return BrushStyle.Color;
            }
            set
            {
                BrushStyle.Color = value;
            }
        }

        public Color FillColor2
        {
            get
            {
                return BrushStyle.QuickGradientParameters.ToColor;
            }
            set
            {
                BrushStyle.QuickGradientParameters.ToColor = value;
            }
        }

        public FillStyle FillStyle
        {
            get
            {
                return BrushStyle.Style;
            }
            set
            {
                BrushStyle.Style = value;
            }
        }

        public Color StrokeColor
        {
            get
            {
                return PenStyle.Color;
            }
            set
            {
                PenStyle.Color = value;
            }
        }

        public float StrokeThickness
        {
            get
            {
                return PenStyle.Thickness;
            }
            set
            {
                PenStyle.Thickness = value;
            }
        }

        public LineStyle StrokeStyle
        {
            get
            {
                return PenStyle.Style;
            }
            set
            {
                PenStyle.Style = value;
            }
        }

        public float StrokeOpacity
        {
            get
            {
                return PenStyle.Color.A / 255f;
            }
            set
            {
                // Only the alpha changes; the pen colour's RGB is kept.
                PenStyle.Color = Color.FromArgb(
                    (int)Math.Round(value * 255f), PenStyle.Color);
            }
        }

        public GradientStyle FillGradientStyle
        {
            get
            {
                return BrushStyle.QuickGradientParameters.GradientStyle;
            }
            set
            {
                BrushStyle.QuickGradientParameters.GradientStyle = value;
            }
        }

        public QuickGradientLinearDirection FillLinearGradientDirection
        {
            get
            {
                return BrushStyle.QuickGradientParameters.QuickGradientLinearDirection;
            }
            set
            {
                BrushStyle.QuickGradientParameters.QuickGradientLinearDirection = value;
            }
        }

        public QuickGradientRadialPosition FillRadialGradientOrigin
        {
            get
            {
                return BrushStyle.QuickGradientParameters.QuickGradientRadialPosition;
            }
            set
            {
                BrushStyle.QuickGradientParameters.QuickGradientRadialPosition = value;
            }
        }		

		public TextDropShadow DropShadow
		{
			get
			{
				return _DropShadow;
			}
		}

		public TextGlow Glow
		{
			get
			{
				return _Glow;
			}
		}

        /// <summary>
        /// Replaces the alpha, rather than scaling it, on the fill, the gradient end, the pen, the
        /// shadow and both glow colours, all with the same rounding. For example, 0.25 gives 63.75,
        /// which rounds to 64.
        /// </summary>
        public void SetOpacity(float opacity)
        {
			if (BrushStyle != null)
			{
				BrushStyle.Color = System.Drawing.Color.FromArgb(
					(int)Math.Round(opacity * 255f), BrushStyle.Color);
				BrushStyle.QuickGradientParameters.ToColor = 
					System.Drawing.Color.FromArgb((int)Math.Round(opacity * 255f), BrushStyle.QuickGradientParameters.ToColor);
			}

			if (PenStyle != null)
			{
				PenStyle.Color = System.Drawing.Color.FromArgb(
					(int)Math.Round(opacity * 255f), PenStyle.Color);
			}

			// DropShadow and Glow are created with the shape and have no setters, so no null check
			// is made here.
			this.DropShadow.Color = System.Drawing.Color.FromArgb(
					(int)Math.Round(opacity * 255f), this.DropShadow.Color);

			this.Glow.OutlineColor1 = System.Drawing.Color.FromArgb(
					(int)Math.Round(opacity * 255f), this.Glow.OutlineColor1);

			this.Glow.OutlineColor2 = System.Drawing.Color.FromArgb(
				(int)Math.Round(opacity * 255f), this.Glow.OutlineColor2);
        }

        /// <summary>
        /// Length of the side from DrawPoints[0] to [1], the same measure DrawText uses for the
        /// text width. It stays the same when the shape is rotated.
        /// </summary>
        public double RotatedWidth
        {
            get
            {
                return Globals.Dist2D(DrawPoints[0], DrawPoints[1]);
            }
        }

        /// <summary>
        /// Length of the side from DrawPoints[1] to [2], matching the text height used in DrawText.
        /// </summary>
        public double RotatedHeight
        {
            get
            {
                return Globals.Dist2D(DrawPoints[1], DrawPoints[2]);
            }
        }
    }
}
