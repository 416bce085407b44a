using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A speech box with round corners: as the rectangle callout, its box's corners rounded by a
    /// sixth of the box's shorter side.
    /// </summary>
    public class MediaRoundRectCalloutShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            double bottom = height / 4, r = Math.Min(width, height - bottom) / 6;
            AddCorner(figure, r, bottom + r, r, 180);
            figure.Add(new PointReal(width * 0.2, bottom));
            figure.Add(new PointReal(width * 0.1, 0));
            figure.Add(new PointReal(width * 0.4, bottom));
            AddCorner(figure, width - r, bottom + r, r, 270);
            AddCorner(figure, width - r, height - r, r, 0);
            AddCorner(figure, r, height - r, r, 90);
        }
    }
}
