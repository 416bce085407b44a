using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Bulges the middle of an image or video shape out as a spherical lens would; the amount goes
    /// from 0 (flat) to 1.
    /// </summary>
    public class EventSphere : EventImageFilterBase
    {
        public EventSphere(Layer layer, int oid)
            : base(layer, oid, 0, 1)
        {
        }

        protected override string GetDescription()
        {
            return "Sphere";
        }

        protected override ImageFilterParams GetFilter(double amount)
        {
            return new DistortParams(ImageFilterType.Sphere) { Amount = amount };
        }
    }
}
