using System;
using VideoTimeline.FlintSharp.Particles;
using VideoTimeline.FlintSharp.Emitters;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// ColorInit, gives each new particle a random colour on the way from color1 to color2
    /// (ARGB): one random share, applied to each channel, alpha included.
    /// </summary>
    public class ColorInit : Initializer
    {
        private uint m_color1;
        private uint m_color2;

        public ColorInit(uint color1, uint color2)
        {
            m_color1 = color1;
            m_color2 = color2;
        }

        public override void Initialize(Emitter emitter, Particle particle)
        {
            double t = emitter.Random.NextDouble();
            uint color = 0;
            for (int shift = 0; shift < 32; shift += 8)
            {
                double a = (m_color1 >> shift) & 0xFF;
                double b = (m_color2 >> shift) & 0xFF;
                color |= (uint)Math.Round(a + (b - a) * t) << shift;
            }
            particle.Color = color;
        }
    }
}
