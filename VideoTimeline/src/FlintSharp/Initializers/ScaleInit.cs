using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// ScaleInit, gives each new particle a random scale between min and max.
    /// </summary>
    public class ScaleInit : RangeInit
    {
        public ScaleInit(float min, float max)
            : base(min, max)
        {
        }

        protected override void Set(Particle particle, float value)
        {
            particle.Scale = value;
        }
    }
}
