/*
 * Holds and paints rubber-band feedback for track items. DrawTrackRubberList keeps IDrawRubberDraw
 * entries in a lock-guarded list and, on Draw, asks each entry to paint itself over the view.
 * DrawRubberTrackItemList paints a whole selection in Normal mode. DrawRubberTrackItem wraps a
 * single item and paints it in Draging mode. BeginUpdate and EndUpdate bracket changes, and Draw
 * paints nothing between them.
 */
using Icm.MediaGis.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoTimeline.ThreadSafeCollections;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    public class DrawTrackRubberList : ThreadSafeList<IDrawRubberDraw>
    {
        private bool _Updating;

        public bool Updating { get => _Updating; set => _Updating = value; }

        public void BeginUpdate() { _Updating = true; }
        public void EndUpdate() { _Updating = false; }

        public void Draw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            // Nothing is drawn between BeginUpdate and EndUpdate. The flag is a plain field that
            // no lock guards.
            if (_Updating) { return; }

            // Count is read once. If entries are removed during the loop, TryGet fails at the
            // first index past the new end, and drawing stops there instead of throwing.
            for (int i = 0, count = Count; i < count; i++)
            {
                IDrawRubberDraw item;
                if (!TryGet(i, out item)) { return; }
                item.RubberDraw(control, grapher, graphics, viewArea);
            }
        }
    }

    /// <summary>
    /// Selection List
    /// </summary>
	public class DrawRubberTrackItemList : List<DrawTrackItem>, IDrawRubberDraw
    {
        public DrawRubberTrackItemList() : base()
        {
        }

        public DrawRubberTrackItemList(int capacity) : base(capacity)
        {
        }

        public DrawRubberTrackItemList(IEnumerable<DrawTrackItem> list) : base(list)
        {
        }

        /// <summary>
        /// Items outside viewArea are skipped. Each visible item is drawn with a null first
        /// argument and in Normal mode.
        /// </summary>
        public void RubberDraw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            foreach (var item in this) {
                if (item.IsVisibleInRect(viewArea)) {
                    item.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Normal);
                }
            }
        }

        /// <summary>
        /// This always returns false, so a search by item or by tag never matches a whole selection
        /// list.
        /// </summary>
        public bool TrackItemEquals(DrawTrackItem item)
        {
            return false;
        }

        public bool TagEquals(int tag)
        {
            return false;
        }
    }

    public class DrawRubberTrackItem : IDrawRubberDraw
    {
        DrawTrackItem _TrackItem;

        public DrawTrackItem TrackItem { get { return _TrackItem; } set { _TrackItem = value; } }

        public DrawRubberTrackItem(DrawTrackItem item)
        {
            _TrackItem = item;
        }

        public void RubberDraw(DrawTrackControl control, Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            if (!_TrackItem.IsVisibleInRect(viewArea)) { return; }

            _TrackItem.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Draging);
        }

        public bool TrackItemEquals(DrawTrackItem item)
        {
            return item == this._TrackItem;
        }

        public bool TagEquals(int tag)
        {
            // A null Tag never matches. Otherwise the result comes from the Tag's own Equals,
            // called with the boxed int.
            return _TrackItem.Tag != null && _TrackItem.Tag.Equals(tag);
        }
    }
}
