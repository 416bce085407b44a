using System;
using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// PointZone, a single point. Its Area counts as 1, so a MultiZone of points picks each
    /// alike.
    /// </summary>
    public class PointZone : IZone
    {
        private PointF m_point;

        public PointZone(PointF point)
        {
            m_point = point;
        }

        public float Area
        {
            get { return 1; }
        }

        public PointF GetLocation(Random random)
        {
            return m_point;
        }
    }
}
