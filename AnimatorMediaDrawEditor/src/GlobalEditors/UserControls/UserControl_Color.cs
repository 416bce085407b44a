using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Animator.MediaDrawEditor.GlobalEditors.UserControls
{
    /// <summary>
    /// The colour editor: the colour is shown on a button that opens the colour dialog.
    /// </summary>
    public class UserControl_Color : UserControl
    {
        #region Fields
        private readonly ColorEdit _ColorEdit = new ColorEdit { Dock = DockStyle.Top, Height = 24 };
        #endregion

        #region Initialization
        public UserControl_Color()
        {
            Controls.Add(_ColorEdit);
        }
        #endregion

        #region Function
        public void EnterControl(Color color)
        {
            _ColorEdit.Color = color;
        }

        /// <summary>
        /// The colour as picked.
        /// </summary>
        public Color Color
        {
            get { return _ColorEdit.Color; }
        }
        #endregion
    }
}
