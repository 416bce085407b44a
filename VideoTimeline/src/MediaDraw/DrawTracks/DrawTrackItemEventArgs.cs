/*
 * Event arguments that carry the DrawTrack an event concerns; the changing variant also carries
 * proposed bounds that a handler may replace.
 */
using System;

using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    public class DrawTrackItemEventArgs : EventArgs
    {
        private DrawTrack _Track;

        public DrawTrack Track
        {
            get { return _Track; }
        }

        public DrawTrackItemEventArgs(DrawTrack track)
        {
            this._Track = track;
        }
    }

    public class DrawTrackItemChangingEventArgs : EventArgs
    {
        private DrawTrack _Track;

        public DrawTrack Track
        {
            get { return _Track; }
        }

        /// <summary>
        /// Settable, unlike Track, so a handler can change the proposed bounds.
        /// </summary>
        public RectReal NewBounds { get; set; }

        public DrawTrackItemChangingEventArgs(DrawTrack track, RectReal newBounds)
        {
            this._Track = track;
            this.NewBounds = newBounds;
        }
    }
}
