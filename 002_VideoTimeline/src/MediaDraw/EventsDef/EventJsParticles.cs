using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Registered as "JS Particles", so that stored events keep their place in the
    /// registry; it has no settings and does nothing yet.
    /// </summary>
    public class EventJsParticles : EventBaseParticles
    {
        public EventJsParticles(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "JS Particles";
        }
    }
}
