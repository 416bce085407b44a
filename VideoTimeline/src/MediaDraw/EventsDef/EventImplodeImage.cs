using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Implode Image: the explosion played backwards over the event's duration, so squares come
    /// flying in from all round and come together into the event's shape at the end. It has the
    /// settings and the stream of Explode Image.
    /// </summary>
    public class EventImplodeImage : EventExplodeImage
    {
        public EventImplodeImage(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Implode Image";
        }

        protected override bool Gathers { get { return true; } }
    }
}
