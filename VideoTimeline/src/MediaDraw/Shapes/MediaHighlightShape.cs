using System.Drawing;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.Shapes
{
    /// <summary>
    /// A rectangle that highlights what lies under it, as a marker pen does: a see-through
    /// yellow fill and no outline (both can be changed as on any shape).
    /// </summary>
    public class MediaHighlightShape : MediaBoxShape
    {
        public MediaHighlightShape()
            : base(PointReal.Empty, PointReal.Empty)
        {
            BrushStyle.Color = Color.FromArgb(96, Color.Yellow);
            PenStyle.Color = Color.Transparent;
        }
    }
}
