using System;
using System.Drawing;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// An image effect whose amount moves linearly from AmountStart to AmountEnd over the event.
    /// Each frame Apply puts the filter GetFilter gives for the current amount to work: by default
    /// it is set on the image or video shape Oid, which is then drawn through it.
    /// </summary>
    public abstract class EventImageFilterBase : EventBase
    {
        private double _AmountStart;
        private double _AmountEnd;

        protected EventImageFilterBase(Layer layer, int oid, double amountStart, double amountEnd)
            : base(layer, oid)
        {
            _AmountStart = amountStart;
            _AmountEnd = amountEnd;
        }

        #region Public properties
        public double AmountStart { get { return _AmountStart; } set { _AmountStart = value; } }
        public double AmountEnd { get { return _AmountEnd; } set { _AmountEnd = value; } }
        #endregion

        /// <summary>
        /// A new filter for the amount, so the shape never shares one with the event.
        /// </summary>
        protected abstract ImageFilterParams GetFilter(double amount);

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _AmountStart = reader.ReadDouble();
            _AmountEnd = reader.ReadDouble();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_AmountStart);
            writer.Write(_AmountEnd);
        }
        #endregion

        /// <summary>
        /// A missing shape or one the effect cannot work on throws.
        /// </summary>
        public override void BeforeStart()
        {
            BaseShape shape = Layer.LoadShape(Oid);
            if (shape == null || !IsTarget(shape))
            {
                throw new ArgumentException(string.Format("Shape not found or incorrect type {0}.{1}", Layer.Name, Oid));
            }
            base.BeforeStart();
        }

        protected virtual bool IsTarget(BaseShape shape)
        {
            return shape is MediaImageShape || shape is MediaImageWarpShape || shape is MediaVideoShape || shape is MediaVideoWarpShape;
        }

        public override void Update(TimeSpan ts, double position, Graphics graphics)
        {
            Apply(GetFilter(_AmountStart + (_AmountEnd - _AmountStart) * position));
            base.Update(ts, position, graphics);
        }

        /// <summary>
        /// Sets the filter on the current copy of the shape and writes the shape back, which is
        /// what makes the filter take effect.
        /// </summary>
        protected virtual void Apply(ImageFilterParams filter)
        {
            BaseShape shape = Layer.LoadShape(Oid);
            switch (shape)
            {
                case MediaImageShape s: s.ImageFilterParams = filter; break;
                case MediaImageWarpShape s: s.ImageFilterParams = filter; break;
                case MediaVideoShape s: s.ImageFilterParams = filter; break;
                case MediaVideoWarpShape s: s.ImageFilterParams = filter; break;
            }
            Layer.UpdateShape(Oid, shape);
        }
    }
}
