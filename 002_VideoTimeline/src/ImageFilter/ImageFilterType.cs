namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Kind of image filter. Saved as a byte before each filter's data, so values are never
    /// renumbered.
    /// </summary>
    public enum ImageFilterType : byte
    {
        None = 0,
        Threshold = 1,
        MotionBlur = 2,
        WetFloor = 3,
        GaussianBlur = 4
    }
}
