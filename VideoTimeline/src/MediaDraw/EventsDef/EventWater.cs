using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Moves an image or video shape in waves; the amount is their depth in pixels.
    /// </summary>
    public class EventWater : EventImageFilterBase
    {
        public EventWater(Layer layer, int oid)
            : base(layer, oid, 0, 5)
        {
        }

        protected override string GetDescription()
        {
            return "Water";
        }

        protected override ImageFilterParams GetFilter(double amount)
        {
            return new DistortParams(ImageFilterType.Water) { Amount = amount };
        }
    }
}
