/*
 * Describes a diamond whose four corners sit at the middles of the rectangle's sides, given to the
 * base class in the rectangle's own frame.
 */
using System.Collections.Generic;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes.MoreShapes
{
    /// <summary>
    /// A diamond touching the middles of the four sides.
    /// </summary>
    public class MediaDiamondShape : MediaBaseRectShape
    {
        protected override void AddFigure(List<PointReal> figure, double width, double height)
        {
            // Corners run counter-clockwise from the bottom middle, and the base class closes the
            // outline by repeating this first point.
            figure.Add(new PointReal(width / 2, 0));
            figure.Add(new PointReal(width, height / 2));
            figure.Add(new PointReal(width / 2, height));
            figure.Add(new PointReal(0, height / 2));
        }
    }
}
