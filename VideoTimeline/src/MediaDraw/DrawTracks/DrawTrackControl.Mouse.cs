using System;
using System.Drawing;
using System.Windows.Forms;
using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// Mouse handling: a press selects the bar under it and drags it, a double click opens it.
    /// </summary>
    public partial class DrawTrackControl
    {
        #region Dragging

        // The bar being dragged, a copy of it drawn at its new bounds, the world point where the
        // drag began and the ends of the bar that follow the mouse.
        private DrawTrack _DragTrack;
        private DrawBaseTrackItem _DragItem;
        private PointReal _DragStart;
        private bool _DragStartEnd, _DragFinishEnd;

        /// <summary>
        /// A left press selects the bar under it alone (or nothing) and starts dragging it: near
        /// one of its ends that end follows the mouse (a stretch), elsewhere the whole bar moves.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            DrawTrack track;
            int oid;
            _DragTrack = null;
            _DragStart = Grapher.PointToReal(e.Location);
            Selection.Clear();
            if (!FindTrackItem(_DragStart.X, _DragStart.Y, out track, out oid))
            {
                return;
            }
            Selection.Add(track);
            _DragTrack = track;
            _DragItem = (DrawBaseTrackItem)track.GetDrawTrackItem(this).Clone();
            Rectangle bar = Grapher.RealToRect(_DragItem.Bounds);
            bool nearStart = e.X <= bar.Left + GuideSnapAperture.X, nearFinish = e.X >= bar.Right - GuideSnapAperture.X;
            _DragStartEnd = nearStart || !nearFinish;
            _DragFinishEnd = nearFinish || !nearStart;
        }

        /// <summary>
        /// While dragging, raises TrackItemChanging with the bar's new bounds and draws the bar
        /// there as a rubber item.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_DragTrack == null)
            {
                return;
            }
            RectReal bounds = DragBounds(e.Location);
            OnTrackItemChanging(_DragTrack, bounds);
            _DragItem.SetBox(bounds);
            Add2RubberList(_DragItem);
            Invalidate();
        }

        /// <summary>
        /// Ends a drag; a bar that changed raises TrackItemChanged with its new bounds.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_DragTrack == null)
            {
                return;
            }
            DrawTrack track = _DragTrack;
            RectReal bounds = DragBounds(e.Location);
            _DragTrack = null;
            if (bounds != track.GetDrawTrackItem(this).Bounds)
            {
                OnTrackItemChanged(track, bounds);
            }
            Repaint();
        }

        /// <summary>
        /// The dragged bar's bounds with the mouse at location: the moving ends follow the mouse
        /// on the time axis, the bar does not start before 0 and a stretched end does not pass
        /// the other one.
        /// </summary>
        private RectReal DragBounds(Point location)
        {
            RectReal bar = _DragTrack.GetDrawTrackItem(this).Bounds;
            double dx = Grapher.PointToReal(location).X - _DragStart.X;
            if (_DragStartEnd)
            {
                dx = Math.Max(dx, -bar.Xmin);
            }
            if (!_DragFinishEnd)
            {
                dx = Math.Min(dx, bar.Width);
            }
            if (!_DragStartEnd)
            {
                dx = Math.Max(dx, -bar.Width);
            }
            return new RectReal(bar.Xmin + (_DragStartEnd ? dx : 0), bar.Ymin, bar.Xmax + (_DragFinishEnd ? dx : 0), bar.Ymax);
        }

        #endregion

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            PointReal p = Grapher.PointToReal(e.Location);
            DrawTrack track;
            int oid;
            if (FindTrackItem(p.X, p.Y, out track, out oid))
            {
                OnTrackitemDblClick(track, oid);
            }
        }
    }
}
