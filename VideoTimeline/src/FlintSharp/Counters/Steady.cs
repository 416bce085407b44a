using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// Steady, emits particles at a rate between rateMin and rateMax particles per second, drawn
    /// anew on each update. The part of a particle an update owes is carried to the next one, so
    /// short updates still add up to the rate.
    /// </summary>
    public class Steady : ICounter
    {
        private float m_rateMin;
        private float m_rateMax;
        private float m_carry;

        public Steady(float rateMin, float rateMax)
        {
            m_rateMin = rateMin;
            m_rateMax = rateMax;
        }

        public void Start()
        {
            m_carry = 0;
        }

        public int UpdateCount(Emitter emitter, float elapsedTime)
        {
            float rate = m_rateMin + (m_rateMax - m_rateMin) * (float)emitter.Random.NextDouble();
            m_carry += rate * elapsedTime;
            int count = (int)m_carry;
            m_carry -= count;
            return count;
        }
    }
}
