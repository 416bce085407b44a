using VideoTimeline.ImageFilter;

namespace VideoTimeline.Engine
{
    public static class Utils
    {
        /// <summary>
        /// New parameters of the given filter type, to be read from a stream; null for an unknown
        /// type.
        /// </summary>
        public static ImageFilterParams GetImageFilterParams(ImageFilterType type)
        {
            switch (type)
            {
                case ImageFilterType.None: return new ImageFilterParams();
                case ImageFilterType.Threshold: return new ThresholdParams();
                case ImageFilterType.MotionBlur: return new MotionBlurParams();
                case ImageFilterType.WetFloor: return new WetFloorParams();
                case ImageFilterType.GaussianBlur: return new GaussianBlurParams();
            }
            return null;
        }
    }
}
