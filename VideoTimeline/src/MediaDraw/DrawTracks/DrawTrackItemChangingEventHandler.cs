/*
 * Handler signature for item-changing events: the sender plus a DrawTrackItemChangingEventArgs.
 */
namespace VideoTimeline.MediaDraw.DrawTracks
{
    public delegate void DrawTrackItemChangingEventHandler(object sender, DrawTrackItemChangingEventArgs e);
}
