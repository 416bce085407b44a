using System;
using System.Collections.Generic;
using VideoTimeline.FlintSharp.Actions;
using VideoTimeline.FlintSharp.Counters;
using VideoTimeline.FlintSharp.Initializers;
using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Emitters
{
    /// <summary>
    /// Emitter, creates particles as its counter says, gives them the initializers' settings,
    /// applies its actions to every particle on each update and removes the dead ones.
    /// Its random numbers start from the same seed on every Start, so a run repeats exactly.
    /// </summary>
    public class Emitter
    {
        private const int Seed = 1;

        private ICounter m_counter;
        private List<Initializer> m_initializers = new List<Initializer>();
        private List<ParticleAction> m_actions = new List<ParticleAction>();
        private List<Particle> m_particles = new List<Particle>();
        private Random m_random = new Random(Seed);

        public ICounter Counter
        {
            get { return m_counter; }
            set { m_counter = value; }
        }

        /// <summary>
        /// The living particles.
        /// </summary>
        public List<Particle> Particles
        {
            get { return m_particles; }
        }

        /// <summary>
        /// The random numbers of the counter and the initializers.
        /// </summary>
        public Random Random
        {
            get { return m_random; }
        }

        public void AddInitializer(Initializer initializer)
        {
            m_initializers.Add(initializer);
        }

        public void AddAction(ParticleAction action)
        {
            m_actions.Add(action);
        }

        /// <summary>
        /// Start, empties the emitter and restarts its counter and its random numbers.
        /// </summary>
        public void Start()
        {
            m_particles.Clear();
            m_random = new Random(Seed);
            m_counter.Start();
        }

        /// <summary>
        /// RunAhead, advances the simulation as if the given seconds had passed, in updates of
        /// 1/frameRate second, drawing nothing.
        /// </summary>
        public void RunAhead(float seconds, float frameRate)
        {
            float step = 1 / frameRate;
            int steps = (int)(seconds * frameRate);
            for (int i = 0; i < steps; i++)
            {
                OnUpdateFrame(step);
            }
            OnUpdateFrame(seconds - steps * step);
        }

        /// <summary>
        /// OnUpdateFrame, advances the particles by elapsedTime seconds: the counter's new
        /// particles get the initializers, then every action updates every particle, then the
        /// dead ones are removed. Time does not run back: zero or negative elapsedTime changes
        /// nothing.
        /// </summary>
        public void OnUpdateFrame(float elapsedTime)
        {
            if (elapsedTime <= 0)
            {
                return;
            }
            int count = m_counter.UpdateCount(this, elapsedTime);
            for (int i = 0; i < count; i++)
            {
                Particle particle = new Particle();
                foreach (Initializer initializer in m_initializers)
                {
                    initializer.Initialize(this, particle);
                }
                m_particles.Add(particle);
            }
            foreach (Particle particle in m_particles)
            {
                foreach (ParticleAction action in m_actions)
                {
                    action.Update(this, particle, elapsedTime);
                }
            }
            m_particles.RemoveAll(p => p.IsDead);
        }
    }
}
