using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.TrackItems;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// The bar of one event on its track: a box from the event's start to its end (X in ms),
    /// filled with its brush and outlined with its pen, in the colours of an animator clip.
    /// </summary>
    public class DrawBaseTrackItem : DrawTrackItem
    {
        private PenStyle _PenStyle = new PenStyle();
        private BrushStyle _BrushStyle = new BrushStyle();

        public DrawBaseTrackItem(int numPoints)
            : base(numPoints, true)
        {
            _PenStyle.CopyFrom(TimelineGlobals.Preferences.AnimatorBackgroundPenStyle);
            _BrushStyle.CopyFrom(TimelineGlobals.Preferences.AnimatorBackgroundBrushStyle);
        }

        protected override PenStyle GetPenStyle()
        {
            return _PenStyle;
        }

        /// <summary>
        /// Makes the points the corners of box, closed on the first one.
        /// </summary>
        public void SetBox(RectReal box)
        {
            BeginUpdate();
            Points.Clear();
            Points.Add(box.Xmin, box.Ymin);
            Points.Add(box.Xmax, box.Ymin);
            Points.Add(box.Xmax, box.Ymax);
            Points.Add(box.Xmin, box.Ymax);
            Points.Add(box.Xmin, box.Ymin);
            EndUpdate();
        }

        public override void Draw(DrawTrack track, Grapher grapher, Graphics graphics, RectReal clipArea, ShapeDrawMode mode)
        {
            BaseTrackItem.DrawBox(grapher, graphics, Bounds, clipArea, mode, _BrushStyle, _PenStyle);
        }
    }
}
