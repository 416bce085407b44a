using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Icm.MediaGis.Core;
using Icm.MediaGis.WinForms;
using VideoTimeline;

namespace Animator.MediaDrawEditor.Miscel
{
    /// <summary>
    /// Enters the points of a new polyline, polygon, animation path or guide: each click on the
    /// canvas adds one, and so does Add with the X and Y typed; the list shows them in order, the
    /// canvas draws the line through them, and Remove takes the chosen one out. OK adds the shape,
    /// of ShapeType, to the canvas's current layer. The form is modeless and only one is open at a
    /// time: MapContext.AddPolyShapeForm holds it until it closes.
    /// </summary>
    public class Frm_AddPolyShape : XtraForm
    {
        #region Fields
        private readonly ListBoxControl _Points = new ListBoxControl { Bounds = new Rectangle(12, 12, 150, 150), IntegralHeight = false };
        private readonly SpinEdit _X = new SpinEdit { Bounds = new Rectangle(196, 12, 80, 24) };
        private readonly SpinEdit _Y = new SpinEdit { Bounds = new Rectangle(196, 42, 80, 24) };
        private TracksSource _TracksSource;
        private Type _ShapeType;
        private PointsAction _Action;
        #endregion

        #region Initialization
        /// <summary>
        /// The form open before, if any, is closed.
        /// </summary>
        public Frm_AddPolyShape()
        {
            _X.Properties.IsFloatValue = _Y.Properties.IsFloatValue = true;
            SimpleButton add = new SimpleButton { Text = "Add", Bounds = new Rectangle(196, 72, 80, 24) };
            SimpleButton remove = new SimpleButton { Text = "Remove", Bounds = new Rectangle(196, 102, 80, 24) };
            SimpleButton ok = new SimpleButton { Text = "OK", Bounds = new Rectangle(120, 174, 75, 24) };
            SimpleButton cancel = new SimpleButton { Text = "Cancel", Bounds = new Rectangle(201, 174, 75, 24) };
            add.Click += (s, e) => AddPoint(new PointReal((double)_X.Value, (double)_Y.Value));
            remove.Click += (s, e) => RemovePoint();
            ok.Click += (s, e) => AddShape();
            cancel.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { _Points, new Label { Text = "X", Bounds = new Rectangle(176, 15, 18, 20) }, _X,
                new Label { Text = "Y", Bounds = new Rectangle(176, 45, 18, 20) }, _Y, add, remove, ok, cancel });
            CancelButton = cancel;
            ClientSize = new Size(288, 210);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            if (MapContext.AddPolyShapeForm != null)
                MapContext.AddPolyShapeForm.Close();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The kind of shape whose points are entered.
        /// </summary>
        public Type ShapeType
        {
            get { return _ShapeType; }
        }

        private BaseMapControl Canvas
        {
            get { return _TracksSource.MapControls[0].MapControl; }
        }
        #endregion

        #region Function
        /// <summary>
        /// Shows the form, modeless, and lets the canvas's clicks add points.
        /// </summary>
        public void EnterDialog(TracksSource tracksSource, Type shapeType)
        {
            _TracksSource = tracksSource;
            _ShapeType = shapeType;
            Text = Globals.RegisteredShapes[Globals.GetShapeIndex(shapeType)].Name;
            _Action = new PointsAction(this);
            tracksSource.Push(_Action, true, Text, string.Empty);
            Show();
        }

        private void AddPoint(PointReal point)
        {
            _Points.Items.Add(point);
            Canvas.Repaint();
        }

        private void RemovePoint()
        {
            if (_Points.SelectedIndex >= 0)
            {
                _Points.Items.RemoveAt(_Points.SelectedIndex);
                Canvas.Repaint();
            }
        }

        /// <summary>
        /// A polygon needs three points, an open line two; with fewer nothing is added.
        /// </summary>
        private void AddShape()
        {
            BaseShape shape = Globals.CreateShape(Globals.GetShapeIndex(_ShapeType), _Points.Items.Count);
            Layer layer = Canvas.DataSource.CurrentLayer();
            if (_Points.Items.Count < (shape.IsClosed() ? 3 : 2) || layer == null)
                return;
            shape.Points.BeginUpdate();
            foreach (PointReal point in _Points.Items)
                shape.Points.Add(point);
            shape.Points.EndUpdate();
            layer.AddShape(shape);
            Close();
        }

        /// <summary>
        /// Once closed the form is no longer the open one, and the canvas goes back to its default
        /// action.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (MapContext.AddPolyShapeForm == this)
                MapContext.AddPolyShapeForm = null;
            _Action.Finish();
            base.OnFormClosed(e);
        }
        #endregion

        /// <summary>
        /// On the canvas: a left click adds its point to the form; the line through the points is
        /// drawn.
        /// </summary>
        private class PointsAction : Icm.MediaGis.WinForms.Action
        {
            private readonly Frm_AddPolyShape _Form;

            public PointsAction(Frm_AddPolyShape form)
            {
                _Form = form;
            }

            public override void Start(BaseMapControl map)
            {
                map.Cursor = Cursors.Cross;
            }

            public override void OnMouseDown(BaseMapControl map, MouseEventArgs e, PointReal world)
            {
                if (e.Button == MouseButtons.Left)
                    _Form.AddPoint(world);
            }

            public override void OnPaint(BaseMapControl map, Graphics g)
            {
                if (_Form._Points.Items.Count < 2)
                    return;
                PointF[] points = new PointF[_Form._Points.Items.Count];
                for (int i = 0; i < points.Length; i++)
                    points[i] = map.Grapher.RealToPointF((PointReal)_Form._Points.Items[i]);
                using (Pen pen = new Pen(Globals.Preferences.RubberColor))
                    g.DrawLines(pen, points);
            }
        }
    }
}
