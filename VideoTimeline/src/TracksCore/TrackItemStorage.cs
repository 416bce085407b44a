using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.TrackItems;

namespace VideoTimeline.TracksCore
{
    /// <summary>
    /// The stored item a storage cursor stands on, read without loading the item itself.
    /// </summary>
    public class TrackItemStorage
    {
        private Track _Track;
        private TrackItemRecord _Record;

        public TrackItemStorage(Track track, ITrackItemStorageEnumerator cursor)
        {
            _Track = track;
            _Record = (TrackItemRecord)cursor.Current;
        }

        public int Oid
        {
            get { return _Record.Oid; }
        }

        public bool IsDeleted
        {
            get { return _Record.IsDeleted; }
        }

        public RectReal Bounds
        {
            get { return _Record.Bounds; }
        }

        public int TrackItemID
        {
            get { return _Record.TrackItemID; }
        }

        public int NumPoints
        {
            get { return _Record.NumPoints; }
        }

        /// <summary>
        /// A new item of the stored kind holding the stored data; null for a kind that
        /// TimelineGlobals.CreateTrackItem does not know.
        /// </summary>
        public TrackItem LoadTrackItem()
        {
            TrackItem item = TimelineGlobals.CreateTrackItem(_Record.TrackItemID, _Record.NumPoints);
            if (item != null)
            {
                LoadTrackItem(item);
            }
            return item;
        }

        /// <summary>
        /// Fills an item of the stored kind with the stored data.
        /// </summary>
        public void LoadTrackItem(TrackItem into)
        {
            _Record.Load(into);
        }

        /// <summary>
        /// Stores the item's state in this record and moves the record's R-tree entry to the new
        /// bounds.
        /// </summary>
        public void UpdateTrackItem(TrackItem item)
        {
            RectReal oldBounds = _Record.Bounds;
            _Record.Store(item);
            _Track.Storage.UpdateTrackItemStorageObject(_Record);
            _Track.RTree.Delete(_Record.Oid, oldBounds);
            _Track.RTree.Insert(_Record.Oid, _Record.Bounds);
        }
    }
}
