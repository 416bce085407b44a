using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// Rotate, turns the particle by its angular velocity times the seconds elapsed.
    /// </summary>
    public class Rotate : ParticleAction
    {
        public override void Update(Emitter emitter, Particle particle, float elapsedTime)
        {
            particle.Rotation += particle.AngularVelocity * elapsedTime;
        }
    }
}
