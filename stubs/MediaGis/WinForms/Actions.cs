// Stand-in for the Icm.MediaGis CAD engine: mouse actions of the map control (the add-shape tool
// asks a text's text in a small box and groups the selected shapes), the command helper
// (AccuDraw) and command validation arguments.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Icm.MediaGis.Core;

namespace Icm.MediaGis.WinForms
{
    /// <summary>
    /// A mouse action on a map control, started by BaseMapControl.StartAction.
    /// </summary>
    public abstract class Action
    {
        /// <summary>
        /// The map the action runs on; null once finished.
        /// </summary>
        public BaseMapControl Map { get; internal set; }

        public virtual void Start(BaseMapControl map)
        {
        }

        /// <summary>
        /// Ends the action; the map then has no current action.
        /// </summary>
        public void Finish()
        {
            BaseMapControl map = Map;
            Map = null;
            if (map != null)
            {
                map.EndAction(this);
            }
        }

        public virtual void OnMouseDown(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
        }

        public virtual void OnMouseMove(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
        }

        public virtual void OnMouseUp(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
        }

        public virtual void OnPaint(BaseMapControl map, Graphics g)
        {
        }
    }

    public enum FrameStyle { Cartesian, Polar, FunctionCurve }

    /// <summary>
    /// AccuDraw: the distances of the mouse from an origin, as the map control updates them.
    /// </summary>
    public class AccuDrawInfo
    {
        public FrameStyle FrameStyle { get; set; }

        /// <summary>
        /// Where the mouse was last pressed.
        /// </summary>
        public PointReal AccuOrigin { get; internal set; }

        internal PointReal CurrentPoint { get; set; }
        public bool DeltaXLocked { get; set; }
        public bool DeltaYLocked { get; set; }

        /// <summary>
        /// From the origin to the mouse: dx and dy, or in the polar frame the distance and the
        /// angle in radians.
        /// </summary>
        public void CurrentDimensions(ref double x, ref double y)
        {
            if (FrameStyle == FrameStyle.Polar)
            {
                x = Globals.Dist2D(AccuOrigin, CurrentPoint);
                y = Globals.Angle2D(AccuOrigin, CurrentPoint);
            }
            else
            {
                x = CurrentPoint.X - AccuOrigin.X;
                y = CurrentPoint.Y - AccuOrigin.Y;
            }
        }
    }

    public class Commander
    {
        private readonly AccuDrawInfo _AccuDraw = new AccuDrawInfo();

        public AccuDrawInfo AccuDraw { get { return _AccuDraw; } }
    }

    /// <summary>
    /// Lets a validator refuse a command, with a message.
    /// </summary>
    public class BeforeCommandEventArgs : EventArgs
    {
        public bool Accept { get; set; } = true;
        public string ErrorMessage { get; set; }
    }
}

namespace Icm.MediaGis.WinForms.Actions
{
    /// <summary>
    /// The user presses and drags a rectangle; Shape is fitted into it and added to the current
    /// layer of the map's document (raising AfterInsertShape), and the action finishes. A text is
    /// added once its text is entered, a group holding the selected shapes (none: no group).
    /// </summary>
    public class AddShapeAction : Icm.MediaGis.WinForms.Action
    {
        private bool _Dragging;
        private PointReal _From, _To;

        public BaseShape Shape { get; set; }

        public override void Start(BaseMapControl map)
        {
            map.Cursor = Cursors.Cross;
        }

        public override void OnMouseDown(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
            if (e.Button == MouseButtons.Left)
            {
                _Dragging = true;
                _From = _To = world;
            }
        }

        public override void OnMouseMove(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
            if (_Dragging)
            {
                _To = world;
                map.Repaint();
            }
        }

        public override void OnMouseUp(BaseMapControl map, MouseEventArgs e, PointReal world)
        {
            if (!_Dragging)
            {
                return;
            }
            _Dragging = false;
            RectReal r = Globals.ReorderRect2D(new RectReal(_From, world));
            if (r.IsEmpty())
            {
                map.Repaint();
                return;
            }
            GroupShape group = Shape as GroupShape;
            TextShape text = Shape as TextShape;
            if (group != null)
            {
                Group(map, group);
            }
            else
            {
                Fit(Shape, r);
            }
            if (group != null ? group.Shapes.Count > 0 : text == null || AskText(map, text))
            {
                map.DataSource.CurrentLayer().AddShape(Shape);
            }
            Finish();
        }

        /// <summary>
        /// Scales and moves the points onto r; a text takes r as its box (its top-left corner,
        /// width and height); a shape without extent gets r's corners: when it is closed and
        /// has no points all four, clockwise on screen from the top-left one (and that one again
        /// when it was built for five points), else the lower and upper one.
        /// </summary>
        private static void Fit(BaseShape shape, RectReal r)
        {
            RectReal b = shape.Points.Bounds;
            TextShape text = shape as TextShape;
            if (text != null)
            {
                text.Points[0] = new PointReal(r.Xmin, r.Ymax);
                text.Width = r.Width;
                text.Height = r.Height;
                return;
            }
            if (shape.Points.Count < 2 || b.IsEmpty())
            {
                bool corners = shape.Points.Count == 0 && shape.IsClosed();
                shape.Points.BeginUpdate();
                shape.Points.Clear();
                if (corners)
                {
                    // From the top-left, which the top-left of a picture warped onto them takes.
                    shape.Points.Add(new PointReal(r.Xmin, r.Ymax));
                    shape.Points.Add(r.Emax);
                    shape.Points.Add(new PointReal(r.Xmax, r.Ymin));
                    shape.Points.Add(r.Emin);
                    if (shape.NumPoints == 5)
                    {
                        shape.Points.Add(shape.Points[0]);
                    }
                }
                else
                {
                    shape.Points.Add(r.Emin);
                    shape.Points.Add(r.Emax);
                }
                shape.Points.EndUpdate();
                return;
            }
            shape.MatrixTransform(MatrixReal.Translate2D(r.Xmin - b.Xmin, r.Ymin - b.Ymin));
            shape.MatrixTransform(MatrixReal.Scale2D(r.Width / b.Width, r.Height / b.Height, r.Emin));
            shape.ApplyTransform(null);
        }

        /// <summary>
        /// As the engine's grouping: the selected shapes leave their layers, in drawing order,
        /// and become the group's members; the selection is then empty.
        /// </summary>
        private static void Group(BaseMapControl map, GroupShape group)
        {
            foreach (SelectionLayer selected in map.Selection)
            {
                foreach (int oid in selected.Layer.GetOidsInDrawOrder().FindAll(selected.IsSelected))
                {
                    group.Shapes.Add(selected.Layer.LoadShape(oid));
                    selected.Layer.DeleteShape(oid);
                }
            }
            group.UpdateBounds();
            map.Selection.Clear();
            map.OnSelectionChanged();
        }

        /// <summary>
        /// As the engine's add-text tool: asks for the text in a small box; false when cancelled.
        /// </summary>
        private static bool AskText(BaseMapControl map, TextShape text)
        {
            using (Form form = new Form { Text = "Text", ClientSize = new Size(300, 70), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                TextBox box = new TextBox { Bounds = new Rectangle(10, 10, 280, 20) };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(130, 40, 75, 23) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(215, 40, 75, 23) };
                form.Controls.AddRange(new Control[] { box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(map) != DialogResult.OK)
                {
                    return false;
                }
                text.Text = box.Text;
                return true;
            }
        }

        public override void OnPaint(BaseMapControl map, Graphics g)
        {
            if (_Dragging)
            {
                using (Pen pen = new Pen(Globals.Preferences.RubberColor) { DashStyle = DashStyle.Dash })
                {
                    g.DrawRectangle(pen, map.Grapher.RealToRect(Globals.ReorderRect2D(new RectReal(_From, _To))));
                }
            }
        }
    }
}
