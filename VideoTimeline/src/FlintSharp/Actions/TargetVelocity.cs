using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// TargetVelocity, brings the particle's velocity toward a target velocity: each second it
    /// closes the given rate of the difference (rate 10 closes a tenth of it in 1/100 second),
    /// and never overshoots.
    /// </summary>
    public class TargetVelocity : ParticleAction
    {
        private float m_velocityX;
        private float m_velocityY;
        private float m_rate;

        public TargetVelocity(float velocityX, float velocityY, float rate)
        {
            m_velocityX = velocityX;
            m_velocityY = velocityY;
            m_rate = rate;
        }

        public override void Update(Emitter emitter, Particle particle, float elapsedTime)
        {
            float factor = m_rate * elapsedTime;
            if (factor > 1)
            {
                factor = 1;
            }
            particle.VelocityX += (m_velocityX - particle.VelocityX) * factor;
            particle.VelocityY += (m_velocityY - particle.VelocityY) * factor;
        }
    }
}
