using System;

namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// TimePeriod, emits count particles spread evenly over the given seconds, then no more.
    /// </summary>
    public class TimePeriod : TotalCounter
    {
        private int m_count;
        private float m_duration;

        public TimePeriod(int count, float duration)
        {
            m_count = count;
            m_duration = duration;
        }

        protected override double Total(float seconds)
        {
            return m_count * Math.Min(seconds / m_duration, 1);
        }
    }
}
