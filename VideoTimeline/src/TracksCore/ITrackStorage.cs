using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.TracksCore 
{
    /// <summary>
    /// Interface defines the storage interface for the architecture.  The tracks core architecture was designed so that 
    /// multiple implementations of the storage mechanism would be possible.  In theory, In-memory objects or databases can
    /// be build for targeted needs.
    /// </summary>
    public interface ITrackStorage
    {
        /// <summary>
        /// Track this storage belongs to.
        /// </summary>
        Track Track { get; set; }

        // Track CRUD methods 

        int GetObjectID(object trackItemStorageObject);
        /// <summary>
        /// Sets up the custom field definitions that items store beyond their core data.
        /// </summary>
        void PopulateCustomFields();
        
        // track header CRUD
        ITrackHeader LoadTrackHeader();
        void SaveTrackHeader();

        // rtree page CRUD for fast bins storage 
        int AddRTreePage(RTreePage page);
        /// <summary>
        /// Fills an existing page object from storage rather than creating a new one.
        /// </summary>
        void LoadRTreePage(int oid, RTreePage page);
        void UpdateRTreePage(int oid, RTreePage page);
        void DeleteRTreePage(int oid);

         // read enumerators
        ITrackItemStorageEnumerator GetStorageEnumerator(bool includeDeleted);
        ITrackItemStorageEnumerator GetStorageEnumerator();
        /// <summary>
        /// Enumerates the single item with this ID, or only the listed IDs in the overload below.
        /// </summary>
        ITrackItemStorageEnumerator GetStorageEnumerator(int oid);
        ITrackItemStorageEnumerator GetStorageEnumerator(List<int> oids);

        /// <summary>
        /// Creates an empty storage record to be filled and then added.
        /// </summary>
        object InstantiateTrackItemStorageObject();

        void SetCustomFieldValue(object trackItemStorageObject, string fieldName, Object value);
        object GetCustomFieldValue(object trackItemStorageObject, string fieldName);

        // writers
        int AddTrackItemStorageObject(object trackItemStorageObject);

        /// <summary>
        /// Loads one item by its storage ID, as returned by AddTrackItemStorageObject.
        /// </summary>
        object LoadTrackItemStorageObject(int oid);
        bool UpdateTrackItemStorageObject(object trackItemStorageObject);

        /// <summary>
        /// Copies custom field values from one stored item to another, keyed by storage ID.
        /// </summary>
        void CopyCustomFields(int sourceOid, int destOid);

        // optimization methods 

        void Pack();
        /// <summary>
        /// Zap clears all items; ZapRTree clears only the spatial index pages.
        /// </summary>
        void Zap();
        void ZapRTree();

        int GetRecordCount();

        /// <summary>
        /// Exchanges custom field values between two stored items.
        /// </summary>
        void SwapCustomFields(object first, object second);

        List<int> GetAllTrackItemStorageObjectsIDs();

        List<object> GetAllTrackItemStorageObjects();

        List<object> LoadTrackItemStorageObjects(List<int> list);

        // transaction management 

        void BeginTransaction();
        /// <summary>
        /// Undoes changes since BeginTransaction; CommitTransaction keeps them.
        /// </summary>
        void Rollback();
        void CommitTransaction();

        /// <summary>
        /// Writes pending changes to the backing store.
        /// </summary>
        void Save();
        
    }
}
