using System.Drawing;
using VideoTimeline.MemCad;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The animator clip the main window edits, as MapContext.AnimatorItem gives it.
    /// </summary>
    public class AnimatorItemContext
    {
        private readonly MainForm _MainForm;

        internal AnimatorItemContext(MainForm mainForm)
        {
            _MainForm = mainForm;
        }

        /// <summary>
        /// The clip's canvas.
        /// </summary>
        public MemoryCad Instance
        {
            get { return _MainForm.AnimatorItem.Cad; }
        }

        /// <summary>
        /// The pen colour last given to a text shape in the property grid.
        /// </summary>
        public Color TextActionFontColor { get; set; }
    }
}
