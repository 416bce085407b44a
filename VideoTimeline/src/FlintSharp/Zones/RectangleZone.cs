/*
 * Picks random points inside a rectangle, drawing each axis independently and evenly.
 */
using System;
using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// RectangleZone, the inside of a rectangle, its points spread evenly.
    /// </summary>
    public class RectangleZone : IZone
    {
        private RectangleF m_rect;

        public RectangleZone(RectangleF rect)
        {
            m_rect = rect;
        }

        public float Area
        {
            // Abs keeps the area positive when a side is negative, so a width of -2 and a height
            // of 3 give 6.
            get { return Math.Abs(m_rect.Width * m_rect.Height); }
        }

        public PointF GetLocation(Random random)
        {
            // Two separate draws, one per axis. With a negative width, x falls to the left of X.
            return new PointF(m_rect.X + m_rect.Width * (float)random.NextDouble(), m_rect.Y + m_rect.Height * (float)random.NextDouble());
        }
    }
}
