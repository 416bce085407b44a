namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// Identifies state of Special effects
    /// </summary>
    public enum EffectState
    {
        /// <summary>
        /// Not yet run
        /// </summary>
        Idle,
        
        /// <summary>
        /// Currently doing its thing
        /// </summary>
        Running,
        
        /// <summary>
        /// Finished Executing
        /// </summary>
        Finished
    };
}
