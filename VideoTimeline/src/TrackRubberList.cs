using System.Collections.Generic;
using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.ThreadSafeCollections;
using VideoTimeline.TrackItems;

namespace VideoTimeline
{
    /// <summary>
    /// The entries a TrackControl draws over its tracks for one paint.
    /// </summary>
    public class TrackRubberList : ThreadSafeList<IRubberDraw>
    {
        public void Draw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            // The count is read once; if entries are removed meanwhile, TryGet fails and drawing
            // stops instead of throwing.
            for (int i = 0, count = Count; i < count; i++)
            {
                IRubberDraw item;
                if (!TryGet(i, out item)) { return; }
                item.RubberDraw(grapher, graphics, viewArea);
            }
        }
    }

    /// <summary>
    /// Selection List
    /// </summary>
    public class RubberTrackItemList : List<TrackItem>, IRubberDraw
    {
        public RubberTrackItemList(List<TrackItem> items) : base(items)
        {
        }

        /// <summary>
        /// Draws every visible item in Normal mode, unlike RubberTrackItem, which uses the
        /// dragging mode.
        /// </summary>
        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            foreach (TrackItem item in this)
            {
                if (Globals.IsRectVisible(item.Bounds, viewArea))
                {
                    item.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Normal);
                }
            }
        }

        /// <summary>
        /// A whole list never matches a single item.
        /// </summary>
        public bool TrackItemEquals(TrackItem item)
        {
            return false;
        }
    }

    public class RubberTrackItem : IRubberDraw
    {
        private TrackItem _TrackItem;

        public RubberTrackItem(TrackItem item)
        {
            _TrackItem = item;
        }

        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            if (!Globals.IsRectVisible(_TrackItem.Bounds, viewArea)) { return; }

            _TrackItem.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Draging);
        }

        public bool TrackItemEquals(TrackItem item)
        {
            return item == _TrackItem;
        }
    }
}
