/*
 * Chooses how an animation relates to its object's position; Normal, as 0, is the default.
 */
namespace VideoTimeline.MediaDraw.EventsDef
{
    public enum AnimationType
    {
        Normal,
        UseObjectAsFirstAnimatePoint,
        FlyToObjectPosition,
        FlyFromObjectPosition,
    }
}
