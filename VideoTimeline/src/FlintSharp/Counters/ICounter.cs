using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// ICounter, tells an emitter how many particles to create.
    /// </summary>
    public interface ICounter
    {
        /// <summary>
        /// Start, forgets what earlier updates left over.
        /// </summary>
        void Start();

        /// <summary>
        /// UpdateCount, the number of new particles for the seconds elapsed.
        /// </summary>
        int UpdateCount(Emitter emitter, float elapsedTime);
    }
}
