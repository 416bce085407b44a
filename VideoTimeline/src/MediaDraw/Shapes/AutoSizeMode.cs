namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// Auto sizing is controlled by defining rectangles that limit the 
    /// movement of the vertices in an X/Y plane.  AutoSizeMode defines the
    /// modes that we currently know how to track
    /// </summary>
    public enum AutoSizeMode
    {
        /// <summary>
        /// No auto-sizing will occur.  Most shapes will default to this
        /// </summary>
        None,
        
        /// <summary>
        /// Labels will auto grow up, keeping the bottom of the label in place.  
        /// Allows label to grow as lines are added
        /// </summary>
        GrowUp,
        
        /// <summary>
        /// Grow down, keeping the top of the label in place
        /// </summary>
        GrowDown,
        
        /// <summary>
        /// Grow right, keeping the left of the label in place
        /// </summary>
        GrowRight,
        
        /// <summary>
        /// Grow left, keeping the right of the label in place
        /// </summary>
        GrowLeft
    }
}
