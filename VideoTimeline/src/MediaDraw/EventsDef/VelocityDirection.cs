/*
 * Velocity direction mode, radial or linear; Radial, as 0, is the default value.
 */
namespace VideoTimeline.MediaDraw.EventsDef
{
    public enum VelocityDirection
    {
        Radial,
        Linear
    }
}
