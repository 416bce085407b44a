/*
 * Sets the layer's stored shape visible just before the event starts.
 */
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Makes the shape visible once the event has started.
    /// </summary>
    public class EventShow : EventBase
    {
        public EventShow(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Show";
        }

        public override void BeforeStart()
        {
            // The shape is loaded, changed, and written back under Oid. If it does not implement
            // IMediaShape, the cast throws InvalidCastException.
            BaseShape s = LoadShape();
            ((IMediaShape)s).Visible = true;
            // The write-back happens before base.BeforeStart runs, so the layer already holds the
            // visible shape by then.
            Layer.UpdateShape(Oid, s);
            base.BeforeStart();
        }
    }
}
