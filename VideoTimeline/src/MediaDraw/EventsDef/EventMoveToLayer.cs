using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Once the event has started, moves the shape's row to the layer LayerName: the shape, with
    /// its name and column values (its events among them), becomes a new row there and its row
    /// here is deleted. On its own layer the event does nothing.
    /// </summary>
    public class EventMoveToLayer : EventLayerBase
    {
        public EventMoveToLayer(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Move to Layer";
        }

        public override void BeforeStart()
        {
            BaseShape s = LoadShape();
            Layer target = GetLayer();
            if (target != Layer)
            {
                // A new row is given a name and an empty event list of its own; both are put back.
                int oid = target.AddShape(s);
                target.UpdateShape(oid, s);
                Layer.Go(Oid);
                target.Go(oid);
                foreach (DBColumn c in target.Columns)
                    target.CurrentRow[c.ColumnName] = Layer.CurrentRow[c.ColumnName];
                target.CurrentRow.SaveDBColumnsChanges();
                target.CancelFilter();
                Layer.CancelFilter();
                Layer.DeleteShape(Oid);
            }
            base.BeforeStart();
        }
    }
}
