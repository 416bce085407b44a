using System.Windows.Forms;

namespace Animator.MediaDrawEditor.GlobalEditors.UserControls
{
    /// <summary>
    /// The editor of a property value kept as text: one line.
    /// </summary>
    public class UserControl_Text : UserControl
    {
        #region Fields
        protected readonly TextBox _TextBox = new TextBox { Dock = DockStyle.Top };
        #endregion

        #region Initialization
        public UserControl_Text()
        {
            Controls.Add(_TextBox);
        }
        #endregion

        #region Function
        /// <summary>
        /// Shows the value to edit; null shows an empty box.
        /// </summary>
        public void EnterControl(string value)
        {
            _TextBox.Text = value;
        }

        /// <summary>
        /// The text as edited.
        /// </summary>
        public string Value
        {
            get { return _TextBox.Text; }
        }
        #endregion
    }
}
