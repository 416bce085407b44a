/*
 * Adds a motion-blur angle to the image filter event. The angle is saved after the base record
 * under its own version marker. Each filter amount becomes a blur of that angle and length.
 */
using System;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Blurs an image or video shape along Angle (degrees); the amount is the length of the blur
    /// in pixels.
    /// </summary>
    public class EventImageMotionBlur : EventImageFilterBase
    {
        /// <summary>
        /// New events start at 25 degrees; loading overwrites this.
        /// </summary>
        private double _Angle = 25;

        public EventImageMotionBlur(Layer layer, int oid)
            : base(layer, oid, 0, 20)
        {
        }

        protected override string GetDescription()
        {
            return "Motion Blur";
        }

        public double Angle { get { return _Angle; } set { _Angle = value; } }

        public override void LoadFromStream(BinaryReader reader)
        {
            base.LoadFromStream(reader);
            // This class's own version marker, read and ignored. It follows the base record, in
            // the same order SaveToStream writes it.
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

        protected override ImageFilterParams GetFilter(double amount)
        {
            // The amount is rounded to whole pixels with banker's rounding: 4.5 gives 4 and 5.5
            // gives 6.
            return new MotionBlurParams { Angle = _Angle, Distance = (int)Math.Round(amount) };
        }
    }
}
