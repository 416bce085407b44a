using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Jitters the pixels of an image or video shape, each taken from a random place up to the
    /// amount of pixels away.
    /// </summary>
    public class EventImageJitter : EventImageFilterBase
    {
        public EventImageJitter(Layer layer, int oid)
            : base(layer, oid, 0, 5)
        {
        }

        protected override string GetDescription()
        {
            return "Jitter Image";
        }

        protected override ImageFilterParams GetFilter(double amount)
        {
            return new DistortParams(ImageFilterType.Jitter) { Amount = amount };
        }
    }
}
