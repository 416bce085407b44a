namespace VideoTimeline.Undo
{
    /// <summary>
    /// The redo history of a track control: the edits taken back from its TrackUndoPool.
    /// </summary>
    public class TrackRedoPool
    {
        public TrackRedoPool(TrackControl owner)
        {
        }
    }
}
