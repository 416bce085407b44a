using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Actions
{
    /// <summary>
    /// Drag, This action decreases the velocity on each axis over time based on the drag amount.
    /// 
    /// The factor by which the particle's velocity decreases every second is calculated using this formula:
    /// 
    /// 1 - (Drag * secondsElapsed) = velocityDecrease
    /// 
    /// If the particle's acceleration is zero, a Drag of zero means the particle's velocity will not diminish; 
    /// a drag of 0.1 means it will diminish by 10 percent every second.
    /// 
    /// The Drag action works much like the MinVelocity action in that it decreases the particle's velocity. 
    /// But MinVelocity stops decreasing the velocity once it reaches its limit.
    /// 
    /// values of drag should be between 0 and 1
    /// </summary>
	public class LinearDrag : ParticleAction
	{
        private float m_drag;

        /// <summary>
        /// Create, the Drag action
        /// </summary>
        /// <param name="drag">the drag</param>
        public LinearDrag(float drag)
        {
			m_drag = drag;
		}

        /// <summary>
        /// Drag value 
        /// values of drag should be between 0 and 1
        /// </summary>
        public float Drag
        {
            get { return m_drag; }
            set { m_drag = value; }
        }

        /// <summary>
        /// Update, method is used to reduce the velocity of a particle given.
        /// </summary>
        /// <param name="emitter">Emitter object to apply update.</param>
        /// <param name="particle">Particle object to apply the update on.</param>
		public override void Update(Emitter emitter, Particle particle, float elapsedTime)
		{
		    // Linear approximation per update: drag 0.1 over 0.5 seconds gives factor 0.95. A
		    // negative drag gives a factor above 1 and speeds particles up.
		    float factor = 1 - m_drag * elapsedTime;

		    // When drag times elapsed time exceeds 1, for example drag 0.5 over 3 seconds, the
		    // particle stops instead of reversing direction.
		    if (factor < 0) {
		        particle.VelocityX = 0;
		        particle.VelocityY = 0;
		        return;
		    }

			particle.VelocityX *= factor;
			particle.VelocityY *= factor;
		}
	}
}
