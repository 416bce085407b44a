using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Shows the layer once the event has started. The clip runs no events of a hidden layer, so
    /// the event that shows one belongs to a shape of another layer.
    /// </summary>
    public class EventShowLayer : EventLayerBase
    {
        public EventShowLayer(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Show Layer";
        }

        public override void BeforeStart()
        {
            GetLayer().Visible = true;
            base.BeforeStart();
        }
    }
}
