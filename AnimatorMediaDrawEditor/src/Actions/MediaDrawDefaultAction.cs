using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms;

namespace Animator.MediaDrawEditor.Actions
{
    /// <summary>
    /// The canvas's default action. A left click selects the shape under the mouse (with Shift it
    /// is added to the selection; a click on no shape clears it), and dragging a selected shape
    /// moves every selected shape, recorded in the canvas's undo history. The sizer frames the
    /// selected shapes, with a handle at each corner, and follows them while they are dragged.
    /// </summary>
    public class MediaDrawDefaultAction : Icm.MediaGis.WinForms.Action
    {
        private const int HandleSize = 6;
        private bool _ShowingSizer = true;
        private bool _Moving;
        private PointReal _From;
        private PointReal _To;

        #region Sizer

        /// <summary>
        /// Whether the sizer is drawn.
        /// </summary>
        public bool ShowingSizer
        {
            set { _ShowingSizer = value; }
        }

        /// <summary>
        /// Shows the sizer again, round the selected shapes as they are now.
        /// </summary>
        public void UpdateSizerPos()
        {
            _ShowingSizer = true;
            Map.Repaint();
        }

        /// <summary>
        /// The sizer is drawn round the selection at every paint, so it follows every change of
        /// the selection or of the selected shapes.
        /// </summary>
        public override void OnPaint(BaseMapControl map, Graphics g)
        {
            RectReal sizer = RectReal.Invalid;
            foreach (SelectionLayer selected in map.Selection)
            {
                foreach (int oid in selected.SelectedOids)
                {
                    BaseShape shape = selected.Layer.LoadShape(oid);
                    if (shape != null)
                    {
                        Globals.MinBound(ref sizer.Emin, shape.Bounds.Emin);
                        Globals.MaxBound(ref sizer.Emax, shape.Bounds.Emax);
                    }
                }
            }
            if (!_ShowingSizer || sizer.Width < 0)
            {
                return;
            }
            Rectangle frame = map.Grapher.RealToRect(new RectReal(sizer.Xmin + _To.X - _From.X, sizer.Ymin + _To.Y - _From.Y, sizer.Xmax + _To.X - _From.X, sizer.Ymax + _To.Y - _From.Y));
            using (Pen pen = new Pen(Globals.Preferences.RubberColor) { DashStyle = DashStyle.Dash })
            using (Brush brush = new SolidBrush(Globals.Preferences.RubberColor))
            {
                g.DrawRectangle(pen, frame);
                foreach (Point corner in new[] { frame.Location, new Point(frame.Right, frame.Top), new Point(frame.Right, frame.Bottom), new Point(frame.Left, frame.Bottom) })
                {
                    g.FillRectangle(brush, corner.X - HandleSize / 2, corner.Y - HandleSize / 2, HandleSize, HandleSize);
                }
            }
        }

        #endregion

        #region Mouse

        public override void Start(BaseMapControl map)
        {
            _Moving = false;
            _From = _To = PointReal.Empty;
        }

        /// <summary>
        /// A press on a selected shape keeps the selection, so the whole selection is dragged.
        /// </summary>
        public override void OnMouseDown(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            Layer layer;
            int oid;
            _Moving = map.FindShapeAt(world, out layer, out oid);
            int index = _Moving ? map.Selection.IndexOf(layer) : -1;
            if (index < 0 || !map.Selection[index].IsSelected(oid))
            {
                if ((Control.ModifierKeys & Keys.Shift) == 0)
                {
                    map.Selection.Clear();
                }
                if (_Moving)
                {
                    map.Selection.Add(layer, oid);
                }
                map.OnSelectionChanged();
            }
            _From = _To = world;
            map.Repaint();
        }

        public override void OnMouseMove(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
            if (_Moving)
            {
                _To = world;
                map.Repaint();
            }
        }

        public override void OnMouseUp(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
            if (!_Moving)
            {
                return;
            }
            _Moving = false;
            double dx = world.X - _From.X, dy = world.Y - _From.Y;
            _From = _To = PointReal.Empty;
            if (dx != 0 || dy != 0)
            {
                MoveSelection((DrawEditorControl)map, dx, dy);
            }
        }

        /// <summary>
        /// Moves the selected shapes by dx, dy as one undo group.
        /// </summary>
        private void MoveSelection(DrawEditorControl canvas, double dx, double dy)
        {
            canvas.Undo.BeginUndo(UndoAction.Move);
            foreach (SelectionLayer selected in canvas.Selection)
            {
                foreach (int oid in selected.SelectedOids)
                {
                    BaseShape shape = selected.Layer.LoadShape(oid);
                    canvas.Undo.AddUndo(selected.Layer, oid, UndoAction.Move);
                    shape.MatrixTransform(MatrixReal.Translate2D(dx, dy));
                    shape.ApplyTransform(canvas.Grapher);
                    selected.Layer.UpdateShape(oid, shape);
                }
            }
            canvas.Undo.EndUndo();
            canvas.RepaintAll();
        }

        #endregion
    }
}
