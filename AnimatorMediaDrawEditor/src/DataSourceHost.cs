/*
 * Keeps one CadPreviewHost and one ImageFieldSource, each created once with the class, so every
 * caller of these getters gets the same instance.
 */
namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The documents the property grid offers besides the canvas.
    /// </summary>
    public static class DataSourceHost
    {
        private static readonly CadPreviewHost _GlobalCadPreview = new CadPreviewHost();
        /// <summary>
        /// ShapeEditor.AddRows reads this source's ImageFields each time it builds the full
        /// editor's rows.
        /// </summary>
        private static readonly ImageFieldSource _ImageFieldSource = new ImageFieldSource();

        public static CadPreviewHost GlobalCadPreview
        {
            get { return _GlobalCadPreview; }
        }

        public static ImageFieldSource ImageFieldSource
        {
            get { return _ImageFieldSource; }
        }
    }
}
