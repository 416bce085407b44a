namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// Pulse, emits quantity particles at once every period seconds, the first on the first
    /// update; a period of zero or less pulses once.
    /// </summary>
    public class Pulse : TotalCounter
    {
        private float m_period;
        private int m_quantity;

        public Pulse(float period, int quantity)
        {
            m_period = period;
            m_quantity = quantity;
        }

        protected override double Total(float seconds)
        {
            return m_period > 0 ? m_quantity * (1 + (int)(seconds / m_period)) : m_quantity;
        }
    }
}
