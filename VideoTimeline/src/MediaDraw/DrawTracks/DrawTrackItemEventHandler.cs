/*
 * Handler signature for general track item events: the sender plus a DrawTrackItemEventArgs.
 */
namespace VideoTimeline.MediaDraw.DrawTracks
{
    public delegate void DrawTrackItemEventHandler(object sender, DrawTrackItemEventArgs e);
}
