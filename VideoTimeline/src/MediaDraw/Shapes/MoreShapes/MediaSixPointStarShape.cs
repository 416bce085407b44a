using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A star of six points (two crossed triangles), the first at the middle of the top side.
    /// </summary>
    public class MediaSixPointStarShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            AddStar(figure, width, height, 6, 0.58);
        }
    }
}
