/*
 * Outline effect choices for shapes; None, as 0, is a separate value from NoOutline.
 */
namespace VideoTimeline.MediaDraw.Shapes
{
    public enum OutlineEffect
    {
        None,
        SingleOutline,
        DoubleOutline,
        TextGlow,
        GradientOutline,
        JustOutline,
        NoOutline,
        DoubleTextGlow
    }
}
