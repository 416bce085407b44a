using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A speech box: a rectangle over the top three quarters with a pointer down to the bottom
    /// side, near the left.
    /// </summary>
    public class MediaRectCalloutShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            figure.Add(new PointReal(0, height / 4));
            figure.Add(new PointReal(width * 0.2, height / 4));
            figure.Add(new PointReal(width * 0.1, 0));
            figure.Add(new PointReal(width * 0.4, height / 4));
            figure.Add(new PointReal(width, height / 4));
            figure.Add(new PointReal(width, height));
            figure.Add(new PointReal(0, height));
        }
    }
}
