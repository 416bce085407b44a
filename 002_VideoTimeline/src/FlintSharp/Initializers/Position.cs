using System.Drawing;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Zones;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// Position, places each new particle at a random point of the zone.
    /// </summary>
    public class Position : Initializer
    {
        private IZone m_zone;

        public Position(IZone zone)
        {
            m_zone = zone;
        }

        public override void Initialize(Emitter emitter, Particle particle)
        {
            PointF p = m_zone.GetLocation(emitter.Random);
            particle.X = p.X;
            particle.Y = p.Y;
        }
    }
}
