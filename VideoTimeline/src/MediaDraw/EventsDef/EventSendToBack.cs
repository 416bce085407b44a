using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Once the event has started, the shape is drawn under the other shapes of its layer. The clip
    /// walks a layer in the order its rows had when the frame began, so the shape takes its new
    /// place from the next frame on.
    /// </summary>
    public class EventSendToBack : EventBase
    {
        public EventSendToBack(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Send to Back";
        }

        public override void BeforeStart()
        {
            LoadShape();
            Layer.SendToBack(Oid);
            base.BeforeStart();
        }
    }
}
