using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// TotalCounter, a counter told by the number of particles it has emitted in all by a time
    /// since Start: each update emits what that number has grown by.
    /// </summary>
    public abstract class TotalCounter : ICounter
    {
        private float m_time;
        private int m_emitted;

        public void Start()
        {
            m_time = 0;
            m_emitted = 0;
        }

        public int UpdateCount(Emitter emitter, float elapsedTime)
        {
            m_time += elapsedTime;
            int total = (int)Total(m_time);
            int count = total - m_emitted;
            m_emitted = total;
            return count;
        }

        /// <summary>
        /// Total, the particles emitted in all by the given seconds after Start (the first update
        /// comes after a time above zero).
        /// </summary>
        protected abstract double Total(float seconds);
    }
}
