using System.Collections.Generic;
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
    public class RubberDrawSelection : IRubberDraw
    {
        private TracksSelection _Selection;
        private ShapeDrawMode _DrawMode;

        public RubberDrawSelection(TracksSelection selection, ShapeDrawMode mode)
        {
            _Selection = selection;
            _DrawMode = mode;
        }

        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            foreach (KeyValuePair<Track, List<int>> pair in _Selection)
            {
                foreach (int oid in pair.Value)
                {
                    TrackItem item = pair.Key.LoadTrackItem(oid);
                    if (item != null) item.Draw(pair.Key, grapher, graphics, viewArea, _DrawMode);
                }
            }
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
    public class RubberDrawImage : IRubberDraw
    {
        private Image _Image;
        private int _X;
        private int _Y;

        public RubberDrawImage(Image image, int x, int y)
        {
            _Image = image;
            _X = x;
            _Y = y;
        }

        /// <summary>
        /// The image is drawn unscaled at its pixel position, when that shows in viewArea.
        /// </summary>
        public void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea)
        {
            RectReal extension = grapher.RectToReal(new Rectangle(_X, _Y, _Image.Width, _Image.Height));
            if (!Globals.IsRectVisible(extension, viewArea)) return;

            graphics.DrawImageUnscaled(_Image, _X, _Y);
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

        public Track Track
        {
            get { return _Track; }
        }

        public int Oid
        {
            get { return _Oid; }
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
