using System.Drawing;
using System.Windows.Forms;

namespace Animator.MediaDrawEditor.AccuDraw
{
    /// <summary>
    /// The AccuDraw panel: the two values of the drawing frame (deltas, distance and angle, or a
    /// point), each with its label, its text and its lock.
    /// </summary>
    public class UserControl_AccuDraw : UserControl
    {
        #region Fields
        private readonly Label _LabelX = new Label { Bounds = new Rectangle(4, 7, 24, 20) };
        private readonly Label _LabelY = new Label { Bounds = new Rectangle(4, 35, 24, 20) };
        private readonly TextBox _X = new TextBox { Bounds = new Rectangle(30, 4, 90, 24) };
        private readonly TextBox _Y = new TextBox { Bounds = new Rectangle(30, 32, 90, 24) };
        private readonly CheckBox _DeltaXLocked = new CheckBox { Bounds = new Rectangle(126, 4, 20, 24) };
        private readonly CheckBox _DeltaYLocked = new CheckBox { Bounds = new Rectangle(126, 32, 20, 24) };
        #endregion

        #region Initialization
        public UserControl_AccuDraw()
        {
            Controls.AddRange(new Control[] { _LabelX, _X, _DeltaXLocked, _LabelY, _Y, _DeltaYLocked });
            Size = new Size(150, 60);
        }
        #endregion

        #region Properties
        /// <summary>
        /// True while the values are being filled in: the panel lays itself out once at the end.
        /// </summary>
        public bool InUpdate
        {
            set
            {
                if (value)
                    SuspendLayout();
                else
                    ResumeLayout();
            }
        }

        public string LabelX { set { _LabelX.Text = value; } }
        public string LabelY { set { _LabelY.Text = value; } }
        public string X { set { _X.Text = value; } }
        public string Y { set { _Y.Text = value; } }
        public bool DeltaXLocked { set { _DeltaXLocked.Checked = value; } }
        public bool DeltaYLocked { set { _DeltaYLocked.Checked = value; } }
        #endregion
    }
}
