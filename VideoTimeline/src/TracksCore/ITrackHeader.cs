using System;

namespace VideoTimeline.TracksCore 
{
    /// <summary>
    /// Interface to be applied to all Track header storage objects.  
    /// We do not want to store a reference to the full track documents in each and every item, so we
    /// define an interface that transfers the track information we need to uniquely identify
    /// a track into the track object.
    /// </summary>
    public interface ITrackHeader
    {
        /// <summary>
        /// Version lets stored headers be read by later format changes.
        /// </summary>
        short Version { get; set; }
        string Name { get; set; }
        int ZOrder { get; set; }
        /// <summary>
        /// Bounds of everything on the track, used as the extent of its spatial index.
        /// </summary>
        double Xmin { get; set; }
        double Ymin { get; set; }
        double Xmax { get; set; }
        double Ymax { get; set; }
        bool Visible { get; set; }
        bool Selectable { get; set; }
        bool Editable { get; set; }
        /// <summary>
        /// Storage ID of the RTree root page; Depth, BucketSize and LowerBound hold the tree's
        /// shape and per-page capacity.
        /// </summary>
        int RootOid { get; set; }
        int Depth { get; set; }
        int BucketSize { get; set; }
        int LowerBound { get; set; }
    }
}
