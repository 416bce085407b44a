using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Registered as "Bring to Front", so that stored events keep their place in the
    /// registry; it has no settings and does nothing yet.
    /// </summary>
    public class EventBringToFront : EventBase
    {
        public EventBringToFront(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Bring to Front";
        }
    }
}
