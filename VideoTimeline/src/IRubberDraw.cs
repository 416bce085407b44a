using System.Drawing;
using Icm.MediaGis.Core;
using VideoTimeline.TrackItems;

namespace VideoTimeline
{
    /// <summary>
    /// Something drawn over the tracks for one paint only (the TrackControl's rubber list), without
    /// a refresh of the tracks.
    /// </summary>
    public interface IRubberDraw
    {
        void RubberDraw(Grapher grapher, Graphics graphics, RectReal viewArea);

        /// <summary>
        /// Lets the control find the entry that stands for a given track item.
        /// </summary>
        bool TrackItemEquals(TrackItem item);
    }
}
