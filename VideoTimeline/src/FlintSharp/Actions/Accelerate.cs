using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// Accelerate, changes the velocity by a constant acceleration (pixels per second per
    /// second); a positive Y pulls down, as gravity.
    /// </summary>
    public class Accelerate : ParticleAction
    {
        private float m_x;
        private float m_y;

        public Accelerate(float x, float y)
        {
            m_x = x;
            m_y = y;
        }

        public override void Update(Emitter emitter, Particle particle, float elapsedTime)
        {
            particle.VelocityX += m_x * elapsedTime;
            particle.VelocityY += m_y * elapsedTime;
        }
    }
}
