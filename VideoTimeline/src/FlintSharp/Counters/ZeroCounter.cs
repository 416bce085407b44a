namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// ZeroCounter, emits no particles.
    /// </summary>
    public class ZeroCounter : TotalCounter
    {
        protected override double Total(float seconds)
        {
            return 0;
        }
    }
}
