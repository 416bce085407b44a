using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// Age, adds the seconds elapsed to the particle's age and kills it once the age reaches its
    /// lifetime; a particle with no lifetime (0) lives on.
    /// </summary>
    public class Age : ParticleAction
    {
        public override void Update(Emitter emitter, Particle particle, float elapsedTime)
        {
            particle.Age += elapsedTime;
            if (particle.Lifetime > 0 && particle.Age >= particle.Lifetime)
            {
                particle.IsDead = true;
            }
        }
    }
}
