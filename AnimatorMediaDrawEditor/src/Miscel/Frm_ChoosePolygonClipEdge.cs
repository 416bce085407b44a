/*
 * Collects the closed shapes of the canvas document that are not selected, offers them as clip
 * masks, and lets the user pick one along with a clip operation and the keep-originals flag.
 * EnterDialog fills the visible list and two hidden lists together, so one list position names a
 * mask's text, its layer and its oid. The caller calls EnterDialog first and reads Layer, Oid,
 * PolygonClipOperation and KeepOriginal only after it returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Icm.MediaGis.Core;

namespace Animator.MediaDrawEditor.Miscel
{
    /// <summary>
    /// Chooses how the selected shapes are clipped: the mask (a closed shape of the canvas that
    /// is not selected), the operation, and whether the selected shapes are kept.
    /// </summary>
    public class Frm_ChoosePolygonClipEdge : XtraForm
    {
        #region Fields
        private readonly ListBoxControl _Masks = new ListBoxControl { Bounds = new Rectangle(12, 12, 276, 130), IntegralHeight = false };
        private readonly ComboBoxEdit _Operation = new ComboBoxEdit { Bounds = new Rectangle(12, 150, 150, 24) };
        private readonly CheckEdit _KeepOriginal = new CheckEdit { Text = "Keep originals", Bounds = new Rectangle(176, 150, 112, 24) };
        /// <summary>
        /// Kept in step with the items of _Masks: entry i here belongs to list item i.
        /// </summary>
        private readonly List<Layer> _MaskLayers = new List<Layer>();
        private readonly List<int> _MaskOids = new List<int>();
        #endregion

        #region Initialization
        public Frm_ChoosePolygonClipEdge()
        {
            foreach (PolygonClipOperation operation in Enum.GetValues(typeof(PolygonClipOperation)))
                _Operation.Properties.Items.Add(operation);
            // Preselecting the first operation gives the PolygonClipOperation getter an item to
            // cast.
            _Operation.SelectedIndex = 0;
            Controls.AddRange(new Control[] { _Masks, _Operation, _KeepOriginal });
            DialogFrame.Apply(this, "Polygon Clip", 300, 222);
        }
        #endregion

        #region Properties
        public PolygonClipOperation PolygonClipOperation
        {
            get { return (PolygonClipOperation)_Operation.SelectedItem; }
        }

        /// <summary>
        /// The mask's layer.
        /// </summary>
        public Layer Layer
        {
            // Valid only while a mask is chosen; with SelectedIndex at -1 the list indexer throws.
            get { return _MaskLayers[_Masks.SelectedIndex]; }
        }

        /// <summary>
        /// The mask.
        /// </summary>
        public int Oid
        {
            get { return _MaskOids[_Masks.SelectedIndex]; }
        }

        public bool KeepOriginal
        {
            get { return _KeepOriginal.Checked; }
        }
        #endregion

        #region Function
        /// <summary>
        /// Lists the masks, as "object when layer", the first one chosen, and shows the dialog.
        /// </summary>
        /// <returns>OK only when a mask is chosen</returns>
        public DialogResult EnterDialog()
        {
            DrawEditorControl canvas = MapContext.Current.DrawEditorControl;
            foreach (Layer layer in canvas.DataSource.Layers)
            {
                // This is -1 when nothing in this layer is selected, which skips the selection
                // test below.
                int selected = canvas.Selection.IndexOf(layer);
                IShapeEnumerator shapes = layer.GetEnumerator();
                while (shapes.MoveNext())
                {
                    // Deleted entries are not loaded, and selected shapes are left out because
                    // they are the ones to be clipped.
                    BaseShape shape = shapes.IsDeleted || (selected >= 0 && canvas.Selection[selected].IsSelected(shapes.Oid)) ? null : shapes.LoadShape();
                    if (shape != null && shape.IsClosed())
                    {
                        _Masks.Items.Add(string.Format(Strings.Selected_Object__0_when_Layer__1, shape.Name, layer.Name));
                        _MaskLayers.Add(layer);
                        _MaskOids.Add(shapes.Oid);
                    }
                }
            }
            if (_Masks.Items.Count > 0)
                _Masks.SelectedIndex = 0;
            DialogResult result = ShowDialog();
            // An OK with no mask chosen, for example when the list is empty, becomes Cancel, so
            // callers never read Layer or Oid at index -1.
            return _Masks.SelectedIndex < 0 ? DialogResult.Cancel : result;
        }
        #endregion
    }
}
