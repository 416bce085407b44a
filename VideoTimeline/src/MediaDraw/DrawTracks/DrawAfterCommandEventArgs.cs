using System;

namespace VideoTimeline.MediaDraw.DrawTracks
{
    /// <summary>
    /// Data of the event raised after a draw command; it carries nothing yet.
    /// </summary>
    public class DrawAfterCommandEventArgs : EventArgs
    {
    }
}
