using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    /// <summary>
    /// Picks a colour together with its alpha, which the system colour dialog leaves out.
    /// </summary>
    public class Frm_ColorEditor : XtraForm
    {
        #region Fields
        private readonly ColorEdit _ColorEdit = new ColorEdit { Bounds = new Rectangle(12, 12, 216, 24) };
        private readonly SpinEdit _AlphaEdit = new SpinEdit { Bounds = new Rectangle(80, 44, 60, 24) };
        #endregion

        #region Initialization
        public Frm_ColorEditor()
        {
            _AlphaEdit.Properties.MaxValue = 255;
            _AlphaEdit.Properties.IsFloatValue = false;
            Controls.AddRange(new Control[] { _ColorEdit, new Label { Text = "Alpha", Bounds = new Rectangle(12, 47, 60, 20) }, _AlphaEdit });
            DialogFrame.Apply(this, "Color", 240, 116);
        }
        #endregion

        #region Function
        /// <summary>
        /// Shows the dialog starting from initial.
        /// </summary>
        /// <returns>The colour chosen, or Color.Empty when the dialog is cancelled</returns>
        public Color EnterDialog(Color initial)
        {
            _ColorEdit.Color = initial;
            _AlphaEdit.Value = initial.A;
            if (ShowDialog() != DialogResult.OK)
                return Color.Empty;
            return Color.FromArgb((int)_AlphaEdit.Value, _ColorEdit.Color);
        }
        #endregion
    }
}
