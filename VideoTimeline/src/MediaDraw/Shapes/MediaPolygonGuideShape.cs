using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// A polygon drawn as a guide (no fill, dashed outline, no inside text): the area that
    /// events move shapes into and that clips the canvas.
    /// </summary>
    public class MediaPolygonGuideShape : MediaPolygonShape
    {
        public MediaPolygonGuideShape(int numPoints)
            : base(numPoints)
        {
            MediaEffects.SetGuideStyle(this);
            TextShape = null;
        }

        public MediaPolygonGuideShape(Vector points)
            : base(points)
        {
            MediaEffects.SetGuideStyle(this);
            TextShape = null;
        }
    }
}
