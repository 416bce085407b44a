using System;
using System.Drawing;
using System.Windows.Forms;
using VideoTimeline.MediaDraw;
using VideoTimeline.MediaDraw.EventsDef;

namespace Animator.MediaDrawEditor.GlobalEditors.UserControls
{
    /// <summary>
    /// Picks the easing of an event: a drop-down list of the easing functions, with the chosen
    /// curve drawn below it (time to the right, position upwards).
    /// </summary>
    public class UserControl_Easing : UserControl
    {
        #region Fields
        private readonly ComboBox _ComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        #endregion

        #region Initialization
        public UserControl_Easing()
        {
            _ComboBox.Items.AddRange(Array.ConvertAll(Enum.GetNames(typeof(EasingFunction)), n => (object)n));
            _ComboBox.SelectedIndex = 0;
            _ComboBox.SelectedIndexChanged += (s, e) => Invalidate();
            Controls.Add(_ComboBox);
            DoubleBuffered = true;
            ResizeRedraw = true;
        }
        #endregion

        #region Function
        /// <summary>
        /// Shows the event's easing.
        /// </summary>
        public void EnterControl(EventBase ev)
        {
            _ComboBox.SelectedIndex = (int)ev.EasingFunction;
        }

        public EasingFunction SelectedEasing
        {
            get { return (EasingFunction)_ComboBox.SelectedIndex; }
        }

        /// <summary>
        /// The curve fills the area under the list, position 0 at its bottom and 1 at its top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = Rectangle.FromLTRB(4, _ComboBox.Bottom + 8, ClientSize.Width - 4, ClientSize.Height - 8);
            if (r.Width < 2 || r.Height < 2)
                return;
            PointF[] points = new PointF[r.Width];
            for (int x = 0; x < points.Length; x++)
            {
                double position = MediaGlobals.GetPositionFromTransition(SelectedEasing, x, 0.0, 1.0, points.Length - 1);
                points[x] = new PointF(r.Left + x, (float)(r.Bottom - position * r.Height));
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            e.Graphics.DrawLines(SystemPens.ControlText, points);
        }
        #endregion
    }
}
