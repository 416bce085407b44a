/*
 * Identifies particle initializer kinds for alpha, color, lifetime, position, rotation, scale and
 * velocity; values run from AlphaInit as 0 to Velocity as 10.
 */
namespace VideoTimeline.MediaDraw.CustomParticles
{
    public enum InitializerId
    {
        AlphaInit,
        ColorInit,
        ColorRotateInit,
        Lifetime,
        Position,
        PositionAbsolute,
        RotateVelocity,
        Rotation,
        RotationAbsolute,
        ScaleInit,
        Velocity,

    }
}
