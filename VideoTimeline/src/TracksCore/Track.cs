using VideoTimeline.RTreeCore;
using VideoTimeline.TrackItems;

namespace VideoTimeline.TracksCore
{
    /// <summary>
    /// One row of a timeline. Its items are kept in an in-memory storage and indexed by an R-tree
    /// on their bounds.
    /// </summary>
    public class Track
    {
        private TracksSource _Source;
        private ITrackStorage _Storage;
        private TrackRTree _RTree;

        public Track(TracksSource source, string name)
        {
            _Source = source;
            _Storage = new MemoryTrackStorage();
            _Storage.Track = this;
            _Storage.PopulateCustomFields();
            _Storage.LoadTrackHeader().Name = name;
            _Storage.SaveTrackHeader();
            _RTree = new TrackRTree(this);
        }

        public string Name
        {
            get { return _Storage.LoadTrackHeader().Name; }
        }

        public bool IsOpened
        {
            get { return _Storage != null; }
        }

        /// <summary>
        /// The 0-based row of the track in its timeline.
        /// </summary>
        public int Index
        {
            get { return _Source.Tracks.IndexOf(this); }
        }

        public ITrackStorage Storage
        {
            get { return _Storage; }
        }

        public TrackRTree RTree
        {
            get { return _RTree; }
        }

        public TrackItemStorageEnumerator GetTrackItemStorageEnumerator()
        {
            return new TrackItemStorageEnumerator(this);
        }

        /// <summary>
        /// Stores the item and indexes its bounds; returns its oid, which the item also takes.
        /// </summary>
        public int AddTrackItem(TrackItem item)
        {
            object record = _Storage.InstantiateTrackItemStorageObject();
            int oid = _Storage.AddTrackItemStorageObject(record);
            ((TrackItemRecord)record).Store(item);
            _Storage.UpdateTrackItemStorageObject(record);
            _RTree.Insert(oid, item.Bounds);
            return oid;
        }

        /// <summary>
        /// Null when no live item has this oid.
        /// </summary>
        public TrackItem LoadTrackItem(int oid)
        {
            foreach (TrackItemStorage storage in new TrackItemStorageEnumerator(this, oid))
            {
                return storage.LoadTrackItem();
            }
            return null;
        }
    }
}
