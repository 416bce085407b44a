/*
 * Handler signature for item-enter events: the sender plus a DrawTrackItemEnterEventArgs.
 */
namespace VideoTimeline.MediaDraw.DrawTracks
{
    public delegate void DrawTrackItemEnterEventHandler(object sender, DrawTrackItemEnterEventArgs e);
}
