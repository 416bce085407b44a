namespace VideoTimeline.MediaDraw.EventsDef
{
    /// <summary>
    /// How an event's position runs from 0 to 1 over its duration
    /// (MediaGlobals.GetPositionFromTransition). The value is stored as a byte, and LinearTween
    /// comes first so that the default is linear.
    /// </summary>
    public enum EasingFunction
    {
        LinearTween,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInQuart,
        EaseOutQuart,
        EaseInOutQuart,
        EaseInQuintic,
        EaseOutQuintic,
        EaseInOutQuintic,
        EaseInSine,
        EaseOutSine,
        EaseInOutSine,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutExpo,
        EaseInCirc,
        EaseOutCirc,
        EaseInOutCirc,
        Bounce,
        Back,
        Elastic,
        Reverse,
        Flicker,
        Wobble,
        Spring,
    }
}
