using System.Drawing;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// DeathOffScreen, kills the particle once its position leaves the frame
    /// (0, 0)-(Utils.ScreenSize); a particle on the frame's edge lives.
    /// </summary>
    public class DeathOffScreen : ParticleAction
    {
        public override void Update(Emitter emitter, Particle particle, float elapsedTime)
        {
            SizeF screen = Utils.ScreenSize;
            if (particle.X < 0 || particle.Y < 0 || particle.X > screen.Width || particle.Y > screen.Height)
            {
                particle.IsDead = true;
            }
        }
    }
}
