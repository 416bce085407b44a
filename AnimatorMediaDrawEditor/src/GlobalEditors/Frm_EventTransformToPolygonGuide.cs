/*
 * Edits an EventTransformToPolygonGuide in a modal dialog. EnterDialog copies the event's enabled
 * flag, delay, duration and easing into the controls, lists the polygon guide shapes found in
 * every layer of the event's data source, shows the dialog, and writes the values back to the
 * event only when the result is OK.
 */
using System;
using System.Windows.Forms;
using Animator.MediaDrawEditor.Support;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    public partial class Frm_EventTransformToPolygonGuide : DevExpress.XtraEditors.XtraForm
    {
        public Frm_EventTransformToPolygonGuide()
        {
            InitializeComponent();
        }

        public DialogResult EnterDialog(EventTransformToPolygonGuide ev)
        {
            checkEdit_Enable.Checked = ev.Enabled;
            textEdit_Start.EditValue = ev.Delay;
            textEdit_End.EditValue = ev.Duration;

            userControl_Easing.EnterControl(ev);

            Icm.MediaGis.Core.DataSource dataSource = ev.Layer.Layers.DataSource;
            // Stays -1 unless a listed name matches the event's stored guide; if several names
            // match case-insensitively, the last one wins.
            int selectedIndex = -1;
            foreach (Icm.MediaGis.Core.Layer layer in dataSource.Layers)
            {
                Icm.MediaGis.Core.IShapeEnumerator shapes = layer.GetEnumerator();
                shapes.Reset();
                try
                {
                    while (shapes.MoveNext())
                    {
                        // Deleted records are skipped before loading, so they never appear as
                        // choices.
                        if (shapes.IsDeleted)
                            continue;

                        Icm.MediaGis.Core.BaseShape shape = shapes.LoadShape();
                        if (shape is MediaPolygonGuideShape)
                        {
                            string guideName = string.Format(StringLookup.GetString(33438), layer.Name, shape.Name);
                            comboBoxEdit_Guide.Properties.Items.Add(guideName);
                            if (string.Compare(guideName, ev.PolygonGuide, true) == 0)
                                selectedIndex = comboBoxEdit_Guide.Properties.Items.Count - 1;
                        }
                    }
                }
                finally
                {
                    // Runs even when loading a shape throws, so every layer's enumerator is
                    // finished before the next layer is read.
                    shapes.CancelFilter();
                }
            }
            // With -1 no item is selected; confirming then stores an empty guide name.
            comboBoxEdit_Guide.SelectedIndex = selectedIndex;

            // The grid setting is saved once the dialog is filled and restored right after
            // ShowDialog returns, whatever the result.
            bool showGrid = Icm.MediaGis.Core.Globals.Preferences.GridInfo.ShowGrid;
            Icm.MediaGis.Core.Globals.Preferences.GridInfo.ShowGrid = false;
            DialogResult result = ShowDialog();
            Icm.MediaGis.Core.Globals.Preferences.GridInfo.ShowGrid = showGrid;
            // On any result other than OK, the event is returned untouched.
            if (result != DialogResult.OK)
                return result;

            ev.Enabled = checkEdit_Enable.Checked;
            ev.Delay = Convert.ToDouble(textEdit_Start.EditValue);
            ev.Duration = Convert.ToDouble(textEdit_End.EditValue);
            ev.EasingFunction = userControl_Easing.SelectedEasing;
            ev.PolygonGuide = Convert.ToString(comboBoxEdit_Guide.SelectedItem);
            return result;
        }
    }
}
