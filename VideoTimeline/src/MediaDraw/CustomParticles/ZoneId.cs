/*
 * Identifies emitter zone shapes by implicit value, from Point as 0 to Rectangle as 6.
 */
namespace VideoTimeline.MediaDraw.CustomParticles
{
    public enum ZoneId
    {
        Point,
        DiscSector,
        Disc,
        LinearRectangle,
        Line,
        MultiZone,
        Rectangle

    }
}
