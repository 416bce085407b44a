namespace VideoTimeline.Engine
{
    /// <summary>
    /// File name extensions the program writes.
    /// </summary>
    public static class FileExtentions
    {
        public const string PNG = ".png";
    }
}
