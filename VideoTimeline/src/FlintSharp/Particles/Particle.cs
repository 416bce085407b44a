namespace VideoTimeline.FlintSharp.Particles
{
    /// <summary>
    /// Particle, one element of an emitter: a position and a velocity in frame pixels (Y down,
    /// velocity in pixels per second), a scale, an ARGB colour and a rotation (degrees, clockwise
    /// on the frame, turning at AngularVelocity degrees per second). Age counts its seconds; the
    /// Age action kills it once they reach its Lifetime (0: it lives on). Once an action marks it
    /// dead the emitter removes it.
    /// </summary>
    public class Particle
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float VelocityX { get; set; }
        public float VelocityY { get; set; }
        public float Scale { get; set; } = 1;
        public uint Color { get; set; } = 0xFFFFFFFF;
        public float Rotation { get; set; }
        public float AngularVelocity { get; set; }
        public float Age { get; set; }
        public float Lifetime { get; set; }
        public bool IsDead { get; set; }
    }
}
