using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// An arrow pointing right: a shaft half as high as the rectangle and a head as long as
    /// half the rectangle's shorter side.
    /// </summary>
    public class MediaArrowShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            double head = Math.Min(width, height) / 2;
            figure.Add(new PointReal(0, height / 4));
            figure.Add(new PointReal(width - head, height / 4));
            figure.Add(new PointReal(width - head, 0));
            figure.Add(new PointReal(width, height / 2));
            figure.Add(new PointReal(width - head, height));
            figure.Add(new PointReal(width - head, height * 3 / 4));
            figure.Add(new PointReal(0, height * 3 / 4));
        }
    }
}
