using System;

namespace VideoTimeline.Engine
{
    /// <summary>
    /// Switches for the FindTrackItem searches; none changes the search yet.
    /// </summary>
    [Flags]
    public enum FindOptions
    {
        None = 0
    }
}
