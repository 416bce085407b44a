using VideoTimeline.MemCad;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// A preview editor's document. This program edits its canvases in the main window only, so
    /// there is no preview document.
    /// </summary>
    public class CadPreviewHost
    {
        public MemoryCad CadPreviewEditor
        {
            get { return null; }
        }
    }
}
