using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// Lifetime, gives each new particle a random lifetime between min and max seconds (the Age
    /// action kills it then).
    /// </summary>
    public class Lifetime : RangeInit
    {
        public Lifetime(float min, float max)
            : base(min, max)
        {
        }

        protected override void Set(Particle particle, float value)
        {
            particle.Lifetime = value;
        }
    }
}
