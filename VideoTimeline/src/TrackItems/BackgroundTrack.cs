using Icm.MediaGis.Core;

namespace VideoTimeline.TrackItems
{
    /// <summary>
    /// The band of one track across the visible width: lower is its bottom-left corner, upper its
    /// top-right one.
    /// </summary>
    public class BackgroundTrack
    {
        private RectReal _Bounds;

        public BackgroundTrack(PointReal lower, PointReal upper)
        {
            _Bounds = new RectReal(lower, upper);
        }

        public RectReal Bounds
        {
            get { return _Bounds; }
        }
    }
}
