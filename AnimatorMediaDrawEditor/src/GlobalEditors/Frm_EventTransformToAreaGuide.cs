/*
 * Edits an EventTransformToAreaGuide in a modal dialog. EnterDialog copies the event's settings
 * into the controls, then lists every non-deleted MediaAreaGuideShape from the event layer's data
 * source and every MediaAnimationPathShape from the current actors data source. It shows the form
 * and writes the controls back to the event only on OK. The global grid preference is turned off
 * while the dialog is open and put back once ShowDialog returns. chkApplyMove_CheckedChanged keeps
 * the Move group enabled only while move is applied.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Icm.MediaGis.Core;
using VideoTimeline;
using VideoTimeline.MediaDraw;
using DevExpress.XtraEditors;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;
using Animator.MediaDrawEditor.Support;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    /// <summary>
    /// Frm_EventTransformToAreaGuide form
    /// </summary>
    public partial class Frm_EventTransformToAreaGuide : DevExpress.XtraEditors.XtraForm
    {
        #region CONST
        #endregion

        #region FIELDS
        #endregion

        #region PROPERTIES
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Constractor Frm_EventTransformToAreaGuide
        /// </summary>
        public Frm_EventTransformToAreaGuide() {
            InitializeComponent();
        }
        #endregion

        #region OVERRIDES
        #endregion

        #region METHODS
        /// <summary>
        /// EnterDialog
        /// </summary>
        /// <param name="ev"></param>
        /// <returns></returns>
        public DialogResult EnterDialog(EventTransformToAreaGuide ev)
        {
            chkEnable.Checked = ev.Enabled;
            txtDelay.EditValue = ev.Delay;
            txtDuration.EditValue = ev.Duration;

            chkApplyMove.Checked = ev.ApplyMove;
            // This is set directly because CheckedChanged fires only on a change, so an unchecked
            // value that matches the default would leave the group enabled.
            layoutGroupMove.Enabled = chkApplyMove.Checked;
            chkApplyScale.Checked = ev.ApplyScale;
            chkApplyRotate.Checked = ev.ApplyRotate;

            // The grid setting is global, so its current value is saved here and restored after
            // the dialog closes.
            bool prevShowGrid = Globals.Preferences.GridInfo.ShowGrid;
            Globals.Preferences.GridInfo.ShowGrid = false;
            ucEasing.EnterControl(ev);

            DataSource ds = ev.Layer.Layers.DataSource;
            int index = -1;
            foreach (Layer l in ds.Layers)
            {
                IShapeEnumerator geos = l.GetEnumerator();
                geos.Reset();
                // CancelFilter sits in finally so the enumerator's filter is released even if
                // loading a shape throws.
                try
                {
                    while (geos.MoveNext())
                    {
                        if (geos.IsDeleted)
                            continue;
                        BaseShape bs = geos.LoadShape();
                        if (null != bs && bs is MediaAreaGuideShape)
                        {
                            // Entries read "layer.shape"; for example, layer L1 with shape A gives
                            // "L1.A". The match is case-insensitive, and if several entries match,
                            // the last one wins.
                            string areaName = string.Format("{0}.{1}", l.Name, bs.Name);
                            cmbAreaGuide.Properties.Items.Add(areaName);
                            if (string.Compare(areaName, ev.AreaGuide, true) == 0)
                            {
                                index = cmbAreaGuide.Properties.Items.Count - 1;
                            }
                        }
                    }
                }
                finally { geos.CancelFilter(); }
            }
            // If no entry matched, index stays -1 and the combo shows no selection.
            cmbAreaGuide.SelectedIndex = index;

            chkFollowPath.Checked = ev.FollowPath;
            foreach (Layer l in ((DataSource)MapContext.Current.ActorsDataSource).Layers)
            {
                IShapeEnumerator geos = l.GetEnumerator();
                geos.Reset();

                while (geos.MoveNext())
                {
                    if (geos.IsDeleted)
                        continue;
                    var bs = geos.LoadShape();
                    if (bs is MediaAnimationPathShape)
                    {
                        cmbAnimationPath.Properties.Items.Add(string.Format("{0}.{1}", l.Name, bs.Name));
                    }
                }
                l.CancelFilter();                            
            }
            if (!string.IsNullOrEmpty(ev.AnimationPath))
            {
                // IndexOf needs an exact match; a stored path that is not found gives -1, which
                // shows no selection.
                cmbAnimationPath.SelectedIndex = cmbAnimationPath.Properties.Items.IndexOf(ev.AnimationPath);
            }

            cmbAnimationType.Properties.Items.AddRange(Enum.GetNames(typeof(AnimationType)));
            // The selected position is used as the enum value here and at the cast back on save.
            // This holds only while AnimationType's values run 0, 1, 2… in the order GetNames
            // returns.
            cmbAnimationType.SelectedIndex = (int)ev.AnimationType;

            DialogResult result = ShowDialog();
            Globals.Preferences.GridInfo.ShowGrid = prevShowGrid;
            if (result != DialogResult.OK) return result;

            ev.Enabled = chkEnable.Checked;
            // Convert.ToInt32 turns a null edit value into 0.
            ev.Delay = Convert.ToInt32(txtDelay.EditValue);
            ev.Duration = Convert.ToInt32(txtDuration.EditValue);
            ev.EasingFunction = ucEasing.SelectedEasing;
            // With no selection, Convert.ToString(null) stores an empty string.
            ev.AreaGuide = Convert.ToString( cmbAreaGuide.SelectedItem );
            ev.ApplyMove = chkApplyMove.Checked;
            ev.ApplyScale = chkApplyScale.Checked;
            ev.ApplyRotate = chkApplyRotate.Checked;
            ev.FollowPath = chkFollowPath.Checked;
            // With no path selected, an empty string is stored.
            ev.AnimationPath = cmbAnimationPath.SelectedIndex >= 0 ? cmbAnimationPath.SelectedItem.ToString() : string.Empty;
            ev.AnimationType = (AnimationType)cmbAnimationType.SelectedIndex;
                
            return result;
        }
        private void chkApplyMove_CheckedChanged(object sender, EventArgs e)
        {
            layoutGroupMove.Enabled = chkApplyMove.Checked;
        }

        #endregion
    }
}
