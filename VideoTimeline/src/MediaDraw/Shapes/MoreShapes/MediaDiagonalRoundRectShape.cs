using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A rectangle with its top-left and bottom-right corners rounded by a quarter of its
    /// shorter side.
    /// </summary>
    public class MediaDiagonalRoundRectShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            double r = Math.Min(width, height) / 4;
            figure.Add(new PointReal(0, 0));
            AddCorner(figure, width - r, r, r, 270);
            figure.Add(new PointReal(width, height));
            AddCorner(figure, r, height - r, r, 90);
        }
    }
}
