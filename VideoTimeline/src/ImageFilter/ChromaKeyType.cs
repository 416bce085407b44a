namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Colour a chroma key makes transparent; None, the default, keys nothing.
    /// </summary>
    public enum ChromaKeyType
    {
        None,
        KeyGreen,
        KeyBlue
    }
}
