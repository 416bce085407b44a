using System;
using System.Drawing;
using System.Windows.Forms;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms;
using Animator.MediaDrawEditor.Actions;
using VideoTimeline;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The canvas: edits the document of the animator clip (Edit), showing the movie frame of the
    /// timeline its ruler belongs to. The view is painted into DoubleBuffer, then onto the
    /// screen. CanvasChanged tells of shapes added, deleted or changed through it. With no other
    /// action running, the mouse selects and moves shapes (MediaDrawDefaultAction).
    /// </summary>
    public class DrawEditorControl : BaseMapControl
    {
        private readonly TimelineRuler _TimelineRuler;
        private Bitmap _DoubleBuffer;
        private UndoStack _Undo;

        public DrawEditorControl(TimelineRuler timelineRuler)
        {
            _TimelineRuler = timelineRuler;
            _Undo = new UndoStack(this);
            Grapher.PreserveAspectRatio = true;
            DefaultAction = new MediaDrawDefaultAction();
        }

        public event EventHandler CanvasChanged;

        #region Properties

        public TimelineRuler TimelineRuler
        {
            get { return _TimelineRuler; }
        }

        public DataSource Data
        {
            get { return DataSource; }
        }

        /// <summary>
        /// The history of the edited document; a new one for each document.
        /// </summary>
        public UndoStack Undo
        {
            get { return _Undo; }
        }

        public EditingMode EditingMode
        {
            get { return EditingMode.Frame; }
        }

        /// <summary>
        /// The view as last painted, at the control's size.
        /// </summary>
        public Bitmap DoubleBuffer
        {
            get
            {
                Size size = new Size(Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1));
                if (_DoubleBuffer == null || _DoubleBuffer.Size != size)
                {
                    if (_DoubleBuffer != null)
                    {
                        _DoubleBuffer.Dispose();
                    }
                    _DoubleBuffer = new Bitmap(size.Width, size.Height);
                }
                return _DoubleBuffer;
            }
        }

        #endregion

        #region Editing

        /// <summary>
        /// Shows the document and follows the shapes inserted into it; the undo history of the
        /// document before is dropped.
        /// </summary>
        public void Edit(Cad canvas)
        {
            Cad old = DataSource as Cad;
            if (old != null)
            {
                old.AfterInsertShape -= Canvas_AfterInsertShape;
            }
            canvas.AfterInsertShape += Canvas_AfterInsertShape;
            _Undo = new UndoStack(this);
            DataSource = canvas;
            Clear();
            ShowFrame();
        }

        /// <summary>
        /// Adds the shape to the layer of that name (ignoring case); returns its oid, or 0 when
        /// there is no such layer.
        /// </summary>
        public int AddShape(string layerName, BaseShape shape)
        {
            Layer layer = DataSource.Layers.Find(l => string.Equals(l.Name, layerName, StringComparison.OrdinalIgnoreCase));
            return layer != null ? layer.AddShape(shape) : 0;
        }

        /// <summary>
        /// Deletes the selected shapes; the selection is then empty.
        /// </summary>
        public void DeleteSelection()
        {
            foreach (SelectionLayer selected in Selection)
            {
                foreach (int oid in selected.SelectedOids)
                {
                    selected.Layer.DeleteShape(oid);
                }
            }
            Selection.Clear();
            OnSelectionChanged();
            RepaintAll();
        }

        /// <summary>
        /// Draws the shape as the view shows it.
        /// </summary>
        public void DrawShape(Graphics g, BaseShape shape, ShapeDrawMode mode)
        {
            Bitmap bitmap = null;
            shape.Draw(Grapher, ref bitmap, g, Grapher.CurrentParams.VisualWindow, null, mode);
        }

        /// <summary>
        /// Ends the current action and starts the default one, which selects and moves shapes;
        /// the selection stays.
        /// </summary>
        public void Clear()
        {
            StartAction(null);
        }

        /// <summary>
        /// The document has changed: repaints it here and tells CanvasChanged.
        /// </summary>
        public void RepaintAll()
        {
            Repaint();
            if (CanvasChanged != null)
            {
                CanvasChanged(this, EventArgs.Empty);
            }
        }

        public void RefreshAll()
        {
            Refresh();
        }

        private void Canvas_AfterInsertShape(object sender, ShapeEventArgs e)
        {
            RepaintAll();
        }

        #endregion

        #region View

        /// <summary>
        /// Shows the whole movie frame, from (0,0) to its width and height.
        /// </summary>
        private void ShowFrame()
        {
            TracksSource tracks = _TimelineRuler.TrackControl.TracksSource;
            Grapher.SetViewTo(new RectReal(0, 0, tracks.Width, tracks.Height));
            Repaint();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_TimelineRuler != null)
            {
                ShowFrame();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Graphics g = Graphics.FromImage(DoubleBuffer))
            {
                base.OnPaint(new PaintEventArgs(g, ClientRectangle));
            }
            e.Graphics.DrawImageUnscaled(_DoubleBuffer, 0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _DoubleBuffer != null)
            {
                _DoubleBuffer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
