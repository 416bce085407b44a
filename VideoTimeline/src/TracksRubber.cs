using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.Engine;
using VideoTimeline.TrackItems;
using VideoTimeline.TracksCore;

namespace VideoTimeline
{
    //==========================================================================================
    // Class RubberItem
    // Draw Rubber for Item
    //==========================================================================================
    public class RubberItem : IRubberDraw
    {
        #region Fields
        private Color _Color = Color.Empty;
        private bool _ShowControlPoints;
        private bool _ShowDisabledControlPoints;
        private TrackItem _TrackItem;
        #endregion

        #region Constructors
        /// <summary>
        /// Without a colour the item is drawn in the Rubber mode. Track items have no transform
        /// handles, so showTransformPoints changes nothing.
        /// </summary>
        public RubberItem(TrackItem item, bool showDisabledControlPoints, bool showControlPoints, bool showTransformPoints)
        {
            _TrackItem = item;
            _ShowControlPoints = showControlPoints;
            _ShowDisabledControlPoints = showDisabledControlPoints;
        }

        public RubberItem(TrackItem item, Color color, bool showDisabledControlPoints, bool showControlPoints, bool showTransformPoints)
            : this(item, showDisabledControlPoints, showControlPoints, showTransformPoints)
        {
            _Color = color;
        }
        #endregion

        #region IRubberDraw Members
        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            if (!Globals.IsRectVisible(_TrackItem.Bounds, viewArea)) return;

            if (_Color != Color.Empty)
            {
                // The colour is written into the item's own pen, and the item is drawn in Normal
                // mode so that it shows.
                _TrackItem.PenStyle.Color = _Color;
                _TrackItem.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Normal);
            }
            else
                _TrackItem.Draw(null, grapher, graphics, viewArea, ShapeDrawMode.Rubber);

            if (_ShowControlPoints)
                DrawControlPoints(grapher, graphics, viewArea);
        }

        public bool TrackItemEquals(TrackItem item)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// A square of ControlPointsWidth on each visible point, in the disabled colours when
        /// asked for.
        /// </summary>
        private void DrawControlPoints(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            TimelinePreferences prefs = TimelineGlobals.Preferences;
            int w = prefs.ControlPointsWidth / 2;
            using (Pen pen = new Pen(_ShowDisabledControlPoints ? prefs.ControlPointsDisabledColor : prefs.ControlPointsPenColor))
            using (Brush brush = new SolidBrush(_ShowDisabledControlPoints ? prefs.ControlPointsDisabledFillColor : prefs.ControlPointNodeStartFillColor))
            {
                foreach (PointReal p in _TrackItem.Points)
                {
                    if (Globals.IsPointInBox2D(p, viewArea))
                    {
                        Point c = grapher.RealToPoint(p);
                        Rectangle square = new Rectangle(c.X - w, c.Y - w, w * 2, w * 2);
                        graphics.FillRectangle(brush, square);
                        graphics.DrawRectangle(pen, square);
                    }
                }
            }
        }
    }

    //==========================================================================================
    // Class RubberDrawSelection
    // Draw Rubber for the selected items
    //==========================================================================================
    /// <summary>
    /// TrackControl only takes it as a parameter type (Add2RubberList); nothing makes one, so it
    /// has nothing to draw.
    /// </summary>
    public class RubberDrawSelection : IRubberDraw
    {
        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
        }

        public bool TrackItemEquals(TrackItem item)
        {
            return false;
        }
    }

    //==========================================================================================
    // Class RubberDrawImage
    // Draw Image
    //==========================================================================================
    /// <summary>
    /// TrackControl only takes it as a parameter type (Add2RubberList); nothing makes one, so it
    /// has nothing to draw.
    /// </summary>
    public class RubberDrawImage : IRubberDraw
    {
        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
        }

        public bool TrackItemEquals(TrackItem item)
        {
            return false;
        }
    }

    //==========================================================================================
    // Class TrackOidPair
    //==========================================================================================
    public class TrackOidPair : IRubberDraw
    {
        private Track _Track;
        private int _Oid;

        public TrackOidPair(Track track, int oid)
        {
            _Track = track;
            _Oid = oid;
        }

        /// <summary>
        /// Draws the item in Normal mode, loaded from its track.
        /// </summary>
        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            TrackItem item = _Track.LoadTrackItem(_Oid);
            if (item != null) item.Draw(_Track, grapher, graphics, viewArea, ShapeDrawMode.Normal);
        }

        public bool TrackItemEquals(TrackItem item)
        {
            return false;
        }
    }
}
