using System;
using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// Rotation, turns each new particle by a random angle between min and max degrees: from the
    /// direction it moves in (set its velocity first), or, when absolute, from no turn.
    /// </summary>
    public class Rotation : RangeInit
    {
        private bool m_absolute;

        public Rotation(float min, float max, bool absolute)
            : base(min, max)
        {
            m_absolute = absolute;
        }

        protected override void Set(Particle particle, float value)
        {
            double along = m_absolute ? 0 : Math.Atan2(particle.VelocityY, particle.VelocityX) * 180 / Math.PI;
            particle.Rotation = (float)along + value;
        }
    }
}
