/*
 * Moves a shape in pieces. Each step returns a translation proportional to the span between from
 * and to, so steps covering 0 to 1, in any number of pieces, add up to exactly DeltaX and DeltaY.
 * The deltas are saved after the base record under their own version marker.
 */
using System;
using System.IO;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Moves the shape by DeltaX, DeltaY (canvas units) over the event.
    /// </summary>
    public class EventMove : EventTransformBase
    {
        private double _DeltaX;
        private double _DeltaY;

        public EventMove(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        protected override string GetDescription()
        {
            return "Move";
        }

        #region Public properties
        public double DeltaX { get { return _DeltaX; } set { _DeltaX = value; } }
        public double DeltaY { get { return _DeltaY; } set { _DeltaY = value; } }
        #endregion

        #region File Read-Write process
        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // This class's version marker, read and discarded. It sits after the base record,
            // matching SaveToStream.
            reader.ReadInt16();
            _DeltaX = reader.ReadDouble();
            _DeltaY = reader.ReadDouble();
        }

        public override void SaveToStream(BinaryWriter writer)
        {
            base.SaveToStream(writer);
            Int16 ver = 100;
            writer.Write(ver);
            writer.Write(_DeltaX);
            writer.Write(_DeltaY);
        }
        #endregion

        protected override MatrixReal GetStep(BaseShape shape, double from, double to)
        {
            // With DeltaX 100, a step from 0.25 to 0.5 shifts x by 25. When from equals to,
            // nothing moves. When to is less than from, the shape moves back.
            return Globals.Translate2D(_DeltaX * (to - from), _DeltaY * (to - from));
        }
    }
}
