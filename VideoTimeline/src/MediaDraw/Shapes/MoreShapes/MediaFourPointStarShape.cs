using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A star of four points touching the middles of the sides.
    /// </summary>
    public class MediaFourPointStarShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            AddStar(figure, width, height, 4, 0.4);
        }
    }
}
