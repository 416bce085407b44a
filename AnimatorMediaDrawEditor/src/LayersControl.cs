using System;
using System.Windows.Forms;
using Icm.MediaGis.Core;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The layers of the canvas's document, in drawing order, with its current layer selected;
    /// choosing a layer makes it the current one (where new shapes go).
    /// </summary>
    public class LayersControl : UserControl
    {
        private readonly DrawEditorControl _DrawEditorControl;
        private readonly ListBox _Layers = new ListBox();

        public LayersControl(DrawEditorControl drawEditorControl)
        {
            _DrawEditorControl = drawEditorControl;
            _Layers.Dock = DockStyle.Fill;
            _Layers.IntegralHeight = false;
            _Layers.SelectedIndexChanged += Layers_SelectedIndexChanged;
            Controls.Add(_Layers);
        }

        /// <summary>
        /// Lists the layers of the document again.
        /// </summary>
        public void PopulateLayers()
        {
            DataSource document = _DrawEditorControl.DataSource;
            _Layers.BeginUpdate();
            _Layers.Items.Clear();
            foreach (Layer layer in document.Layers)
            {
                _Layers.Items.Add(layer.Name);
            }
            _Layers.SelectedIndex = document.Layers.IndexOf(document.CurrentLayer());
            _Layers.EndUpdate();
        }

        private void Layers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Layers.SelectedIndex >= 0)
            {
                _DrawEditorControl.DataSource.CurrentLayerName = (string)_Layers.SelectedItem;
            }
        }
    }
}
