using System;
using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Initializers
{
    /// <summary>
    /// ColorRotateInit, gives each new particle the full colour of a random hue between min and
    /// max degrees round the colour wheel (0 red, 120 green, 240 blue), keeping its opacity.
    /// </summary>
    public class ColorRotateInit : RangeInit
    {
        public ColorRotateInit(float minHue, float maxHue)
            : base(minHue, maxHue)
        {
        }

        protected override void Set(Particle particle, float value)
        {
            double h = ((value % 360) + 360) % 360 / 60;
            uint color = particle.Color & 0xFF000000;
            // Red, green and blue each fall and rise over the wheel, a third of a turn apart.
            for (int shift = 16, n = 5; shift >= 0; shift -= 8, n -= 2)
            {
                double k = (n + h) % 6;
                double level = 1 - Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1));
                color |= (uint)(level * 255 + 0.5) << shift;
            }
            particle.Color = color;
        }
    }
}
