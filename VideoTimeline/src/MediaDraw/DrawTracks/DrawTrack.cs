using System.Collections.Generic;
using Icm.MediaGis.Core;
using VideoTimeline.TrackItems;
using VideoTimeline.MediaDraw.EventsDef;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// One row of a DrawTrackControl: one event of a shape, drawn as a bar from its Delay to its
    /// Delay + Duration (ms). The rows of a shape share the shape's event list, and the last of
    /// them is the border before the next shape.
    /// </summary>
    public class DrawTrack
    {
        private Layer _Layer;
        private int _Oid;
        private List<EventBase> _Events;
        private int _EventIndex;
        private int _TrackIndex;
        private bool _IsBorder;
        private DrawBaseTrackItem _TrackItem;

        public DrawTrack(Layer layer, int oid, List<EventBase> events, int eventIndex, int trackIndex, bool isBorder)
        {
            _Layer = layer;
            _Oid = oid;
            _Events = events;
            _EventIndex = eventIndex;
            _TrackIndex = trackIndex;
            _IsBorder = isBorder;
        }

        /// <summary>
        /// The layer of the shape.
        /// </summary>
        public Layer Layer
        {
            get { return _Layer; }
        }

        /// <summary>
        /// The event's position in its shape's events; negative when the row has no event.
        /// </summary>
        public int EventIndex
        {
            get { return _EventIndex; }
        }

        public EventBase Event
        {
            get { return (_EventIndex >= 0) ? _Events[_EventIndex] : null; }
        }

        /// <summary>
        /// The 0-based row.
        /// </summary>
        public int TrackIndex
        {
            get { return _TrackIndex; }
        }

        public bool IsBorder
        {
            get { return _IsBorder; }
        }

        /// <summary>
        /// The event's bar on the control's row, at the event's current times (its Oid is the
        /// shape's); null when the row has no event.
        /// </summary>
        public DrawBaseTrackItem GetDrawTrackItem(DrawTrackControl control)
        {
            EventBase e = Event;
            if (e == null)
            {
                return null;
            }
            if (_TrackItem == null)
            {
                _TrackItem = new DrawClosedTrackItem(5);
                _TrackItem.Oid = _Oid;
                _TrackItem.DrawTrack = this;
            }
            double y0, y1;
            control.GetDrawTrackItemYPos(_TrackIndex, out y0, out y1);
            _TrackItem.SetBox(new RectReal(e.Delay, y0, e.Delay + e.Duration, y1));
            return _TrackItem;
        }

        /// <summary>
        /// Stores the shape's events in the "Events" column of its row, as AnimatorTrackItem
        /// reads them: their count, then each one's registry index and its data.
        /// </summary>
        public void SaveEvents()
        {
            _Layer.Go(_Oid);
            if (!_Layer.Eof())
            {
                AnimatorTrackItem.SaveShapeEvents(_Layer, _Events);
            }
            _Layer.CancelFilter();
        }

        /// <summary>
        /// One row per event of each live shape of the canvas, layer by layer and shape by shape.
        /// </summary>
        public static List<DrawTrack> FromCanvas(DataSource canvas)
        {
            List<DrawTrack> tracks = new List<DrawTrack>();
            foreach (Layer layer in canvas.Layers)
            {
                IShapeEnumerator shapes = layer.GetEnumerator();
                while (shapes.MoveNext())
                {
                    List<EventBase> events = shapes.IsDeleted ? new List<EventBase>() : AnimatorTrackItem.LoadShapeEvents(layer, shapes);
                    for (int i = 0; i < events.Count; i++)
                    {
                        tracks.Add(new DrawTrack(layer, shapes.Oid, events, i, tracks.Count, i == events.Count - 1));
                    }
                }
            }
            return tracks;
        }
    }
}
