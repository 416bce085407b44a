using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// Move, moves the particle by its velocity times the seconds elapsed.
    /// </summary>
    public class Move : ParticleAction
    {
        public override void Update(Emitter emitter, Particle particle, float elapsedTime)
        {
            particle.X += particle.VelocityX * elapsedTime;
            particle.Y += particle.VelocityY * elapsedTime;
        }
    }
}
