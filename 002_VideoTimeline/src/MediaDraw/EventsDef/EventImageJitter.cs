using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Registered as "Jitter Image", so that stored events keep their place in the
    /// registry; it has no settings and does nothing yet.
    /// </summary>
    public class EventImageJitter : EventBase
    {
        public EventImageJitter(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Jitter Image";
        }
    }
}
