using VideoTimeline;

namespace Animator.MediaDrawEditor.Actions
{
    /// <summary>
    /// Whether a drawing command may start on the timeline's canvas.
    /// </summary>
    public static class CommandValidator
    {
        /// <summary>
        /// A command needs an open timeline document and a canvas whose document has a current
        /// layer, where the new shapes go.
        /// </summary>
        public static bool CanStartCommand(TracksSource tracksSource)
        {
            return tracksSource.IsOpened && tracksSource.MapControls[0].MapControl.DataSource.CurrentLayer() != null;
        }
    }
}
