using System;
using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// IZone, a region of the frame where particles are placed.
    /// </summary>
    public interface IZone
    {
        /// <summary>
        /// The zone's size (a line's length), so a MultiZone can pick its zones in proportion.
        /// </summary>
        float Area { get; }

        /// <summary>
        /// GetLocation, a random point of the zone.
        /// </summary>
        PointF GetLocation(Random random);
    }
}
