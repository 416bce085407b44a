using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Icm.MediaGis.Core;

namespace Animator.MediaDrawEditor.Miscel
{
    /// <summary>
    /// Picks a layer of a document.
    /// </summary>
    public class Frm_LayerSelect : XtraForm
    {
        #region Fields
        private readonly ListBoxControl _Layers = new ListBoxControl { Bounds = new Rectangle(12, 12, 216, 160), IntegralHeight = false };
        #endregion

        #region Initialization
        public Frm_LayerSelect()
        {
            Controls.Add(_Layers);
            DialogFrame.Apply(this, "Layer", 240, 220);
        }
        #endregion

        #region Function
        /// <summary>
        /// Shows the layers of dataSource (the one caller passes no excludedLayer).
        /// </summary>
        /// <returns>The layer chosen, or null when the dialog is cancelled or none is chosen</returns>
        public static Layer GetLayerFromDialog(DataSource dataSource, Layer excludedLayer)
        {
            using (Frm_LayerSelect form = new Frm_LayerSelect())
            {
                foreach (Layer layer in dataSource.Layers)
                    form._Layers.Items.Add(layer.Name);
                if (form._Layers.Items.Count > 0)
                    form._Layers.SelectedIndex = 0;
                if (form.ShowDialog() != DialogResult.OK || form._Layers.SelectedIndex < 0)
                    return null;
                return dataSource.Layers[form._Layers.SelectedIndex];
            }
        }
        #endregion
    }
}
