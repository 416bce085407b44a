/*
 * Selects which streams to use: both, video only or audio only; Both is the default.
 */
namespace VideoTimeline.TrackItems
{
    public enum VideoAudioSelection
    {
        Both,
        VideoOnly,
        AudioOnly
    }
}
