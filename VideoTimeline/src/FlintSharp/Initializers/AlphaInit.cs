using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// AlphaInit, gives each new particle a random opacity between min and max (0 clear, 1
    /// opaque), keeping its colour.
    /// </summary>
    public class AlphaInit : RangeInit
    {
        public AlphaInit(float min, float max)
            : base(min, max)
        {
        }

        protected override void Set(Particle particle, float value)
        {
            particle.Color = (particle.Color & 0xFFFFFF) | (uint)(value * 255 + 0.5f) << 24;
        }
    }
}
