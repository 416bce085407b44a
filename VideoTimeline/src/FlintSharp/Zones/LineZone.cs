/*
 * Picks random points evenly along a straight segment and reports the segment's length as its
 * Area.
 */
using System;
using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// LineZone, the segment from start to end.
    /// </summary>
    public class LineZone : IZone
    {
        private PointF m_start;
        private PointF m_end;

        public LineZone(PointF start, PointF end)
        {
            m_start = start;
            m_end = end;
        }

        public float Area
        {
            get
            {
                float dx = m_end.X - m_start.X;
                float dy = m_end.Y - m_start.Y;
                // Euclidean length: (0,0) to (3,4) gives 5. A zero-length segment gives 0.
                return (float)Math.Sqrt(dx * dx + dy * dy);
            }
        }

        public PointF GetLocation(Random random)
        {
            // NextDouble gives t in [0,1), so the end point itself is never returned. For example,
            // t = 0.5 gives the midpoint.
            float t = (float)random.NextDouble();
            return new PointF(m_start.X + (m_end.X - m_start.X) * t, m_start.Y + (m_end.Y - m_start.Y) * t);
        }
    }
}
