using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// RangeInit, the base of the initializers that give each new particle a random value between
    /// min and max.
    /// </summary>
    public abstract class RangeInit : Initializer
    {
        private float m_min;
        private float m_max;

        protected RangeInit(float min, float max)
        {
            m_min = min;
            m_max = max;
        }

        public override void Initialize(Emitter emitter, Particle particle)
        {
            Set(particle, m_min + (m_max - m_min) * (float)emitter.Random.NextDouble());
        }

        protected abstract void Set(Particle particle, float value);
    }
}
