using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// RotateVelocity, gives each new particle a random turning speed between min and max degrees
    /// per second (the Rotate action turns it).
    /// </summary>
    public class RotateVelocity : RangeInit
    {
        public RotateVelocity(float min, float max)
            : base(min, max)
        {
        }

        protected override void Set(Particle particle, float value)
        {
            particle.AngularVelocity = value;
        }
    }
}
