using Icm.MediaGis.Core;

namespace VideoTimeline
{
    /// <summary>
    /// The time ruler above a TrackControl.
    /// </summary>
    public class TimelineRuler : TimelineRulerBase
    {
        /// <summary>
        /// Setting it also makes this the control's ruler.
        /// </summary>
        public TrackControl TrackControl
        {
            get { return (TrackControl)Tracks; }
            set
            {
                Tracks = value;
                if (value != null)
                {
                    value.TimelineRuler = this;
                }
            }
        }

        protected override Grapher TracksGrapher
        {
            get { return TrackControl?.Grapher; }
        }
    }
}
