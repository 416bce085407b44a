/*
 * Particle appearance kinds: a dot, a star or an image; Dot, as 0, is the default.
 */
namespace VideoTimeline.MediaDraw.EventsDef
{
    public enum ParticleType
    {
        Dot,
        Star,
        Image,
    }
}
