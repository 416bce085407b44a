using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// The path a shape is moved along by its events, drawn as a guide (dashed outline).
    /// </summary>
    public class MediaAnimationPathShape : MediaPolylineShape
    {
        public MediaAnimationPathShape(int numPoints)
            : base(numPoints)
        {
            MediaEffects.SetGuideStyle(this);
        }

        public MediaAnimationPathShape(Vector points)
            : base(points)
        {
            MediaEffects.SetGuideStyle(this);
        }
    }
}
