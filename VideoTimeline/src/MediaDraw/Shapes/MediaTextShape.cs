/*
 * Draws a text as a vector path, so the shared effects can outline, fill and shadow the glyphs
 * like any other outline. The glyphs are built in pixel space at a size computed from the world
 * height at the text's origin. They are then turned by RotationAngle, moved to the origin's screen
 * point, and only then given to the effects object's DrawPath. A subclass changes the layout by
 * overriding AddText, and Pixels converts world lengths to pixels for it. The effect settings are
 * saved after the base text record and read back in the same order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// Text of the media editor: its glyphs are drawn as a path filled with the font's brush,
    /// with the outline effect and the drop shadow.
    /// </summary>
    public class MediaTextShape : TextShape, IMediaShape
    {
        /// <summary>
        /// Owned by this text; the properties below forward to it.
        /// </summary>
        private readonly MediaEffects _Media;

        public MediaTextShape()
        {
            _Media = new MediaEffects(this);
        }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // The effect settings follow the base text record in the stream, so the base must be
            // read first.
            _Media.LoadFromStream(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            _Media.SaveToStream(writer);
        }

        /// <summary>
        /// The glyphs are laid out from the top-left corner (Points[0] after the pending
        /// transform) and turned about it by RotationAngle.
        /// </summary>
        public override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            // An empty text builds no path, but the selection marks below are still drawn.
            if (Text.Length > 0)
            {
                // The origin takes the pending transform, so the glyphs follow a move that is
                // still in progress.
                PointReal origin = MatrixReal.TransformPoint2D(Points[0], TransformMatrix);
                PointF p = grapher.RealToPointF(origin);
                using (GraphicsPath path = new GraphicsPath())
                {
                    // Only this font's family is used, so the size 10 has no effect; AddText
                    // chooses the real em size. The font is disposed once the glyphs are added.
                    using (Font font = new Font(FontStyle.Name, 10f, FontStyle.Style))
                    {
                        AddText(path, font.FontFamily, grapher, origin);
                    }
                    using (Matrix m = new Matrix())
                    {
                        m.Translate(p.X, p.Y);
                        m.Rotate((float)(-RotationAngle * 180 / Math.PI));
                        path.Transform(m);
                    }
                    // The true flag closes the glyph outlines so they are filled like any other
                    // closed shape.
                    _Media.DrawPath(grapher, graphics, region, path, true, drawMode);
                }
            }
            DrawSelection(grapher, graphics, drawMode);
        }

        /// <summary>
        /// Adds the glyphs in pixels, the top-left corner at (0, 0); a line is Height high.
        /// </summary>
        protected virtual void AddText(GraphicsPath path, FontFamily family, Grapher grapher, PointReal origin)
        {
            // The style is cast to int for AddString. The em size is Height converted to pixels at
            // the origin, so zooming changes the glyph size. PointF.Empty places the layout at (0,
            // 0), ready for the matrix in Draw.
            path.AddString(Text, family, (int)FontStyle.Style, Pixels(grapher, origin, Height), PointF.Empty, StringFormat.GenericDefault);
        }

        /// <summary>
        /// A vertical length in world units at the given place, in pixels.
        /// </summary>
        protected static float Pixels(Grapher grapher, PointReal p, double length)
        {
            // Measures on screen the gap between p and a point length lower in world y; Abs keeps
            // the result positive whichever way the y axis runs. At 2 pixels per unit, a length of
            // 12 gives 24.
            return Math.Abs(grapher.RealToPointF(new PointReal(p.X, p.Y - length)).Y - grapher.RealToPointF(p).Y);
        }

        #region IMediaShape Members

        public OutlineEffect OutlineEffect { get { return _Media.OutlineEffect; } set { _Media.OutlineEffect = value; } }
        public bool Visible { get { return _Media.Visible; } set { _Media.Visible = value; } }
        public SmoothingMode SmoothingMode { get { return _Media.SmoothingMode; } set { _Media.SmoothingMode = value; } }
        public float FillOpacity { get { return _Media.FillOpacity; } set { _Media.FillOpacity = value; } }
        public float FillOpacity2 { get { return _Media.FillOpacity2; } set { _Media.FillOpacity2 = value; } }
        public Color FillColor { get { return _Media.FillColor; } set { _Media.FillColor = value; } }
        public Color FillColor2 { get { return _Media.FillColor2; } set { _Media.FillColor2 = value; } }
        public FillStyle FillStyle { get { return _Media.FillStyle; } set { _Media.FillStyle = value; } }
        public GradientStyle FillGradientStyle { get { return _Media.FillGradientStyle; } set { _Media.FillGradientStyle = value; } }
        public QuickGradientLinearDirection FillLinearGradientDirection { get { return _Media.FillLinearGradientDirection; } set { _Media.FillLinearGradientDirection = value; } }
        public QuickGradientRadialPosition FillRadialGradientOrigin { get { return _Media.FillRadialGradientOrigin; } set { _Media.FillRadialGradientOrigin = value; } }
        public Color StrokeColor { get { return _Media.StrokeColor; } set { _Media.StrokeColor = value; } }
        public float StrokeThickness { get { return _Media.StrokeThickness; } set { _Media.StrokeThickness = value; } }
        public LineStyle StrokeStyle { get { return _Media.StrokeStyle; } set { _Media.StrokeStyle = value; } }
        public float StrokeOpacity { get { return _Media.StrokeOpacity; } set { _Media.StrokeOpacity = value; } }
        public TextDropShadow DropShadow { get { return _Media.DropShadow; } }
        public TextGlow Glow { get { return _Media.Glow; } }

        /// <summary>
        /// An alias of RotationAngle.
        /// </summary>
        public double RotateAngle { get { return RotationAngle; } set { RotationAngle = value; } }

        /// <summary>
        /// Unlike the other shapes, the sizes are read straight from DrawPoints: the distance from
        /// point 0 to 1 is the width and from 1 to 2 the height.
        /// </summary>
        public double RotatedWidth { get { return Globals.Dist2D(DrawPoints[0], DrawPoints[1]); } }
        public double RotatedHeight { get { return Globals.Dist2D(DrawPoints[1], DrawPoints[2]); } }

        /// <summary>
        /// Only the effects take the value; the base text keeps its own colours.
        /// </summary>
        public void SetOpacity(float opacity) { _Media.SetOpacity(opacity); }

        #endregion
    }
}
