using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A triangle standing on the bottom side, its top in the middle of the top side.
    /// </summary>
    public class MediaTriangleShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            figure.Add(new PointReal(0, 0));
            figure.Add(new PointReal(width, 0));
            figure.Add(new PointReal(width / 2, height));
        }
    }
}
