/*
 * Declares the styling surface that a media shape exposes to drawing code: visibility, rotation
 * angle and smoothing mode; a fill with two colors, two opacities and gradient settings; stroke
 * color, thickness, style and opacity; an outline effect with get-only glow and drop shadow; and
 * read-only rotated width and height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    public interface IMediaShape
    {
        OutlineEffect OutlineEffect { get; set; }
        void SetOpacity(float opacity);

        TextGlow Glow { get; }
        TextDropShadow DropShadow { get; }

        bool Visible { get; set; }
        double RotateAngle { get; set; }
        SmoothingMode SmoothingMode { get; set; }

        /// <summary>
        /// Fill has a primary and a second color, each with its own opacity, next to the gradient
        /// settings below.
        /// </summary>
        float FillOpacity { get; set; }
        float FillOpacity2 { get; set; }
        Color FillColor { get; set; }
        Color FillColor2 { get; set; }
        FillStyle FillStyle { get; set; }

        Color StrokeColor { get; set; }
        float StrokeThickness { get; set; }
        LineStyle StrokeStyle { get; set; }
        float StrokeOpacity { get; set; }

        GradientStyle FillGradientStyle { get; set; }
        QuickGradientLinearDirection FillLinearGradientDirection { get; set; }
        QuickGradientRadialPosition FillRadialGradientOrigin { get; set; }

        double RotatedWidth { get; }
        double RotatedHeight { get; }


    }
}
