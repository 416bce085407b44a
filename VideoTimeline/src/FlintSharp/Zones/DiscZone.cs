using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// DiscZone, the ring between innerRadius and outerRadius about centre (a whole disc when
    /// innerRadius is 0).
    /// </summary>
    public class DiscZone : DiscSectorZone
    {
        public DiscZone(PointF centre, float outerRadius, float innerRadius)
            : base(centre, outerRadius, innerRadius, 0, 360)
        {
        }
    }
}
