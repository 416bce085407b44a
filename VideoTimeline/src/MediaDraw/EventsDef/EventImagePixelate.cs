using System;
using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Pixelates an image or video shape; the amount is the block size in pixels.
    /// </summary>
    public class EventImagePixelate : EventImageFilterBase
    {
        public EventImagePixelate(Layer layer, int oid)
            : base(layer, oid, 1, 20)
        {
        }

        protected override string GetDescription()
        {
            return "Pixelate Image";
        }

        protected override ImageFilterParams GetFilter(double amount)
        {
            return new PixelateParams { BlockSize = (int)Math.Round(amount) };
        }
    }
}
