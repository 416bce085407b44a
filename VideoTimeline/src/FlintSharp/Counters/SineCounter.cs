using System;

namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// SineCounter, emits at a rate (particles per second) that swings between rateMin and
    /// rateMax along a sine wave of the given period in seconds, starting halfway and rising.
    /// </summary>
    public class SineCounter : TotalCounter
    {
        private float m_period;
        private float m_rateMin;
        private float m_rateMax;

        public SineCounter(float period, float rateMin, float rateMax)
        {
            m_period = period;
            m_rateMin = rateMin;
            m_rateMax = rateMax;
        }

        protected override double Total(float seconds)
        {
            // The integral of mid + amp * sin(w t) from 0 to the seconds.
            double mid = (m_rateMin + m_rateMax) / 2, amp = (m_rateMax - m_rateMin) / 2;
            double w = 2 * Math.PI / m_period;
            return mid * seconds + amp / w * (1 - Math.Cos(w * seconds));
        }
    }
}
