using System;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Scales the shape about its centre over the event, to ScaleX, ScaleY times its size at the
    /// start (1 keeps the size); the font of its text follows the vertical scale.
    /// </summary>
    public class EventScale : EventTransformBase
    {
        private double _ScaleX = 1;
        private double _ScaleY = 1;

        public EventScale(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Scale";
        }

        #region Public properties
        public double ScaleX { get { return _ScaleX; } set { _ScaleX = value; } }
        public double ScaleY { get { return _ScaleY; } set { _ScaleY = value; } }
        #endregion

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            reader.ReadInt16();
            _ScaleX = reader.ReadDouble();
            _ScaleY = reader.ReadDouble();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_ScaleX);
            writer.Write(_ScaleY);
        }
        #endregion

        /// <summary>
        /// The scale at a position is 1 + (Scale - 1) * position; a step is the ratio of the scale
        /// at to to the one at from.
        /// </summary>
        protected override MatrixReal GetStep(BaseShape shape, double from, double to)
        {
            double kx = (1 + (_ScaleX - 1) * to) / (1 + (_ScaleX - 1) * from);
            double ky = (1 + (_ScaleY - 1) * to) / (1 + (_ScaleY - 1) * from);
            MatrixReal m = Globals.Scale2D(kx, ky, shape.Bounds.Center);
            MediaTextExShape text = MediaDrawUtils.GetTextExShape(shape);
            if (text != null)
                text.FontHeightInPoints = (float)(text.FontHeightInPoints * ky);
            return m;
        }
    }
}
