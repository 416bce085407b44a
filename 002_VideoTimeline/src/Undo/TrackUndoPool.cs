namespace VideoTimeline.Undo
{
    /// <summary>
    /// The undo history of a track control. No timeline edit records itself here yet.
    /// </summary>
    public class TrackUndoPool
    {
        private readonly TrackControl _Owner;

        public TrackUndoPool(TrackControl owner)
        {
            _Owner = owner;
        }
    }
}
