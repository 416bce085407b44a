/*
 * Selects subtitle, speech or both; Subtitle is 0, so it is the default.
 */
namespace VideoTimeline.TrackItems
{
    public enum SubtitleSelection
    {
        Subtitle,
        Speech,
        Both
    }
}
