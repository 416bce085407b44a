using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The frame of the editor's small dialogs: a fixed border, centred on the parent, with OK
    /// and Cancel at the bottom right closing it with their DialogResult.
    /// </summary>
    internal static class DialogFrame
    {
        public static void Apply(Form form, string caption, int width, int height)
        {
            SimpleButton ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(width - 168, height - 36, 75, 24) };
            SimpleButton cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(width - 87, height - 36, 75, 24) };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.ClientSize = new Size(width, height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = form.MinimizeBox = form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = caption;
        }
    }
}
