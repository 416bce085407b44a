// Stand-in for the Icm.MediaGis CAD engine: the map control that paints a document through its
// Grapher, keeps a selection and hands the mouse to the current action.
using System;
using System.Drawing;
using System.Windows.Forms;
using Icm.MediaGis.Core;

namespace Icm.MediaGis.WinForms
{
    public enum PrintMode { None }

    /// <summary>
    /// Paints the shapes of a document.
    /// </summary>
    public class GraphicMaster
    {
        /// <summary>
        /// Every live shape of the visible layers whose bounds meet visual, in layer and row
        /// order; selected shapes are drawn with ShapeDrawMode.Selected, the others with Screen.
        /// </summary>
        public void PaintShapes(RectReal visual, DataSource ds, Graphics g, Grapher grapher, Selection sel, PrintMode mode, object extra)
        {
            foreach (Layer layer in ds.Layers)
            {
                if (!layer.Visible)
                {
                    continue;
                }
                int selected = sel.IndexOf(layer);
                IShapeEnumerator shapes = layer.GetEnumerator();
                while (shapes.MoveNext())
                {
                    if (shapes.IsDeleted)
                    {
                        continue;
                    }
                    BaseShape shape = shapes.LoadShape();
                    if (Globals.IsRectVisible(shape.Bounds, visual))
                    {
                        Bitmap bitmap = null;
                        bool isSelected = selected >= 0 && sel[selected].IsSelected(shapes.Oid);
                        shape.Draw(grapher, ref bitmap, g, visual, null, isSelected ? ShapeDrawMode.Selected : ShapeDrawMode.Screen);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A control showing a DataSource; the mouse goes to the current action.
    /// </summary>
    public class BaseMapControl : UserControl
    {
        private DataSource _DataSource;
        private readonly Grapher _Grapher = new Grapher(96, 96);
        private readonly Selection _Selection = new Selection();
        private readonly GraphicMaster _GraphicMaster = new GraphicMaster();
        private readonly Commander _Commander = new Commander();
        private Action _CurrentAction;

        public BaseMapControl()
        {
            DoubleBuffered = true;
            _Grapher.SetViewPort(ClientSize);
        }

        public DataSource DataSource
        {
            get { return _DataSource; }
            set { _DataSource = value; _Selection.Clear(); OnSelectionChanged(); Repaint(); }
        }

        /// <summary>
        /// Raised when a new document clears the selection; code that changes Selection itself
        /// calls OnSelectionChanged.
        /// </summary>
        public event EventHandler SelectionChanged;

        public void OnSelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        public Grapher Grapher { get { return _Grapher; } }
        public Selection Selection { get { return _Selection; } }
        public GraphicMaster GraphicMaster { get { return _GraphicMaster; } }
        public Commander Commander { get { return _Commander; } }
        public Action CurrentAction { get { return _CurrentAction; } }

        public void Repaint()
        {
            Invalidate();
        }

        /// <summary>
        /// The action the map runs when no other does (null: none).
        /// </summary>
        public Action DefaultAction { get; set; }

        /// <summary>
        /// Raised before a command (an action other than the default one) starts; a handler
        /// refuses it by clearing Accept.
        /// </summary>
        public event EventHandler<BeforeCommandEventArgs> BeforeCommand;

        /// <summary>
        /// Finishes the current action and starts the given one (null: the default action); a
        /// refused command leaves the current action running.
        /// </summary>
        public void StartAction(Action action)
        {
            BeforeCommandEventArgs command = new BeforeCommandEventArgs();
            if (action != null && BeforeCommand != null)
            {
                BeforeCommand(this, command);
            }
            if (!command.Accept)
            {
                return;
            }
            Action old = _CurrentAction;
            _CurrentAction = null;
            if (old != null)
            {
                old.Finish();
            }
            _CurrentAction = action ?? DefaultAction;
            Cursor = Cursors.Default;
            if (_CurrentAction != null)
            {
                _CurrentAction.Map = this;
                _CurrentAction.Start(this);
            }
            Repaint();
        }

        /// <summary>
        /// An action that finishes by itself gives the map back to the default action.
        /// </summary>
        internal void EndAction(Action action)
        {
            if (_CurrentAction == action)
            {
                StartAction(null);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _Grapher.SetViewPort(ClientSize);
            Repaint();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Cad cad = _DataSource as Cad;
            e.Graphics.Clear(cad != null ? cad.MapControlColor : BackColor);
            RectReal visual = _Grapher.CurrentParams.VisualWindow;
            if (_DataSource != null)
            {
                _GraphicMaster.PaintShapes(visual, _DataSource, e.Graphics, _Grapher, _Selection, PrintMode.None, null);
            }
            if (_CurrentAction != null)
            {
                _CurrentAction.OnPaint(this, e.Graphics);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click takes the focus from a text box, as the keys then go to the map. The
            // commander follows the mouse before its handlers hear of it.
            Focus();
            PointReal world = _Grapher.PointToReal(e.Location);
            _Commander.AccuDraw.AccuOrigin = world;
            base.OnMouseDown(e);
            if (_CurrentAction != null)
            {
                _CurrentAction.OnMouseDown(this, e, world);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            PointReal world = _Grapher.PointToReal(e.Location);
            _Commander.AccuDraw.CurrentPoint = world;
            base.OnMouseMove(e);
            if (_CurrentAction != null)
            {
                _CurrentAction.OnMouseMove(this, e, world);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_CurrentAction != null)
            {
                _CurrentAction.OnMouseUp(this, e, _Grapher.PointToReal(e.Location));
            }
        }

        /// <summary>
        /// The last drawn live shape of a visible layer that holds the point (closed shapes) or
        /// passes within 3 pixels of it (open ones); false when there is none.
        /// </summary>
        public bool FindShapeAt(PointReal p, out Layer hitLayer, out int hitOid)
        {
            hitLayer = null;
            hitOid = 0;
            if (_DataSource == null)
            {
                return false;
            }
            double tolerance = Globals.Dist2D(_Grapher.PointToReal(Point.Empty), _Grapher.PointToReal(new Point(3, 0)));
            foreach (Layer layer in _DataSource.Layers)
            {
                if (!layer.Visible)
                {
                    continue;
                }
                IShapeEnumerator shapes = layer.GetEnumerator();
                while (shapes.MoveNext())
                {
                    double d = 0;
                    BaseShape s = shapes.IsDeleted ? null : shapes.LoadShape();
                    if (s != null && (s.IsClosed()
                        ? s.DrawPoints.PointInPolygon2D(p, out d, tolerance, s.TransformMatrix) >= -2
                        : s.DrawPoints.PointOnPolyLine2D(p, ref d, tolerance, s.TransformMatrix) >= -1))
                    {
                        hitLayer = layer;
                        hitOid = shapes.Oid;
                    }
                }
            }
            return hitLayer != null;
        }
    }
}
