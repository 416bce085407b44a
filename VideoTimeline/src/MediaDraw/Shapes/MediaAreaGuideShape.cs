using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// class for drawing limit guide rectangle
    /// </summary>
    public class MediaAreaGuideShape : RectangleShape, IMediaShape
    {
        #region instance members

        // text outline effect
        private OutlineEffect _OutlineEffect = OutlineEffect.None;

        // text drop shadow
        private TextDropShadow _DropShadow = new TextDropShadow();

        // text glow
        private TextGlow _Glow = new TextGlow();

        /// <summary>
        /// Persisted as a single byte after the version field. It is the only shape-specific state
        /// in the stream.
        /// </summary>
        private bool _Visible=false;

        /// <summary>
        /// Not written by SaveToStream, so a loaded shape keeps this default.
        /// </summary>
        private SmoothingMode _SmoothingMode = SmoothingMode.AntiAlias;

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public MediaAreaGuideShape()
            : this(PointReal.Empty, PointReal.Empty)
        {
            
        }

        /// <summary>
        /// constructor
        /// </summary>
        public MediaAreaGuideShape(PointReal p1, PointReal p2)
            : base(p1, p2)
        {
            Init();
        }

        /// <summary>
        /// default settings
        /// </summary>
        private void Init()
        {
            // The guide is outline only: no fill, and a 2-pixel dashed WhiteSmoke stroke.
            BrushStyle.Style = FillStyle.None;
            PenStyle.Style = LineStyle.Dash;
            PenStyle.DashStyle = DashStyle.Dash;
            PenStyle.Thickness = 2f;
            PenStyle.Color = Color.WhiteSmoke;
        }

        /// <summary>
        /// draw the shape on a GDI+ surface
        /// </summary>
        /// <param name="grapher">class for tranforming coordinates</param>
        /// <param name="graphics">the surface GDI+ surface to draw on</param>
        /// <param name="region">region in the current transformation to draw</param>
        /// <param name="drawMode">drawing mode</param>
        public override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea,Region region, ShapeDrawMode drawMode)
        {
            base.Draw(grapher, ref bitmap, graphics, clipArea, region, drawMode);
        }

        /// <summary>
        /// load shape from a stream
        /// </summary>
        /// <param name="reader">the reader</param>
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // The read order must mirror SaveToStream: base data, then an Int16 version, then one
            // visibility byte. No branch depends on the version value.
            Int16 version = reader.ReadInt16();
            // Any nonzero byte reads as visible.
            _Visible = reader.ReadByte() == 0 ? false : true;
        }

        /// <summary>
        /// save object to a binary writer
        /// </summary>
        /// <param name="writer">the writer</param>
        public override void SaveToStream(BinaryWriter writer)
        {
            // Base data goes first. Changing this order or the fields after it breaks
            // LoadFromStream.
            base.SaveToStream(writer);
            // version
            Int16 version = 100;
            // Two bytes holding 100, followed by one byte that is 1 or 0.
            writer.Write(version);
            Byte visible = _Visible ? (byte)1 : (byte)0;
            writer.Write(visible);
        }

        // interface members

        #region IMediaShape Members

        /// <summary>
        /// the effect element of label
        /// </summary>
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

        /// <summary>
        /// the drop shadow element of label
        /// </summary>
        public TextDropShadow DropShadow
        {
            get
            {
                return _DropShadow;
            }
        }

        /// <summary>
        /// the glow element of label
        /// </summary>
        public TextGlow Glow
        {
            get
            {
                return _Glow;
            }
        }

        /// <summary>
        /// indicates visibility of label
        /// </summary>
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
        /// image renderin quality
        /// </summary>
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
        /// fill opacity ( if supported )
        /// </summary>
        public float FillOpacity
        {
            get
            {
                // The fill members are fixed. Getters return constants and setters discard the
                // value, matching the no-fill style set in Init.
                return 1.0f;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// end fill opacity (applies for gradient fills)
        /// </summary>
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

        /// <summary>
        /// the fill collor of pointr (if supported
        /// </summary>
        public Color FillColor
        {
            get
            {
                return Color.Empty;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// end fill color (applies for gradient fills)
        /// </summary>
        public Color FillColor2
        {
            get
            {
                return Color.Empty;
            }
            set
            {

            }
        }

        /// <summary>
        /// the fill style
        /// </summary>
        public FillStyle FillStyle
        {
            get
            {
                return FillStyle.None;
            }
            set
            {
                
            }
        }
        /// <summary>
        /// the color of stroke
        /// </summary>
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

        /// <summary>
        /// the thickness of stroke
        /// </summary>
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

        /// <summary>
        /// the drawing style of stroke
        /// </summary>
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

        /// <summary>
        /// the opacity of stroke
        /// </summary>
        public float StrokeOpacity
        {
            get
            {
                // Maps alpha 0–255 to 0–1. For example, A=128 gives about 0.502.
                return PenStyle.Color.A / 255f;
            }
            set
            {
                // value must lie in 0–1, or Color.FromArgb throws for an alpha outside 0–255.
                // Math.Round rounds halves to even, so 0.5 × 255 = 127.5 becomes 128.
                PenStyle.Color = Color.FromArgb((int)Math.Round(value * 255f), PenStyle.Color);
            }
        }


        /// <summary>
        /// gradient style if supported
        /// </summary>
        public GradientStyle FillGradientStyle
        {
            get
            {
                return GradientStyle.None;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// in linear fill direction if supported
        /// </summary>
        public QuickGradientLinearDirection FillLinearGradientDirection
        {
            get
            {
                return QuickGradientLinearDirection.None;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// position of origin in radial fill if supported
        /// </summary>
        public QuickGradientRadialPosition FillRadialGradientOrigin
        {
            get
            {
                return QuickGradientRadialPosition.None;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// object rotation angle
        /// </summary>
        public double RotateAngle
        {
            get
            {
                // Passes through to the base RotationAngle.
                return RotationAngle;
            }
            set
            {
                RotationAngle = value;
            }
        }

        /// <summary>
        /// set all opacities to the same value
        /// </summary>
        /// <param name="opacity">new opacity value</param>
        public void SetOpacity(float opacity)
        {
            // One opacity from 0 to 1 is applied as alpha to the brush, the gradient end color,
            // the pen, the drop shadow and both glow colors. _OutlineEffect is left unchanged. A
            // value outside the range makes Color.FromArgb throw.
            if (BrushStyle != null)
            {
                BrushStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255f), BrushStyle.Color);
                BrushStyle.QuickGradientParameters.ToColor = Color.FromArgb((int)Math.Round(opacity * 255f), BrushStyle.QuickGradientParameters.ToColor);
            }
            if (PenStyle != null)
            {
                PenStyle.Color = Color.FromArgb((int)Math.Round(opacity * 255f), PenStyle.Color);
            }
            DropShadow.Color = Color.FromArgb((int)Math.Round(opacity * 255f), DropShadow.Color);
            Glow.OutlineColor1 = Color.FromArgb((int)Math.Round(opacity * 255f), Glow.OutlineColor1);
            Glow.OutlineColor2 = Color.FromArgb((int)Math.Round(opacity * 255f), Glow.OutlineColor2);
        }

        /// <summary>
        /// the current width of rotated rectangle
        /// </summary>
        public double RotatedWidth
        {
            get
            {
                // DrawPoints must hold at least three points. The 0→1 edge is the width and the
                // 1→2 edge is the height. For example, (0,0) to (3,4) gives 5.
                return Globals.Dist2D(DrawPoints[0], DrawPoints[1]);
            }
        }

        /// <summary>
        /// the current height of rotated rectangle
        /// </summary>
        public double RotatedHeight
        {
            get
            {
                return Globals.Dist2D(DrawPoints[1], DrawPoints[2]);
            }
        }

        #endregion
    }
}
