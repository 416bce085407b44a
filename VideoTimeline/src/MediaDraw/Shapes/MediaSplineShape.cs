/*
 * A spline shape that adds what the media timeline needs: visibility, a smoothing mode applied
 * when drawing, an outline effect, a drop shadow and a glow. These extras are written after the
 * base shape's stream data and read back in the same order. Fill-related members of IMediaShape
 * are fixed at no fill, with setters that discard the value, and stroke members map onto PenStyle.
 * SetOpacity applies one alpha to every colour the shape owns.
 */
using System;
using System.Drawing;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    public class MediaSplineShape : SplineShape, IMediaShape
    {
        /// <summary>
        /// Stored and serialized as a single byte, so its values must fit in 0..255.
        /// </summary>
        private OutlineEffect _OutlineEffect;
        private bool _Visible = true;
        private System.Drawing.Drawing2D.SmoothingMode _SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        /// <summary>
        /// Created with the shape and never replaced, so DropShadow and Glow are never null.
        /// </summary>
        private TextDropShadow _DropShadow = new TextDropShadow();
        private TextGlow _Glow = new TextGlow();
        public MediaSplineShape(int numPts)
            : base(numPts)
        {
        }

        public MediaSplineShape(PointReal[] pts)
            : base(pts)
        {
        }

        /// <summary>
        /// Reads the base data, then the block SaveToStream appends: the version short is read and
        /// discarded, then visibility, smoothing mode and outline effect as one byte each, then the
        /// shadow and the glow.
        /// </summary>
        public override void LoadFromStream(System.IO.BinaryReader r)
        {
            base.LoadFromStream(r);
            r.ReadInt16();
            _Visible = r.ReadByte() != 0;
            _SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)r.ReadByte();
            _OutlineEffect = (OutlineEffect)r.ReadByte();
            _DropShadow.LoadFromStream(r);
            _Glow.LoadFromStream(r);
        }
        public override void SaveToStream(System.IO.BinaryWriter w)
        {
            base.SaveToStream(w);
            // The version comes first so the appended block can be identified; LoadFromStream must
            // read the following fields in exactly this order.
            short version = 100; w.Write(version);
            byte temp = (byte)(_Visible ? 1 : 0); w.Write(temp);
            temp = (byte)_SmoothingMode; w.Write(temp);
            temp = (byte)_OutlineEffect; w.Write(temp);
            _DropShadow.SaveToStream(w);
            _Glow.SaveToStream(w);
        }

        public override void Draw(Grapher grapher, ref System.Drawing.Bitmap bitmap, 
            System.Drawing.Graphics graphics, RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            // Sets the mode on the caller's Graphics before the base shape draws; it stays set
            // after the call returns.
            graphics.SmoothingMode = SmoothingMode;
            base.Draw(grapher, ref bitmap, graphics, clipArea, region, drawMode);
        }

        public OutlineEffect OutlineEffect
        {
            get { return _OutlineEffect; }
            set { _OutlineEffect = value; }
        }

        #region IMediaShape Members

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
        /// Always 0, and assignments are ignored, so this shape cannot be rotated through this
        /// interface.
        /// </summary>
        public double RotateAngle
        {
            get
            {
                return 0.0;
            }
            set
            {
                
            }
        }

        public System.Drawing.Drawing2D.SmoothingMode SmoothingMode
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
        /// This shape has no fill, so the fill members below return fixed values and their setters
        /// do nothing.
        /// </summary>
        public float FillOpacity
        {
            get
            {
                return 1.0f;
            }
            set
            {
                
            }
        }

        public float FillOpacity2
        {
            get
            {
                return 1.0f;
            }
            set
            {
                
            }
        }

        public System.Drawing.Color FillColor
        {
            get
            {
                return Color.Empty ;
            }
            set
            {
                
            }
        }

        public System.Drawing.Color FillColor2
        {
            get
            {
                return Color.Empty;
            }
            set
            {
                
            }
        }

        public Icm.MediaGis.Core.FillStyle FillStyle
        {
            get
            {
                return Icm.MediaGis.Core.FillStyle.None;
            }
            set
            {
                
            }
        }

        public System.Drawing.Color StrokeColor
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

        public Icm.MediaGis.Core.LineStyle StrokeStyle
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

        /// <summary>
        /// Alpha as a 0..1 fraction: 0.5 is stored as Round(127.5) = 128, and reads back as
        /// 128/255, about 0.502.
        /// </summary>
        public float StrokeOpacity
        {
            get
            {
                return PenStyle.Color.A / 255.0f;
            }
            set
            {
                PenStyle.Color = System.Drawing.Color.FromArgb((int)Math.Round(value * 255.0f), PenStyle.Color);
            }
        }

        public Icm.MediaGis.Core.GradientStyle FillGradientStyle
        {
            get
            {
                return Icm.MediaGis.Core.GradientStyle.Solid;
            }
            set
            {
                
            }
        }

        public Icm.MediaGis.Core.QuickGradientLinearDirection FillLinearGradientDirection
        {
            get
            {
                return Icm.MediaGis.Core.QuickGradientLinearDirection.Left;
            }
            set
            {
                
            }
        }

        public Icm.MediaGis.Core.QuickGradientRadialPosition FillRadialGradientOrigin
        {
            get
            {
                return Icm.MediaGis.Core.QuickGradientRadialPosition.Center;
            }
            set
            {
                
            }
        }

        public TextDropShadow DropShadow
        {
            get { return this._DropShadow; }
        }

        public TextGlow Glow
        {
            get { return this._Glow; }
        }

        /// <summary>
        /// Replaces only the alpha channel and keeps each colour's RGB. The opacity must be in
        /// 0..1, since Color.FromArgb throws for an alpha outside 0..255.
        /// </summary>
        public void SetOpacity(float opacity)
        {
            if (this.BrushStyle != null)
            {
                this.BrushStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255.0f), this.BrushStyle.Color);
                this.BrushStyle.QuickGradientParameters.ToColor = Color.FromArgb((int)Math.Round(opacity * 255.0f), this.BrushStyle.QuickGradientParameters.ToColor);
            }
            if (this.PenStyle != null)
            {
                this.PenStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255.0f), this.PenStyle.Color);
            }
            DropShadow.Color = Color.FromArgb((int)Math.Round(opacity * 255.0f), DropShadow.Color);
            Glow.OutlineColor1 = Color.FromArgb((int)Math.Round(opacity * 255.0f), Glow.OutlineColor1);
            Glow.OutlineColor2 = Color.FromArgb((int)Math.Round(opacity * 255.0f), Glow.OutlineColor2);
        }

        /// <summary>
        /// Since RotateAngle is always 0, the rotated size equals the plain bounds.
        /// </summary>
        public double RotatedWidth
        {
            get { return this.Bounds.Width; }
        }

        public double RotatedHeight
        {
            get { return this.Bounds.Height; }
        }
        #endregion
    }
}
