using System;
using System.Drawing;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Carries the shape Oid by a transform that follows the position: at position 0 the shape is
    /// as it was when the event started, at 1 it has its whole amount. Each frame applies only the
    /// step from the previous position, because the stored shape already carries the earlier ones.
    /// </summary>
    public abstract class EventTransformBase : EventBase
    {
        private double _Position;

        protected EventTransformBase(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        /// <summary>
        /// The transform from where the position from puts the shape to where the position to does.
        /// </summary>
        protected abstract MatrixReal GetStep(BaseShape shape, double from, double to);

        public override void BeforeStart()
        {
            LoadShape();
            base.BeforeStart();
        }

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            if (position != _Position)
            {
                BaseShape s = LoadShape();
                s.MatrixTransform(GetStep(s, _Position, position));
                s.ApplyTransform(Grapher);
                Layer.UpdateShape(Oid, s);
                _Position = position;
            }
            base.Update(ts, position, graphics);
        }
    }
}
