using System;
using System.Drawing;
using System.Drawing.Imaging;
using Icm.MediaGis.Core;
using VideoTimeline.ImageFilter;
using VideoTimeline.MediaDraw.Shapes;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Blurs the frame under an area guide; the amount is the Gaussian blur radius in pixels.
    /// </summary>
    public class EventBlurAreaGuide : EventImageFilterBase
    {
        public EventBlurAreaGuide(Layer layer, int oid)
            : base(layer, oid, 0, 10)
        {
        }

        protected override string GetDescription()
        {
            return "Blur";
        }

        protected override bool IsTarget(BaseShape shape)
        {
            return shape is MediaAreaGuideShape;
        }

        protected override ImageFilterParams GetFilter(double amount)
        {
            return new GaussianBlurParams { Radius = (int)Math.Round(amount) };
        }

        /// <summary>
        /// Filters the part of the frame under the guide's bounds (as the view shows them now)
        /// and puts it back in place; the rest of the frame is untouched.
        /// </summary>
        protected override void Apply(ImageFilterParams filter)
        {
            BaseShape guide = Layer.LoadShape(Oid);
            guide.UpdateBounds(Grapher);
            Rectangle bounds = Rectangle.Intersect(Grapher.RealToRect(guide.Bounds), new Rectangle(Point.Empty, Image.Size));
            if (bounds.Width < 1 || bounds.Height < 1)
                return;
            Bitmap area = Image.Clone(bounds, PixelFormat.Format32bppArgb);
            using (Bitmap result = filter.ApplyFilter(ref area))
            using (Graphics g = Graphics.FromImage(Image))
            {
                g.DrawImageUnscaled(result, bounds.Left, bounds.Top);
            }
        }
    }
}
