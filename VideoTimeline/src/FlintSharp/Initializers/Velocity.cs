using System;
using System.Drawing;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Zones;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// Velocity, gives each new particle a velocity (pixels per second): a random point of a
    /// zone taken as the vector, or a random speed between min and max straight away from a
    /// centre (set the position first; a particle on the centre goes any way).
    /// </summary>
    public class Velocity : Initializer
    {
        private IZone m_zone;
        private PointF m_centre;
        private float m_min;
        private float m_max;

        public Velocity(IZone zone)
        {
            m_zone = zone;
        }

        public Velocity(PointF centre, float min, float max)
        {
            m_centre = centre;
            m_min = min;
            m_max = max;
        }

        public override void Initialize(Emitter emitter, Particle particle)
        {
            if (m_zone != null)
            {
                PointF v = m_zone.GetLocation(emitter.Random);
                particle.VelocityX = v.X;
                particle.VelocityY = v.Y;
                return;
            }
            double speed = m_min + (m_max - m_min) * emitter.Random.NextDouble();
            double a = Math.Atan2(particle.Y - m_centre.Y, particle.X - m_centre.X);
            if (particle.X == m_centre.X && particle.Y == m_centre.Y)
            {
                a = emitter.Random.NextDouble() * 2 * Math.PI;
            }
            particle.VelocityX = (float)(speed * Math.Cos(a));
            particle.VelocityY = (float)(speed * Math.Sin(a));
        }
    }
}
