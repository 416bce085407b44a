using System;
using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// An arrow pointing both left and right: a shaft half as high as the rectangle and a head
    /// at each end.
    /// </summary>
    public class MediaDoubleArrowShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            double head = Math.Min(width / 2, height) / 2;
            figure.Add(new PointReal(0, height / 2));
            figure.Add(new PointReal(head, 0));
            figure.Add(new PointReal(head, height / 4));
            figure.Add(new PointReal(width - head, height / 4));
            figure.Add(new PointReal(width - head, 0));
            figure.Add(new PointReal(width, height / 2));
            figure.Add(new PointReal(width - head, height));
            figure.Add(new PointReal(width - head, height * 3 / 4));
            figure.Add(new PointReal(head, height * 3 / 4));
            figure.Add(new PointReal(head, height));
        }
    }
}
