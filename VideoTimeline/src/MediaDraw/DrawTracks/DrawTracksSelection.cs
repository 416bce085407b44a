using System.Collections.Generic;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// The selected tracks of a DrawTrackControl. Changes made through Add and Clear raise the
    /// control's SelectionChanged and repaint it.
    /// </summary>
    public class DrawTracksSelection : List<DrawTrack>
    {
        private DrawTrackControl _TrackControl;

        public DrawTracksSelection(DrawTrackControl control)
        {
            _TrackControl = control;
        }

        public DrawTrackControl TrackControl
        {
            get { return _TrackControl; }
        }

        /// <summary>
        /// Adds the track to the selection (no change when it already is).
        /// </summary>
        public new void Add(DrawTrack track)
        {
            if (!Contains(track))
            {
                base.Add(track);
                OnChanged();
            }
        }

        public new void Clear()
        {
            if (Count > 0)
            {
                base.Clear();
                OnChanged();
            }
        }

        private void OnChanged()
        {
            _TrackControl.OnSelectionChanged();
            _TrackControl.Repaint();
        }
    }
}
