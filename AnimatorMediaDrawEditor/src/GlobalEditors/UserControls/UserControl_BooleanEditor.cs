/*
 * A check box docked along the top of the control, showing a caption and a boolean. EnterControl
 * sets both the caption and the initial state, and IsChecked reads back the state the user has
 * left it in.
 */
using System.Windows.Forms;

namespace Animator.MediaDrawEditor.GlobalEditors.UserControls
{
    /// <summary>
    /// The editor of a boolean value: a check box with its caption.
    /// </summary>
    public class UserControl_BooleanEditor : UserControl
    {
        #region Fields
        private readonly CheckBox _CheckBox = new CheckBox { Dock = DockStyle.Top };
        #endregion

        #region Initialization
        public UserControl_BooleanEditor()
        {
            Controls.Add(_CheckBox);
        }
        #endregion

        #region Function
        public void EnterControl(string caption, bool value)
        {
            _CheckBox.Text = caption;
            _CheckBox.Checked = value;
        }

        public bool IsChecked
        {
            get { return _CheckBox.Checked; }
        }
        #endregion
    }
}
