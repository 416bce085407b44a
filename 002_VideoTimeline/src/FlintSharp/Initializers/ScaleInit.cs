using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// ScaleInit, gives each new particle a random scale between min and max.
    /// </summary>
    public class ScaleInit : Initializer
    {
        private float m_min;
        private float m_max;

        public ScaleInit(float min, float max)
        {
            m_min = min;
            m_max = max;
        }

        public override void Initialize(Emitter emitter, Particle particle)
        {
            particle.Scale = m_min + (m_max - m_min) * (float)emitter.Random.NextDouble();
        }
    }
}
