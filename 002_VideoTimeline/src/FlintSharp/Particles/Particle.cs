namespace VideoTimeline.FlintSharp.Particles
{
    /// <summary>
    /// Particle, one element of an emitter: a position and a velocity in frame pixels (Y down,
    /// velocity in pixels per second), a scale and an ARGB colour. Once an action marks it dead
    /// the emitter removes it.
    /// </summary>
    public class Particle
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float VelocityX { get; set; }
        public float VelocityY { get; set; }
        public float Scale { get; set; } = 1;
        public uint Color { get; set; } = 0xFFFFFFFF;
        public bool IsDead { get; set; }
    }
}
