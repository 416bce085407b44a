using System.Collections.Generic;
using System.Drawing;
using VideoTimeline.FlintSharp.Emitters;
using VideoTimeline.FlintSharp.Initializers;
using VideoTimeline.FlintSharp.Particles;

namespace VideoTimeline.FlintSharp.Counters
{
    /// <summary>
    /// ImageCounter, breaks an image (in frame pixels) into blocks of step x step pixels: as the
    /// counter it emits one particle for each block whose middle pixel is not fully transparent,
    /// all at once on the first update; as an initializer it gives those particles, one after
    /// the other, the middle of their block and its colour. Add it as both.
    /// </summary>
    public class ImageCounter : Initializer, ICounter
    {
        private List<Particle> m_pixels = new List<Particle>();
        private bool m_emitted;
        private int m_next;

        public ImageCounter(Bitmap image, int step)
        {
            for (int y = step / 2; y < image.Height; y += step)
            {
                for (int x = step / 2; x < image.Width; x += step)
                {
                    Color c = image.GetPixel(x, y);
                    if (c.A != 0)
                    {
                        m_pixels.Add(new Particle { X = x, Y = y, Color = (uint)c.ToArgb() });
                    }
                }
            }
        }

        public void Start()
        {
            m_emitted = false;
            m_next = 0;
        }

        public int UpdateCount(Emitter emitter, float elapsedTime)
        {
            int count = m_emitted ? 0 : m_pixels.Count;
            m_emitted = true;
            return count;
        }

        public override void Initialize(Emitter emitter, Particle particle)
        {
            Particle pixel = m_pixels[m_next++];
            particle.X = pixel.X;
            particle.Y = pixel.Y;
            particle.Color = pixel.Color;
        }
    }
}
