using Icm.MediaGis.Core;

namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// The particle events. The clip keeps their instances from frame to frame while it plays
    /// sequentially, so their particles move on. Each subclass stores ParticleType with its own
    /// data.
    /// </summary>
    public abstract class EventBaseParticles : EventBase
    {
        private ParticleType _ParticleType;

        protected EventBaseParticles(Layer layer, int oid)
            : base(layer, oid)
        {
        }

        public ParticleType ParticleType { get { return _ParticleType; } set { _ParticleType = value; } }
    }
}
