/*
 * Adds the media editor's effect settings and an inside text to a polygon. A MediaEffects object
 * holds the effects and every IMediaShape property forwards to it. The stream record is the base
 * polygon, then the effects, then the text through the static MediaEffects helpers. Drawing paints
 * the outline path, then the text in the polygon's bounding box, then the selection marks. Because
 * the points carry any turn, the angle reads as 0 and the sizes come from Bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// Polygon of the media editor, with outline effect and drop shadow, and a text drawn inside
    /// its bounds.
    /// </summary>
    public class MediaPolygonShape : PolygonShape, IMediaShape
    {
        /// <summary>
        /// Owned by this polygon; every effect property below reads and writes here.
        /// </summary>
        private readonly MediaEffects _Media;
        /// <summary>
        /// A new polygon starts with its own text object; a value set through TextShape, null
        /// included, is passed unchanged to SaveText and DrawText.
        /// </summary>
        private MediaTextExShape _TextShape = new MediaTextExShape();

        /// <summary>
        /// Both constructors build the base points first and then the effects object, which is
        /// given this shape as its owner.
        /// </summary>
        public MediaPolygonShape(int numPoints)
            : base(numPoints)
        {
            _Media = new MediaEffects(this);
        }

        public MediaPolygonShape(Vector points)
            : base(points)
        {
            _Media = new MediaEffects(this);
        }

        /// <summary>
        /// The inside text; the guides have none (null).
        /// </summary>
        public MediaTextExShape TextShape { get { return _TextShape; } set { _TextShape = value; } }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            _Media.LoadFromStream(reader);
            // Replaces the text object with the one LoadText returns, so a reference taken from
            // TextShape before loading is left detached.
            _TextShape = MediaEffects.LoadText(reader);
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            _Media.SaveToStream(writer);
            // The text goes last, matching the read order in LoadFromStream.
            MediaEffects.SaveText(writer, _TextShape);
        }

        public override void Draw(Grapher grapher, ref Bitmap bitmap, Graphics graphics, RectReal clipArea, Region region, ShapeDrawMode drawMode)
        {
            using (GraphicsPath path = MediaEffects.ScreenPath(grapher, DrawPoints, TransformMatrix, true))
            {
                // The true flag is passed as for the other filled shapes; the path is disposed
                // before the text is drawn.
                _Media.DrawPath(grapher, graphics, region, path, true, drawMode);
            }
            // The text is laid out in the box that Box makes from Bounds, not in turned corners,
            // because a polygon keeps no angle; a triangle spanning (0,0) to (6,4) lays its text
            // in a 6 by 4 box.
            MediaEffects.DrawText(_TextShape, MediaEffects.Box(Bounds), grapher, graphics, clipArea, drawMode);
            DrawSelection(grapher, graphics, drawMode);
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
        /// The points carry the turn of a polygon: always 0, a write is ignored.
        /// </summary>
        public double RotateAngle { get { return 0; } set { } }

        /// <summary>
        /// The bounding box stands for the turned size because the angle is always 0; a diamond
        /// with points at x 0 and x 10 reports a width of 10.
        /// </summary>
        public double RotatedWidth { get { return Bounds.Width; } }
        public double RotatedHeight { get { return Bounds.Height; } }

        /// <summary>
        /// Only the effects take the value; the inside text keeps its own.
        /// </summary>
        public void SetOpacity(float opacity) { _Media.SetOpacity(opacity); }

        #endregion
    }
}
