/*
 * Lets the user choose which layers of the current canvas are visible. EnterDialog fills the check
 * list from the canvas's layers in order, checking each one whose Visible flag is set. It shows
 * the form modally over the canvas's parent form. Only on OK does it copy each check back to the
 * layer at the same index and repaint the canvas.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Icm.MediaGis.Core;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    /// <summary>
    /// The layer filter: the canvas's layers, each checked when it is shown. OK shows the checked
    /// layers and hides the others.
    /// </summary>
    public class Frm_SelectLayerFilter : XtraForm
    {
        #region Fields
        private readonly CheckedListBox _Layers = new CheckedListBox { Bounds = new Rectangle(12, 12, 216, 160), IntegralHeight = false, CheckOnClick = true };
        #endregion

        #region Initialization
        public Frm_SelectLayerFilter()
        {
            Controls.Add(_Layers);
            DialogFrame.Apply(this, Support.ShapeEditorHelpers.GetLocalizedText("Layer_Filter"), 240, 220);
        }
        #endregion

        #region Function
        public void EnterDialog()
        {
            DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
            foreach (Layer layer in canvas.DataSource.Layers)
                _Layers.Items.Add(layer.Name, layer.Visible);
            if (ShowDialog(Support.ShapeEditorHelpers.FindParentForm(canvas)) != DialogResult.OK)
                return;
            // Item i was added from layer i, so the indexes match. Items are appended and never
            // cleared, so the match holds only on a form's first call, and only if the layer list
            // does not change while the dialog is open.
            for (int i = 0; i < _Layers.Items.Count; i++)
                canvas.DataSource.Layers[i].Visible = _Layers.GetItemChecked(i);
            canvas.RepaintAll();
        }
        #endregion
    }
}
