/*
 * Chooses how video fits a frame: its full video size, or stretched to the frame.
 */
namespace VideoTimeline.TrackItems
{
    public enum ZoomMode
    {
        ZoomFullVideoSize,
        StretchToFrame
    };
}
