using System;
using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// DiscSectorZone, the part of the ring between innerRadius and outerRadius about centre that
    /// lies between minAngle and maxAngle (degrees from the X axis, clockwise on the frame since
    /// Y points down). Its points are spread evenly over the area.
    /// </summary>
    public class DiscSectorZone : IZone
    {
        private PointF m_centre;
        private float m_outerRadius;
        private float m_innerRadius;
        private float m_minAngle;
        private float m_maxAngle;

        public DiscSectorZone(PointF centre, float outerRadius, float innerRadius, float minAngle, float maxAngle)
        {
            m_centre = centre;
            m_outerRadius = outerRadius;
            m_innerRadius = innerRadius;
            m_minAngle = minAngle;
            m_maxAngle = maxAngle;
        }

        public float Area
        {
            get
            {
                float rings = m_outerRadius * m_outerRadius - m_innerRadius * m_innerRadius;
                return Math.Abs(rings * (m_maxAngle - m_minAngle) * (float)Math.PI / 360);
            }
        }

        public PointF GetLocation(Random random)
        {
            // The square root spreads the radii so that the outer rings, being longer, get more.
            double r2 = m_innerRadius * m_innerRadius;
            double r = Math.Sqrt(r2 + (m_outerRadius * m_outerRadius - r2) * random.NextDouble());
            double a = (m_minAngle + (m_maxAngle - m_minAngle) * random.NextDouble()) * Math.PI / 180;
            return new PointF(m_centre.X + (float)(r * Math.Cos(a)), m_centre.Y + (float)(r * Math.Sin(a)));
        }
    }
}
