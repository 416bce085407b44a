using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Hides the layer once the event has started: while it is hidden the clip neither draws its
    /// shapes nor runs their events.
    /// </summary>
    public class EventHideLayer : EventLayerBase
    {
        public EventHideLayer(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Hide Layer";
        }

        public override void BeforeStart()
        {
            GetLayer().Visible = false;
            base.BeforeStart();
        }
    }
}
