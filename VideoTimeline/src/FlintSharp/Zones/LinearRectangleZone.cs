using System.Drawing;

namespace VideoTimeline.FlintSharp.Zones
{
    /// <summary>
    /// LinearRectangleZone, the outline of a rectangle: its four edges as lines, clockwise from
    /// the top-left corner.
    /// </summary>
    public class LinearRectangleZone : MultiZone
    {
        public LinearRectangleZone(RectangleF rect)
        {
            PointF[] corners = { rect.Location, new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
            for (int i = 0; i < 4; i++)
            {
                AddZone(new LineZone(corners[i], corners[(i + 1) % 4]));
            }
        }
    }
}
