/*
 * Rotates a shape in pieces, each proportional to the span between from and to, about the centre
 * of the shape's bounds. Angle is saved after the base record under its own version marker.
 */
using System;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Turns the shape about its centre by Angle degrees (counter-clockwise) over the event.
    /// </summary>
    public class EventRotate : EventTransformBase
    {
        private double _Angle;

        public EventRotate(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Rotate";
        }

        public double Angle { get { return _Angle; } set { _Angle = value; } }

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // Version marker of this class's block, read and discarded.
            reader.ReadInt16();
            _Angle = reader.ReadDouble();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_Angle);
        }
        #endregion

        protected override MatrixReal GetStep(BaseShape shape, double from, double to)
        {
            // Converts degrees to radians and scales by the span: Angle 90 over 0 to 0.5 gives
            // π/4. The centre comes from the shape passed in, so it reflects any move already
            // applied to it.
            return Globals.Rotate2D(_Angle * Math.PI / 180 * (to - from), shape.Bounds.Center);
        }
    }
}
