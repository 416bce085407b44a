/*
 * Handler signature for selection events, reusing the general DrawTrackItemEventArgs.
 */
namespace VideoTimeline.MediaDraw.DrawTracks
{
    public delegate void DrawTrackItemSelectEventHandler(object sender, DrawTrackItemEventArgs e);
}
