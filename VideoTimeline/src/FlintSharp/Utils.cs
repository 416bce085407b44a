using System.Drawing;

namespace VideoTimeline.FlintSharp
{
    /// <summary>
    /// Utils, the settings shared by every emitter.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The frame size in pixels; particles live in the frame's pixels (Y down) and
        /// DeathOffScreen kills those that leave this size.
        /// </summary>
        public static SizeF ScreenSize { get; set; }

        /// <summary>
        /// Seconds since the event started, as of the last frame drawn.
        /// </summary>
        public static float RunningTime { get; set; }
    }
}
