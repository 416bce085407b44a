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
        GaussianBlur = 4,
        Pixelate = 5,
        Jitter = 6,
        WaterDrops = 7,
        Sphere = 8,
        Water = 9
    }
}
