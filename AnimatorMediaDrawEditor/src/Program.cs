using System;
using System.Windows.Forms;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The program's start: creates the editor's main window and runs it.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(CreateMainForm());
        }

        /// <summary>
        /// Builds the main window as the start shows it, once the media shapes and events are
        /// registered after the engine's own shapes (the registry order is stored in documents).
        /// </summary>
        public static MainForm CreateMainForm()
        {
            VideoTimeline.MediaDraw.MediaGlobals.RegisterMediaShapes();
            return new MainForm();
        }
    }
}
