using System;
using System.Collections;
using System.Collections.Generic;
using VideoTimeline.TrackItems;
using VideoTimeline.RTreeCore;
using Icm.MediaGis.Core;

namespace VideoTimeline.TracksCore
{
    /// <summary>
    /// handles enumaeration of track items
    /// </summary>
    public class TrackItemStorageEnumerator : IEnumerable<TrackItemStorage>, IEnumerable, IEnumerator, IDisposable
    {
        #region instance fields

        /// <summary>
        /// When set, MoveNext loads each stored item and keeps only those that meet _Relation
        /// against this shape. When null, every item the storage enumerator yields is returned.
        /// </summary>
        private TrackItem _FilterShape = null;
        /// <summary>
        /// Read only when _FilterShape is set. The polyline constructor leaves it at the enum's default
        /// value.
        /// </summary>
        private SpatialRelation _Relation;
        private Track _Track = null;
        private ITrackItemStorageEnumerator _Enumerator = null;

        #endregion

        #region destructor

        /// <summary>
        /// deconstructor implementation
        /// </summary>
         ~TrackItemStorageEnumerator() 
        {
             // Dispose checks for null, so the finalizer does nothing if enumeration already ran
             // to the end or Dispose was called.
             Dispose();
        }

        #endregion

        #region properties

        public Track Track
        {
            get
            {
                return _Track;
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// constructs an enumerator for a specific track
        /// </summary>
        /// <param name="track">the track which will be iterated</param>
        public TrackItemStorageEnumerator(Track track)
        {
            _Track = track;
            _Enumerator = _Track.Storage.GetStorageEnumerator();
        }

        /// <summary>
        /// constructs an enumerator for a specific track
        /// </summary>
        /// <param name="track">the track which will be iterated</param>
        /// <param name="includeDeleted">whether deleted track items are included</param>
        public TrackItemStorageEnumerator(Track track, bool includeDeleted)
        {
            _Track = track;
            _Enumerator = _Track.Storage.GetStorageEnumerator(includeDeleted);
        }

        /// <summary>
        /// constructs an enumerator for a specific object id
        /// </summary>
        /// <param name="track">the track which will be iterated</param>
        /// <param name="oid">the object id</param>
        public TrackItemStorageEnumerator(Track track, int oid)
        {
            _Track = track;
            _Enumerator = _Track.Storage.GetStorageEnumerator(oid);
        }

        /// <summary>
        /// constructs an enumerator for a specific area
        /// </summary>
        /// <param name="track">the track which will be iterated</param>
        /// <param name="area">area to select</param>
        public TrackItemStorageEnumerator(Track track, RectReal area)
        {
            _Track = track;
            RectReal treeExtent = _Track.RTree.RootExtent();
            // If the query area covers the whole tree extent, every item qualifies, so a plain
            // full scan replaces the tree search.
            if (TrackRTree.Contains_rect(area, treeExtent))
           {
               _Enumerator = _Track.Storage.GetStorageEnumerator();
           }
            else
            {
                List<int> foundOids = new List<int>();
                _Track.RTree.Search(area, foundOids);
                // An empty search result leaves _Enumerator null. MoveNext then returns false,
                // Current returns null and the non-generic GetEnumerator yields nothing.
                _Enumerator = foundOids.Count>0 ?_Track.Storage.GetStorageEnumerator(foundOids):null;
            }
        }

        /// <summary>
        /// constructs an enumerator for a specific area
        /// </summary>
        /// <param name="track">the track which will be iterated</param>
        /// <param name="area">area to select</param>
        /// <param name="useMinDrawLimit">whether the minimum draw limit is applied in the search</param>
        public TrackItemStorageEnumerator(Track track, RectReal area,bool useMinDrawLimit)
        {
            _Track = track;
            RectReal treeExtent = _Track.RTree.RootExtent();
            if (TrackRTree.Contains_rect(area, treeExtent))
            {
                _Enumerator = _Track.Storage.GetStorageEnumerator();
            }
            else
            {
                List<int> foundOids = new List<int>();
                _Track.RTree.Search(area, foundOids,useMinDrawLimit);
                // This overload passes the id list to storage even when the search found nothing.
                _Enumerator = _Track.Storage.GetStorageEnumerator(foundOids);
            }
        }

        /// <summary>
        /// constructs an enumerator for a specific id list
        /// </summary>
        /// <param name="track">the track which will be iterated</param>
        /// <param name="oids">the ids to select</param>
        public TrackItemStorageEnumerator(Track track, List<int> oids)
        {
            _Track = track;
            _Enumerator = _Track.Storage.GetStorageEnumerator(oids);
        }

        /// <summary>
        /// construct an enumerator for a polygon spatial relation filtering
        /// </summary>
        /// <param name="polygon">the polygon used for filtering</param>
        /// <param name="relation">the spatial relation used for filtering</param>
        public TrackItemStorageEnumerator(Track track, PolygonTrackItem polygon,SpatialRelation relation)
        {
            _Track = track;
            _FilterShape = polygon;
            _Relation = relation;
            // This is a full scan. The polygon test is applied per item in MoveNext, not through
            // the tree.
            _Enumerator = _Track.Storage.GetStorageEnumerator();
        }

        /// <summary>
        /// construct an enumerator for a polyline spatial relation filtering
        /// </summary>
        /// <param name="polyline">the polyline for filtering</param>
        public TrackItemStorageEnumerator(Track track, PolylineTrackItem polyline)
        {
            _Track = track;
            // _Relation is not assigned, so filtering uses its default value.
            _FilterShape = polyline;
            _Enumerator = _Track.Storage.GetStorageEnumerator();
        }

        /// <summary>
        /// construct an enumerator for a polygon spatial relation filtering
        /// </summary>
        /// <param name="xmin">minimum x value</param>
        /// <param name="ymin">minimum y value</param>
        /// <param name="xmax">maximum x value</param>
        /// <param name="ymax">maximum y value</param>
        /// <param name="relation">the spatial relation used for filtering</param>
        public TrackItemStorageEnumerator(Track track, double xmin, double ymin,double xmax,double ymax, SpatialRelation relation)
        {
            _Track = track;
            // A closed ring of five points whose last point repeats the first. For example,
            // xmin=0, ymin=0, xmax=10, ymax=5 gives (0,0),(10,0),(10,5),(0,5),(0,0).
            _FilterShape=new PolygonTrackItem(new PointReal[] 
            { 
                new PointReal ( xmin ,ymin ),
                new PointReal ( xmax, ymin  ),
                new PointReal ( xmax, ymax  ), 
                new PointReal ( xmin, ymax  ) ,
                new PointReal ( xmin, ymin  ) 
            });
            _Relation = relation;
            _Enumerator = _Track.Storage.GetStorageEnumerator();
        }

        #endregion

        #region transaction

        /// <summary>
        /// initiate transaction
        /// </summary>
        public void BeginTransaction()
        {
            // The transaction calls need a live _Enumerator. Once MoveNext has returned false it
            // has been disposed and set to null.
            _Enumerator.BeginTransaction();
        }

        /// <summary>
        /// rollback last trasaction
        /// </summary>
        public void RollbackTransaction()
        {
            _Enumerator.RollbackTransaction();
        }

        /// <summary>
        /// commit last edit
        /// </summary>
        public void CommitTransaction()
        {
            _Enumerator.CommitTransaction();
        }

        #endregion

        #region IEnumarator Members
        /// <summary>
        /// This iterates the same instance through MoveNext, so a second pass after exhaustion
        /// yields nothing.
        /// </summary>
        IEnumerator<TrackItemStorage> IEnumerable<TrackItemStorage>.GetEnumerator()
        {
            while (MoveNext())
            {
                yield return (TrackItemStorage)Current;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The object is its own enumerator, so the caller shares its position.
            if (_Enumerator == null) return new object[0].GetEnumerator();
            return this;
        }

        /// <summary>
        /// current track item
        /// </summary>
        public object Current
        {
            get
            {
                if (_Enumerator == null) return null;
                // Each read builds a new TrackItemStorage from the track and the underlying
                // enumerator.
                return new TrackItemStorage(_Track, _Enumerator);
            }
        }

        /// <summary>
        /// get the next track item in enumeration
        /// </summary>
        /// <returns>true if more track items are available,false otherwise</returns>
        public bool MoveNext()
        {
            bool res = false;
            if (_Enumerator != null)
            {
                res = _Enumerator.MoveNext();
                if (res)
                {
                    if (_FilterShape != null)
                    {
                        do
                        {
                            // The full item must be loaded for the geometric tests. A null load
                            // ends enumeration with false.
                            TrackItem item = ((TrackItemStorage)Current).LoadTrackItem();
                            // check for the next satisfying track item
                            if (item == null)
                            {
                                res = false;
                                Dispose();
                                return res;
                            }
                            bool satisfies = false;
                            // The Contains cases test the stored item as container. The Within
                            // cases swap roles so the filter shape is the container. A relation
                            // not listed leaves satisfies false, so the item is skipped.
                            switch (_Relation)
                            {
                                case SpatialRelation.C_FullyContains:
                                    satisfies = item.FullyContains(_FilterShape);
                                    break;
                                case SpatialRelation.C_Contains:
                                    satisfies = item.Contains(_FilterShape);
                                    break;
                                case SpatialRelation.C_FullyWithin:
                                    satisfies = _FilterShape.FullyContains(item);
                                    break;
                                case SpatialRelation.C_Within:
                                    satisfies = _FilterShape.Contains(item);
                                    break;
                                case SpatialRelation.C_Intersects:
                                    satisfies = item.Intersects(_FilterShape);
                                    break;
                                case SpatialRelation.C_IsCentroidInPolygon:
                                    satisfies = _FilterShape.ContainsCentroid(item);
                                    break;
                                case SpatialRelation.C_Outside:
                                    satisfies = item.Outside(_FilterShape);
                                    break;
                                case SpatialRelation.C_FullyOutside:
                                    satisfies = item.FullyOutside(_FilterShape);
                                    break;
                            }
                            if (satisfies)
                                return res;
                            // Items that fail are passed over until one satisfies the test or
                            // storage runs out. Running out falls through to Dispose.
                            res = _Enumerator.MoveNext();
                        } while (res);
                        // release enumerator resources
                        Dispose();
                    }
                }
                else
                {
                    // release enumerator resources
                    Dispose();
                }
            }
            return res;
        }

        /// <summary>
        /// reset enumeration
        /// </summary>
        public void Reset()
        {
            // Needs a live _Enumerator, which is null after enumeration ends or Dispose.
            _Enumerator.Reset();
        }

        #region IDisposable Members

        /// <summary>
        /// release enumerator object
        /// </summary>
        public void Dispose()
        {
            // Setting the field to null makes repeated calls from end of enumeration, explicit
            // Dispose and the finalizer harmless.
            if (_Enumerator != null)
            {
                _Enumerator.Dispose();
                _Enumerator = null;
            }

        }

        #endregion

        #endregion
    }
}
