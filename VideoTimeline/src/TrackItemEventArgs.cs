using System;
using VideoTimeline.TracksCore;

namespace VideoTimeline
{
    public delegate void TrackItemSelectEventHandler(object sender, TrackItemEventArgs e);

    /// <summary>
    /// Event data naming a track item: its track and its oid there.
    /// </summary>
    public class TrackItemEventArgs : EventArgs
    {
        private Track _Track;
        private int _Oid;

        public Track Track
        {
            get { return _Track; }
        }

        public int Oid
        {
            get { return _Oid; }
        }

        public TrackItemEventArgs(Track track, int oid)
        {
            _Track = track;
            _Oid = oid;
        }
    }
}
