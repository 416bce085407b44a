/*
 * Turns a frame into a black-and-white threshold image, first converting it to greyscale with RMY
 * weights, because AForge's Threshold filter takes 8-bit greyscale input.
 */
using System.Drawing;
using AForge.Imaging.Filters;
using AForge.Imaging;

namespace VideoTimeline.ImageFilter
{
    public class ThresholdParams : ImageFilterParams
    {
        protected override ImageFilterType GetFilterType()
        {
            return ImageFilterType.Threshold;
        }

        public override Bitmap ApplyFilter(ref Bitmap image)
        {
            IFilter filter = new Threshold();

            Bitmap greyTemp = Grayscale.CommonAlgorithms.RMY.Apply(image);
            Bitmap imageTemp = ((Threshold)filter).Apply(greyTemp);
            // Both the input and the greyscale copy are disposed, and the caller's variable is
            // cleared through ref, so only the returned bitmap stays usable.
            image.Dispose();
            image = null;
            greyTemp.Dispose();
            greyTemp = null;
            return imageTemp;
        }
    }
}
