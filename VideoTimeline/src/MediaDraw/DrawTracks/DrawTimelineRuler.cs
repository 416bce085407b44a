using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// The time ruler above a DrawTrackControl.
    /// </summary>
    public class DrawTimelineRuler : TimelineRulerBase
    {
        /// <summary>
        /// Setting it also makes this the control's ruler.
        /// </summary>
        public DrawTrackControl DrawTrackControl
        {
            get { return (DrawTrackControl)Tracks; }
            set
            {
                Tracks = value;
                if (value != null)
                {
                    value.DrawTimelineRuler = this;
                }
            }
        }

        protected override Grapher TracksGrapher
        {
            get { return DrawTrackControl?.Grapher; }
        }
    }
}
