/*
 * Declares SharedImage as an empty class with no members or behaviour.
 */
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Initializers
{
    public class SharedImage
    {
    }
}
