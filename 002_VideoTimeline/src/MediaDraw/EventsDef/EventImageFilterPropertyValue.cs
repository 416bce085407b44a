using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Registered as "Image Filters", so that stored events keep their place in the
    /// registry; it has no settings and does nothing yet.
    /// </summary>
    public class EventImageFilterPropertyValue : EventBase
    {
        public EventImageFilterPropertyValue(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Image Filters";
        }
    }
}
