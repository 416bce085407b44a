using System;

namespace VideoTimeline.TrackItems
{
    /// <summary>
    /// A media clip whose streams are grouped items; TrackItems[0] lies on the clip's own track.
    /// </summary>
    public class VideoAudioTrackItem : GroupTrackItem
    {
        public VideoAudioTrackItem(TimeSpan start, TimeSpan end, double height)
            : base(start, end, height)
        {
        }

        protected override int GetTrackItemID()
        {
            return 3;
        }
    }
}
