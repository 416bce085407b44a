using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// A bar whose points close an area, so a point inside it counts as on it.
    /// </summary>
    public class DrawClosedTrackItem : DrawBaseTrackItem
    {
        public DrawClosedTrackItem(int numPoints)
            : base(numPoints)
        {
        }

        public override bool IsClosed()
        {
            return true;
        }

        /// <summary>
        /// A vertex within aperture gives its index; otherwise -1 near an edge and -2 inside
        /// (when selectPickingInside), else -3.
        /// </summary>
        public override int PointCode(PointReal point, double aperture, ref double distance, bool selectPickingInside, bool useDrawPoints)
        {
            int code = base.PointCode(point, aperture, ref distance, selectPickingInside, useDrawPoints);
            if (code >= 0 || !selectPickingInside)
            {
                return code;
            }
            return (useDrawPoints ? DrawPoints : Points).PointInPolygon2D(point, out distance, aperture, TransformMatrix);
        }
    }
}
