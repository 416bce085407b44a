using System.Drawing;

using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// This interface is to be implemented by objects that need an easy mechanism to draw
    /// some shape (often with transparency) as a "buffer" that is not available through
    /// the normal DrawTrack architecture.  This mechanism allows you to draw without forcing
    /// the whole track to refresh
    /// </summary>
    public interface IDrawRubberDraw
    {
        /// <summary>
        /// Draws the overlay directly onto the supplied graphics, limited to the given view area,
        /// without a full track refresh.
        /// </summary>
        void RubberDraw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea);

        /// <summary>
        /// Lets the caller find the overlay that belongs to a given track item, so it can be
        /// replaced or removed.
        /// </summary>
        bool TrackItemEquals(DrawTrackItem item);

        /// <summary>
        /// Matches an overlay by integer tag when no track item identifies it.
        /// </summary>
        bool TagEquals(int tag);
    }
}
