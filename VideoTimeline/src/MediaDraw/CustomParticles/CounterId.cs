/*
 * Identifies the particle counter kinds by implicit value, from Blast as 0 to ImageCounter as 6.
 */
namespace VideoTimeline.MediaDraw.CustomParticles
{
    public enum CounterId
    {
        Blast,
        Pulse,
        SineCounter,
        Steady,
        TimePeriod,
        ZeroCounter,
        ImageCounter

    }
}
