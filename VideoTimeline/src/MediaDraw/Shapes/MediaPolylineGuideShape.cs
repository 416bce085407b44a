using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// An open line drawn as a guide (dashed outline).
    /// </summary>
    public class MediaPolylineGuideShape : MediaPolylineShape
    {
        public MediaPolylineGuideShape(int numPoints)
            : base(numPoints)
        {
            MediaEffects.SetGuideStyle(this);
        }
    }
}
