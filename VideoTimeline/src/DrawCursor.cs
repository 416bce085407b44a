namespace VideoTimeline
{
    /// <summary>
    /// The edit cursor of a track control. Both timeline controls keep one; it carries no state of
    /// its own yet.
    /// </summary>
    public class DrawCursor
    {
    }
}
