namespace VideoTimeline.Undo
{
    /// <summary>
    /// The undo history of a track control. No timeline edit records itself here yet.
    /// </summary>
    public class TrackUndoPool
    {
        public TrackUndoPool(TrackControl owner)
        {
        }
    }
}
