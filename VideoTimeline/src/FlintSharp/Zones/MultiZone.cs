using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// MultiZone, the union of its zones: a location falls in a zone chosen in proportion to the
    /// zone's Area, so the points spread evenly over the union.
    /// </summary>
    public class MultiZone : IZone
    {
        private List<IZone> m_zones = new List<IZone>();

        public void AddZone(IZone zone)
        {
            m_zones.Add(zone);
        }

        public float Area
        {
            get
            {
                float area = 0;
                foreach (IZone zone in m_zones)
                {
                    area += zone.Area;
                }
                return area;
            }
        }

        public PointF GetLocation(Random random)
        {
            float r = (float)random.NextDouble() * Area;
            int i = 0;
            // The last zone takes what rounding leaves over.
            while (i < m_zones.Count - 1 && r >= m_zones[i].Area)
            {
                r -= m_zones[i].Area;
                i++;
            }
            return m_zones[i].GetLocation(random);
        }
    }
}
