using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Ripples an image or video shape in rings round its centre; the amount is the depth in pixels.
    /// </summary>
    public class EventWaterDrops : EventImageFilterBase
    {
        public EventWaterDrops(Layer layer, int oid)
            : base(layer, oid, 0, 5)
        {
        }

        protected override string GetDescription()
        {
            return "Water Drops";
        }

        protected override ImageFilterParams GetFilter(double amount)
        {
            return new DistortParams(ImageFilterType.WaterDrops) { Amount = amount };
        }
    }
}
