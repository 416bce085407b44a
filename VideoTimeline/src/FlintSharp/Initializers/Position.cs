using System.Drawing;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Zones;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// Position, places each new particle at a random point of the zone; with a group, that
    /// many particles in a row share one point (a burst, when the counter emits whole groups).
    /// </summary>
    public class Position : Initializer
    {
        private IZone m_zone;
        private int m_group = 1;
        private int m_count;
        private PointF m_point;

        public Position(IZone zone)
        {
            m_zone = zone;
        }

        public Position(IZone zone, int group)
        {
            m_zone = zone;
            m_group = group;
        }

        public override void Initialize(Emitter emitter, Particle particle)
        {
            if (m_count++ % m_group == 0)
            {
                m_point = m_zone.GetLocation(emitter.Random);
            }
            particle.X = m_point.X;
            particle.Y = m_point.Y;
        }
    }
}
