using System;
using System.Collections.Generic;
using System.IO;
using Icm.MediaGis.Core;
using VideoTimeline.TrackItems;

namespace VideoTimeline.TracksCore
{
    /// <summary>
    /// The header a MemoryTrackStorage keeps for its track.
    /// </summary>
    public class TrackHeader : ITrackHeader
    {
        public short Version { get; set; } = 100;
        public string Name { get; set; } = string.Empty;
        public int ZOrder { get; set; }
        public double Xmin { get; set; }
        public double Ymin { get; set; }
        public double Xmax { get; set; }
        public double Ymax { get; set; }
        public bool Visible { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public bool Editable { get; set; } = true;
        public int RootOid { get; set; }
        public int Depth { get; set; }
        public int BucketSize { get; set; } = 8;
        public int LowerBound { get; set; } = 3;

        internal TrackHeader Clone()
        {
            return (TrackHeader)MemberwiseClone();
        }
    }

    /// <summary>
    /// One stored item: its kind, point count and bounds beside the bytes its SaveToStream wrote,
    /// and custom field values by name. These are the storage objects of a MemoryTrackStorage.
    /// </summary>
    internal class TrackItemRecord
    {
        public int Oid;
        public bool IsDeleted;
        public int TrackItemID;
        public int NumPoints;
        public RectReal Bounds;
        public byte[] Data;
        public Dictionary<string, object> CustomFields = new Dictionary<string, object>();

        /// <summary>
        /// Keeps the item's current state; the item takes the record's oid.
        /// </summary>
        public void Store(TrackItem item)
        {
            item.Oid = Oid;
            TrackItemID = item.TrackItemID;
            NumPoints = item.Points.Count;
            Bounds = item.Bounds;
            Data = MemoryTrackStorage.ToBytes(item.SaveToStream);
        }

        public void Load(TrackItem into)
        {
            MemoryTrackStorage.FromBytes(Data, into.LoadFromStream);
        }

        public TrackItemRecord Clone()
        {
            TrackItemRecord copy = (TrackItemRecord)MemberwiseClone();
            copy.CustomFields = new Dictionary<string, object>(CustomFields);
            return copy;
        }
    }

    /// <summary>
    /// The in-memory ITrackStorage each Track creates. Records and R-tree pages are kept by oid
    /// (pages as their stream bytes); a transaction keeps a copy of everything to return to.
    /// </summary>
    public class MemoryTrackStorage : ITrackStorage
    {
        private Track _Track;
        private TrackHeader _Header = new TrackHeader();
        private SortedDictionary<int, TrackItemRecord> _Records = new SortedDictionary<int, TrackItemRecord>();
        private Dictionary<int, byte[]> _Pages = new Dictionary<int, byte[]>();
        private int _LastOid;
        private int _LastPageOid;
        private MemoryTrackStorage _Saved;

        public Track Track
        {
            get { return _Track; }
            set { _Track = value; }
        }

        internal static byte[] ToBytes(Action<BinaryWriter> save)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                save(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        internal static void FromBytes(byte[] data, Action<BinaryReader> load)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
            {
                load(reader);
            }
        }

        public int GetObjectID(object trackItemStorageObject)
        {
            return ((TrackItemRecord)trackItemStorageObject).Oid;
        }

        /// <summary>
        /// Nothing to set up: each record keeps its custom values by field name.
        /// </summary>
        public void PopulateCustomFields()
        {
        }

        public ITrackHeader LoadTrackHeader()
        {
            return _Header;
        }

        /// <summary>
        /// The header lives in memory, so changes made to it are already kept.
        /// </summary>
        public void SaveTrackHeader()
        {
        }

        #region R-tree pages

        public int AddRTreePage(RTreePage page)
        {
            _LastPageOid++;
            _Pages.Add(_LastPageOid, ToBytes(page.SaveToStream));
            return _LastPageOid;
        }

        public void LoadRTreePage(int oid, RTreePage page)
        {
            FromBytes(_Pages[oid], page.LoadFromStream);
        }

        public void UpdateRTreePage(int oid, RTreePage page)
        {
            _Pages[oid] = ToBytes(page.SaveToStream);
        }

        public void DeleteRTreePage(int oid)
        {
            _Pages.Remove(oid);
        }

        #endregion

        #region enumerators

        public ITrackItemStorageEnumerator GetStorageEnumerator(bool includeDeleted)
        {
            return new MemoryTrackStorageEnumerator(this, _Records.Values, includeDeleted);
        }

        public ITrackItemStorageEnumerator GetStorageEnumerator()
        {
            return GetStorageEnumerator(false);
        }

        public ITrackItemStorageEnumerator GetStorageEnumerator(int oid)
        {
            return GetStorageEnumerator(new List<int> { oid });
        }

        /// <summary>
        /// The live records among the listed oids, in list order; unknown oids are passed over.
        /// </summary>
        public ITrackItemStorageEnumerator GetStorageEnumerator(List<int> oids)
        {
            return new MemoryTrackStorageEnumerator(this, LoadTrackItemStorageObjects(oids).ConvertAll(r => (TrackItemRecord)r), false);
        }

        #endregion

        #region records

        public object InstantiateTrackItemStorageObject()
        {
            return new TrackItemRecord();
        }

        public void SetCustomFieldValue(object trackItemStorageObject, string fieldName, object value)
        {
            ((TrackItemRecord)trackItemStorageObject).CustomFields[fieldName] = value;
        }

        /// <summary>
        /// Null for a field the record has no value for.
        /// </summary>
        public object GetCustomFieldValue(object trackItemStorageObject, string fieldName)
        {
            object value;
            return ((TrackItemRecord)trackItemStorageObject).CustomFields.TryGetValue(fieldName, out value) ? value : null;
        }

        /// <summary>
        /// Stores the record under the next oid, which it gets and returns.
        /// </summary>
        public int AddTrackItemStorageObject(object trackItemStorageObject)
        {
            TrackItemRecord record = (TrackItemRecord)trackItemStorageObject;
            record.Oid = ++_LastOid;
            _Records.Add(record.Oid, record);
            return record.Oid;
        }

        public object LoadTrackItemStorageObject(int oid)
        {
            TrackItemRecord record;
            return _Records.TryGetValue(oid, out record) ? record : null;
        }

        /// <summary>
        /// False when no record has this one's oid.
        /// </summary>
        public bool UpdateTrackItemStorageObject(object trackItemStorageObject)
        {
            TrackItemRecord record = (TrackItemRecord)trackItemStorageObject;
            if (!_Records.ContainsKey(record.Oid))
            {
                return false;
            }
            _Records[record.Oid] = record;
            return true;
        }

        public void CopyCustomFields(int sourceOid, int destOid)
        {
            _Records[destOid].CustomFields = new Dictionary<string, object>(_Records[sourceOid].CustomFields);
        }

        public void SwapCustomFields(object first, object second)
        {
            TrackItemRecord r1 = (TrackItemRecord)first, r2 = (TrackItemRecord)second;
            Dictionary<string, object> fields = r1.CustomFields;
            r1.CustomFields = r2.CustomFields;
            r2.CustomFields = fields;
        }

        /// <summary>
        /// Drops the deleted records for good.
        /// </summary>
        public void Pack()
        {
            foreach (int oid in GetAllTrackItemStorageObjectsIDs())
            {
                if (_Records[oid].IsDeleted)
                {
                    _Records.Remove(oid);
                }
            }
        }

        public void Zap()
        {
            _Records.Clear();
            ZapRTree();
        }

        public void ZapRTree()
        {
            _Pages.Clear();
            _Header.RootOid = 0;
            _Header.Depth = 0;
        }

        /// <summary>
        /// Deleted records count until Pack drops them.
        /// </summary>
        public int GetRecordCount()
        {
            return _Records.Count;
        }

        public List<int> GetAllTrackItemStorageObjectsIDs()
        {
            return new List<int>(_Records.Keys);
        }

        public List<object> GetAllTrackItemStorageObjects()
        {
            return new List<object>(_Records.Values);
        }

        public List<object> LoadTrackItemStorageObjects(List<int> list)
        {
            List<object> records = new List<object>();
            foreach (int oid in list)
            {
                object record = LoadTrackItemStorageObject(oid);
                if (record != null)
                {
                    records.Add(record);
                }
            }
            return records;
        }

        #endregion

        #region transactions

        /// <summary>
        /// Keeps a copy of the header, records and pages for Rollback.
        /// </summary>
        public void BeginTransaction()
        {
            _Saved = new MemoryTrackStorage();
            CopyState(this, _Saved);
        }

        public void Rollback()
        {
            if (_Saved != null)
            {
                CopyState(_Saved, this);
                _Saved = null;
            }
        }

        public void CommitTransaction()
        {
            _Saved = null;
        }

        private static void CopyState(MemoryTrackStorage from, MemoryTrackStorage to)
        {
            to._Header = from._Header.Clone();
            to._Records = new SortedDictionary<int, TrackItemRecord>();
            foreach (KeyValuePair<int, TrackItemRecord> kv in from._Records)
            {
                to._Records.Add(kv.Key, kv.Value.Clone());
            }
            // Page bytes are replaced, never changed, so they can be shared.
            to._Pages = new Dictionary<int, byte[]>(from._Pages);
            to._LastOid = from._LastOid;
            to._LastPageOid = from._LastPageOid;
        }

        /// <summary>
        /// Nothing is pending: every change is kept as it is made.
        /// </summary>
        public void Save()
        {
        }

        #endregion
    }

    /// <summary>
    /// Walks a copy of the record list taken when it was made; Current is the record.
    /// </summary>
    internal class MemoryTrackStorageEnumerator : ITrackItemStorageEnumerator
    {
        private MemoryTrackStorage _Storage;
        private List<TrackItemRecord> _Records = new List<TrackItemRecord>();
        private int _Index = -1;

        public MemoryTrackStorageEnumerator(MemoryTrackStorage storage, IEnumerable<TrackItemRecord> records, bool includeDeleted)
        {
            _Storage = storage;
            foreach (TrackItemRecord record in records)
            {
                if (includeDeleted || !record.IsDeleted)
                {
                    _Records.Add(record);
                }
            }
        }

        public object Current
        {
            get { return _Records[_Index]; }
        }

        public bool MoveNext()
        {
            return ++_Index < _Records.Count;
        }

        public void Reset()
        {
            _Index = -1;
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public void BeginTransaction()
        {
            _Storage.BeginTransaction();
        }

        public void RollbackTransaction()
        {
            _Storage.Rollback();
        }

        public void CommitTransaction()
        {
            _Storage.CommitTransaction();
        }
    }
}
