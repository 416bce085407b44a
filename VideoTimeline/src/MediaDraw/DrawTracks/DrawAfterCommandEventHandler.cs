/*
 * Handler signature for after-command events: the sender plus a DrawAfterCommandEventArgs.
 */
namespace VideoTimeline.MediaDraw.DrawTracks
{
    public delegate void DrawAfterCommandEventHandler(object sender, DrawAfterCommandEventArgs e);
}
