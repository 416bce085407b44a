/*
 * Edits an EventClipRegion in a modal dialog. EnterDialog loads the region's enabled flag, delay,
 * duration and easing into the controls, then lists each undeleted polygon or ellipse guide shape
 * on the active map's layers as "layer,shape". Grid display is hidden while the dialog is open and
 * restored afterwards. Values are written back only on OK.
 */
using System;
using System.Windows.Forms;
using Animator.MediaDrawEditor.Support;
using Icm.MediaGis.Core;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    public partial class Frm_EventClipRegion : DevExpress.XtraEditors.XtraForm
    {
        #region Public Methods and Constructors

        public Frm_EventClipRegion()
        {
            InitializeComponent();
        }

        public DialogResult EnterDialog(EventClipRegion ecr)
        {
            chkEnabled.Checked = ecr.Enabled;
            txtBeginTime.EditValue = ecr.Delay;
            txtEndTime.EditValue = ecr.Duration;

            // The grid setting is saved here so it can be restored after the dialog closes,
            // whatever the result.
            var gridVisible = Globals.Preferences.GridInfo.ShowGrid;
            Globals.Preferences.GridInfo.ShowGrid = false;

            UserControl_Easing1.EnterControl(ecr);

            foreach (Layer l in MapContext.ActiveMap.Data.Layers)
            {
                var sEnum = l.GetEnumerator();
                sEnum.Reset();
                while (sEnum.MoveNext())
                {
                    if (!sEnum.IsDeleted)
                    {
                        var shape = sEnum.LoadShape();
                        if (shape is MediaPolygonGuideShape || shape is MediaEllipseGuideShape)
                        {
                            // For example, shape "Box" on layer "L1" becomes "L1,Box", so
                            // ClippingShapeName must use this form to be preselected.
                            cbxShapes.Properties.Items.Add(string.Format("{0},{1}", l.Name, shape.Name));
                        }
                    }
                }

                l.CancelFilter();
            }

            cbxShapes.SelectedItem = ecr.ClippingShapeName;

            DialogResult result = ShowDialog();
            Globals.Preferences.GridInfo.ShowGrid = gridVisible;
            if (result != DialogResult.OK)
                return result;

            ecr.Enabled = chkEnabled.Checked;
            ecr.Delay = Convert.ToDouble(txtBeginTime.EditValue);
            ecr.Duration = Convert.ToDouble(txtEndTime.EditValue);
            ecr.EasingFunction = UserControl_Easing1.SelectedEasing;
            ecr.ClippingShapeName = Convert.ToString(cbxShapes.SelectedItem);

            return result;
        }

        #endregion
    }
}
