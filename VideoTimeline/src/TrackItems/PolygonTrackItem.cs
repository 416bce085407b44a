using Icm.MediaGis.Core;

namespace VideoTimeline.TrackItems
{
    /// <summary>
    /// A closed outline; its last point repeats the first.
    /// </summary>
    public class PolygonTrackItem : TrackItem
    {
        public PolygonTrackItem(PointReal[] points)
            : base(points)
        {
        }
    }
}
