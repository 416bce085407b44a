using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A star of five points, the first at the middle of the top side.
    /// </summary>
    public class MediaFivePointStarShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            AddStar(figure, width, height, 5, 0.38);
        }
    }
}
