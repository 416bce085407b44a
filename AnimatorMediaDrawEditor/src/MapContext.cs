using System.Resources;
using Icm.MediaGis.Core;
using VideoTimeline;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The running editor as its commands, grids and dialogs reach it: the main window, its
    /// canvas (the edited clip's document), its layers list and the timeline document. The main
    /// window sets Current when it is built.
    /// </summary>
    public class MapContext
    {
        private static MapContext _Current;
        private readonly MainForm _MainForm;
        private readonly DrawEditorControl _DrawEditorControl;
        private readonly LayersControl _LayersControl;
        private readonly AnimatorItemContext _AnimatorItem;

        internal MapContext(MainForm mainForm, DrawEditorControl drawEditorControl, LayersControl layersControl)
        {
            _MainForm = mainForm;
            _DrawEditorControl = drawEditorControl;
            _LayersControl = layersControl;
            _AnimatorItem = new AnimatorItemContext(mainForm);
        }

        #region Static members

        public static MapContext Current
        {
            get { return _Current; }
            internal set { _Current = value; }
        }

        /// <summary>
        /// The animator clip being edited; null when there is none.
        /// </summary>
        public static AnimatorItemContext AnimatorItem
        {
            get { return _Current._MainForm.AnimatorItem != null ? _Current._AnimatorItem : null; }
        }

        public static DrawEditorControl ActiveMap
        {
            get { return _Current._DrawEditorControl; }
        }

        /// <summary>
        /// The open form entering the points of a new shape; null when none is open.
        /// </summary>
        public static Miscel.Frm_AddPolyShape AddPolyShapeForm { get; internal set; }

        /// <summary>
        /// The editor's messages (Strings.resx).
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get { return Strings.ResourceManager; }
        }

        #endregion

        #region Instance members

        public MainForm MainForm
        {
            get { return _MainForm; }
        }

        public DrawEditorControl DrawEditorControl
        {
            get { return _DrawEditorControl; }
        }

        public LayersControl LayersControl
        {
            get { return _LayersControl; }
        }

        /// <summary>
        /// The document the canvas edits.
        /// </summary>
        public Cad Cad
        {
            get { return _DrawEditorControl.DataSource as Cad; }
        }

        /// <summary>
        /// The document holding the animation paths: the paths are drawn on the canvas itself.
        /// </summary>
        public DataSource ActorsDataSource
        {
            get { return _DrawEditorControl.DataSource; }
        }

        /// <summary>
        /// The timeline document, the one the canvas's ruler shows.
        /// </summary>
        public TracksSource TracksSource
        {
            get { return _DrawEditorControl.TimelineRuler.TrackControl.TracksSource; }
        }

        #endregion
    }
}
