using Icm.MediaGis.Core;

namespace VideoTimeline.TrackItems
{
    /// <summary>
    /// Open lines through its points, one line per part.
    /// </summary>
    public class PolylineTrackItem : TrackItem
    {
        public PolylineTrackItem(PointReal[] points)
            : base(points)
        {
        }
    }
}
