using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// Initializer, the base of the settings an emitter gives each new particle.
    /// </summary>
    public abstract class Initializer
    {
        public abstract void Initialize(Emitter emitter, Particle particle);
    }
}
