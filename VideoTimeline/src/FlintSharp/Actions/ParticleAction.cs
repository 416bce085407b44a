using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// ParticleAction, the base of the actions an emitter applies to each particle on every
    /// update.
    /// </summary>
    public abstract class ParticleAction
    {
        /// <summary>
        /// Update, changes the particle for the seconds elapsed since the last update.
        /// </summary>
        public abstract void Update(Emitter emitter, Particle particle, float elapsedTime);
    }
}
