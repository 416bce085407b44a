using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Hides the shape once the event has started: the clip does not draw it.
    /// </summary>
    public class EventHide : EventBase
    {
        public EventHide(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Hide";
        }

        public override void BeforeStart()
        {
            BaseShape s = LoadShape();
            ((IMediaShape)s).Visible = false;
            Layer.UpdateShape(Oid, s);
            base.BeforeStart();
        }
    }
}
