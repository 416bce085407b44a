using System.Drawing;
using Icm.MediaGis.Core;

namespace VideoTimeline.Overlays
{
    /// <summary>
    /// Something drawn over the tracks of a TrackControl on every paint, above the back buffer
    /// (TrackControl.Overlays).
    /// </summary>
    public abstract class TrackOverlay
    {
        private bool _Visible = true;

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        public abstract void Render(Grapher grapher, Graphics graphics, RectReal viewArea, ShapeDrawMode mode);
    }
}
