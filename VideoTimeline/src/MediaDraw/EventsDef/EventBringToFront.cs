using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Once the event has started, the shape is drawn over the other shapes of its layer. The clip
    /// walks a layer in the order its rows had when the frame began, so the shape takes its new
    /// place from the next frame on.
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

        public override void BeforeStart()
        {
            LoadShape();
            Layer.BringToFront(Oid);
            base.BeforeStart();
        }
    }
}
