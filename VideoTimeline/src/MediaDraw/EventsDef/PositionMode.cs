namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Define the position modes that can be used by media objects that use 
    /// animation timing.  Can be absolute (position in world coordinates) or
    /// relative to some parent coordinate space
    /// </summary>
    public enum PositionMode
    {
        /// <summary>
        /// Position is absolute
        /// </summary>
        Absolute,
        
        /// <summary>
        /// Position is relative to some parent coordinate space
        /// </summary>
        Relative
    }
}
