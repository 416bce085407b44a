namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// Blast, emits its count of particles at once, on the first update, and no more.
    /// </summary>
    public class Blast : TotalCounter
    {
        private int m_count;

        public Blast(int count)
        {
            m_count = count;
        }

        protected override double Total(float seconds)
        {
            return m_count;
        }
    }
}
