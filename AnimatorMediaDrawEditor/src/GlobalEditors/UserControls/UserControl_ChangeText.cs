using System.Windows.Forms;

namespace Animator.MediaDrawEditor.GlobalEditors.UserControls
{
    /// <summary>
    /// The editor of the text a ChangeText event shows: several lines, possibly none.
    /// </summary>
    public class UserControl_ChangeText : UserControl_Text
    {
        #region Initialization
        public UserControl_ChangeText()
        {
            _TextBox.Multiline = true;
            _TextBox.AcceptsReturn = true;
            _TextBox.ScrollBars = ScrollBars.Vertical;
            _TextBox.Dock = DockStyle.Fill;
        }
        #endregion
    }
}
