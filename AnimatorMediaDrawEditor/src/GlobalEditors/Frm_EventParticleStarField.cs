/*
 * A modal DevExpress form that edits one EventParticleStarField: enabled flag, delay and duration,
 * easing, blend mode, area guide, particle type, run-ahead time, the two limit values and two
 * start colours. InitializeComponent builds the editors and places each in a layout row.
 * EnterDialog loads the event into the editors and fills the three lists, then switches the global
 * grid preference off while the form is open. On OK it writes the edited values back into the same
 * object. Two button handlers open a colour picker and a blend-mode help page.
 */
using Animator.MediaDrawEditor.GlobalEditors.UserControls;
using Animator.MediaDrawEditor.Support;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using Icm.MediaGis.Core;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using VideoTimeline.MediaDraw.EventsDef;
using VideoTimeline.MediaDraw.Shapes;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    /// <summary>
    /// A modal editor for an EventParticleStarField. Use EnterDialog rather than ShowDialog
    /// directly, so the lists are filled and the results are copied back.
    /// </summary>
    public class Frm_EventParticleStarField : XtraForm
    {
        private IContainer components;
        private LayoutControl layoutControl1;
        private LayoutControlGroup layoutControlGroup1;
        private SimpleButton btnCancel;
        private ColorEdit edInitColor2;
        private SimpleButton btnOK;
        private TextEdit edDelayMilliseconds;
        private ColorEdit edInitColor1;
        private TextEdit edDurationMilliseconds;
        private UserControl_Easing ucEasing;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlItem layoutControlItem4;
        private LayoutControlItem layoutControlItem8;
        private LayoutControlItem layoutControlItem9;
        private LayoutControlItem layoutControlItem10;
        private EmptySpaceItem emptySpaceItem1;
        /// <summary>
        /// Whole-number spin editor (IsFloatValue off, "N00" mask) that holds the event's
        /// VelocityY, while edLimitXmax holds VelocityX.
        /// </summary>
        private SpinEdit edLimitXmin;
        private SpinEdit edLimitXmax;
        private LayoutControlItem layoutControlItem12;
        private LayoutControlItem layoutControlItem13;
        private CheckEdit edEnabled;
        private LayoutControlItem layoutControlItem19;
        /// <summary>
        /// Whole-number spin editor for RunAhead. Its decimal Value is converted with
        /// Convert.ToInt32 on OK.
        /// </summary>
        private SpinEdit sedRunAheadMilliseconds;
        /// <summary>
        /// Text editing is disabled, so only enum names that EnterDialog adds can be picked.
        /// </summary>
        private ComboBoxEdit cbParticleType;
        /// <summary>
        /// Lists "layer\shape" names built in EnterDialog, and text editing is disabled, so only
        /// those entries can be chosen.
        /// </summary>
        private ComboBoxEdit cbZoneArea;
        private LayoutControlItem layoutControlItem5;
        private LayoutControlItem layoutControlItem6;
        private LayoutControlItem layoutControlItem7;
        /// <summary>
        /// Blend-mode list. Its Plus button is handled by cbCompositeOperation_ButtonClick and its
        /// Delete button keeps the default behaviour.
        /// </summary>
        private ComboBoxEdit cbBackgroundCompositeOperation;
        private LayoutControlItem layoutControlItem11;

        public Frm_EventParticleStarField()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every control and layout item is put into BeginInit and SuspendLayout before its
        /// properties are set, and is released with EndInit and ResumeLayout at the end, so the
        /// layout is calculated once. btnOK and btnCancel carry DialogResult values, which close
        /// the modal form with that result; EnterDialog depends on this.
        /// </summary>
        private void InitializeComponent()
        {
            SerializableAppearanceObject appearance1 = new SerializableAppearanceObject();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Frm_EventParticleStarField));
            this.layoutControl1 = new LayoutControl();
            this.cbBackgroundCompositeOperation = new ComboBoxEdit();
            this.sedRunAheadMilliseconds = new SpinEdit();
            this.edEnabled = new CheckEdit();
            this.cbParticleType = new ComboBoxEdit();
            this.edLimitXmin = new SpinEdit();
            this.cbZoneArea = new ComboBoxEdit();
            this.btnCancel = new SimpleButton();
            this.edLimitXmax = new SpinEdit();
            this.edInitColor2 = new ColorEdit();
            this.btnOK = new SimpleButton();
            this.edDelayMilliseconds = new TextEdit();
            this.edInitColor1 = new ColorEdit();
            this.edDurationMilliseconds = new TextEdit();
            this.ucEasing = new UserControl_Easing();
            this.layoutControlGroup1 = new LayoutControlGroup();
            this.layoutControlItem1 = new LayoutControlItem();
            this.layoutControlItem2 = new LayoutControlItem();
            this.layoutControlItem3 = new LayoutControlItem();
            this.layoutControlItem4 = new LayoutControlItem();
            this.layoutControlItem8 = new LayoutControlItem();
            this.layoutControlItem9 = new LayoutControlItem();
            this.layoutControlItem10 = new LayoutControlItem();
            this.emptySpaceItem1 = new EmptySpaceItem();
            this.layoutControlItem12 = new LayoutControlItem();
            this.layoutControlItem13 = new LayoutControlItem();
            this.layoutControlItem19 = new LayoutControlItem();
            this.layoutControlItem5 = new LayoutControlItem();
            this.layoutControlItem6 = new LayoutControlItem();
            this.layoutControlItem7 = new LayoutControlItem();
            this.layoutControlItem11 = new LayoutControlItem();
            ((ISupportInitialize)this.layoutControl1).BeginInit();
            this.layoutControl1.SuspendLayout();
            this.cbBackgroundCompositeOperation.Properties.BeginInit();
            this.sedRunAheadMilliseconds.Properties.BeginInit();
            this.edEnabled.Properties.BeginInit();
            this.cbParticleType.Properties.BeginInit();
            this.edLimitXmin.Properties.BeginInit();
            this.cbZoneArea.Properties.BeginInit();
            this.edLimitXmax.Properties.BeginInit();
            this.edInitColor2.Properties.BeginInit();
            this.edDelayMilliseconds.Properties.BeginInit();
            this.edInitColor1.Properties.BeginInit();
            this.edDurationMilliseconds.Properties.BeginInit();
            this.layoutControlGroup1.BeginInit();
            this.layoutControlItem1.BeginInit();
            this.layoutControlItem2.BeginInit();
            this.layoutControlItem3.BeginInit();
            this.layoutControlItem4.BeginInit();
            this.layoutControlItem8.BeginInit();
            this.layoutControlItem9.BeginInit();
            this.layoutControlItem10.BeginInit();
            this.emptySpaceItem1.BeginInit();
            this.layoutControlItem12.BeginInit();
            this.layoutControlItem13.BeginInit();
            this.layoutControlItem19.BeginInit();
            this.layoutControlItem5.BeginInit();
            this.layoutControlItem6.BeginInit();
            this.layoutControlItem7.BeginInit();
            this.layoutControlItem11.BeginInit();
            this.SuspendLayout();
            this.layoutControl1.Controls.Add((Control)this.cbBackgroundCompositeOperation);
            this.layoutControl1.Controls.Add((Control)this.sedRunAheadMilliseconds);
            this.layoutControl1.Controls.Add((Control)this.edEnabled);
            this.layoutControl1.Controls.Add((Control)this.cbParticleType);
            this.layoutControl1.Controls.Add((Control)this.edLimitXmin);
            this.layoutControl1.Controls.Add((Control)this.cbZoneArea);
            this.layoutControl1.Controls.Add((Control)this.btnCancel);
            this.layoutControl1.Controls.Add((Control)this.edLimitXmax);
            this.layoutControl1.Controls.Add((Control)this.edInitColor2);
            this.layoutControl1.Controls.Add((Control)this.btnOK);
            this.layoutControl1.Controls.Add((Control)this.edDelayMilliseconds);
            this.layoutControl1.Controls.Add((Control)this.edInitColor1);
            this.layoutControl1.Controls.Add((Control)this.edDurationMilliseconds);
            this.layoutControl1.Controls.Add((Control)this.ucEasing);
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new Rectangle?(new Rectangle(369, 269, 250, 350));
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(464, 433);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            this.cbBackgroundCompositeOperation.Location = new System.Drawing.Point(164, 207);
            this.cbBackgroundCompositeOperation.Name = "cbBackgroundCompositeOperation";
            this.cbBackgroundCompositeOperation.Properties.Buttons.AddRange(new EditorButton[2]
      {
        new EditorButton(ButtonPredefines.Delete),
        new EditorButton(ButtonPredefines.Plus, "", -1, true, true, false, ImageLocation.MiddleCenter, (Image)null, new KeyShortcut(Keys.None), (AppearanceObject)appearance1, "View all options", (object)null, (SuperToolTip)null, true)
      });
            this.cbBackgroundCompositeOperation.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbBackgroundCompositeOperation.Size = new System.Drawing.Size(288, 20);
            this.cbBackgroundCompositeOperation.StyleController = (IStyleController)this.layoutControl1;
            this.cbBackgroundCompositeOperation.TabIndex = 23;
            this.cbBackgroundCompositeOperation.ButtonClick += new ButtonPressedEventHandler(this.cbCompositeOperation_ButtonClick);
            this.sedRunAheadMilliseconds.EditValue = (object)new Decimal(new int[4]
      {
        0,
        0,
        0,
        0
      });
            this.sedRunAheadMilliseconds.Location = new System.Drawing.Point(164, 279);
            this.sedRunAheadMilliseconds.Name = "sedRunAheadMilliseconds";
            this.sedRunAheadMilliseconds.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton()
      });
            this.sedRunAheadMilliseconds.Properties.IsFloatValue = false;
            this.sedRunAheadMilliseconds.Properties.Mask.EditMask = "N00";
            this.sedRunAheadMilliseconds.Size = new System.Drawing.Size(288, 20);
            this.sedRunAheadMilliseconds.StyleController = (IStyleController)this.layoutControl1;
            this.sedRunAheadMilliseconds.TabIndex = 45;
            this.edEnabled.Location = new System.Drawing.Point(12, 12);
            this.edEnabled.Name = "edEnabled";
            this.edEnabled.Properties.Caption = "Ενεργοποίηση εφέ";
            this.edEnabled.Size = new System.Drawing.Size(440, 19);
            this.edEnabled.StyleController = (IStyleController)this.layoutControl1;
            this.edEnabled.TabIndex = 41;
            this.cbParticleType.Location = new System.Drawing.Point(164, 255);
            this.cbParticleType.Name = "cbParticleType";
            this.cbParticleType.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Delete)
      });
            this.cbParticleType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbParticleType.Size = new System.Drawing.Size(288, 20);
            this.cbParticleType.StyleController = (IStyleController)this.layoutControl1;
            this.cbParticleType.TabIndex = 44;
            this.edLimitXmin.EditValue = (object)new Decimal(new int[4]
      {
        0,
        0,
        0,
        0
      });
            this.edLimitXmin.Location = new System.Drawing.Point(164, 327);
            this.edLimitXmin.Name = "edLimitXmin";
            this.edLimitXmin.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton()
      });
            this.edLimitXmin.Properties.IsFloatValue = false;
            this.edLimitXmin.Properties.Mask.EditMask = "N00";
            this.edLimitXmin.Size = new System.Drawing.Size(288, 20);
            this.edLimitXmin.StyleController = (IStyleController)this.layoutControl1;
            this.edLimitXmin.TabIndex = 29;
            this.cbZoneArea.Location = new System.Drawing.Point(164, 231);
            this.cbZoneArea.Name = "cbZoneArea";
            this.cbZoneArea.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton(ButtonPredefines.Delete)
      });
            this.cbZoneArea.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.cbZoneArea.Size = new System.Drawing.Size(288, 20);
            this.cbZoneArea.StyleController = (IStyleController)this.layoutControl1;
            this.cbZoneArea.TabIndex = 43;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(361, 399);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(91, 22);
            this.btnCancel.StyleController = (IStyleController)this.layoutControl1;
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "Ακύρωση";
            this.edLimitXmax.EditValue = (object)new Decimal(new int[4]
      {
        0,
        0,
        0,
        0
      });
            this.edLimitXmax.Location = new System.Drawing.Point(164, 303);
            this.edLimitXmax.Name = "edLimitXmax";
            this.edLimitXmax.Properties.Buttons.AddRange(new EditorButton[1]
      {
        new EditorButton()
      });
            this.edLimitXmax.Properties.IsFloatValue = false;
            this.edLimitXmax.Properties.Mask.EditMask = "N00";
            this.edLimitXmax.Size = new System.Drawing.Size(288, 20);
            this.edLimitXmax.StyleController = (IStyleController)this.layoutControl1;
            this.edLimitXmax.TabIndex = 28;
            this.edInitColor2.EditValue = (object)Color.Empty;
            this.edInitColor2.Location = new System.Drawing.Point(164, 375);
            this.edInitColor2.Name = "edInitColor2";
            this.edInitColor2.Properties.Buttons.AddRange(new EditorButton[2]
      {
        new EditorButton(ButtonPredefines.Delete),
        new EditorButton()
      });
            this.edInitColor2.Size = new System.Drawing.Size(288, 20);
            this.edInitColor2.StyleController = (IStyleController)this.layoutControl1;
            this.edInitColor2.TabIndex = 32;
            this.edInitColor2.ButtonClick += new ButtonPressedEventHandler(this.edColor_ButtonClick);
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(284, 399);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(73, 22);
            this.btnOK.StyleController = (IStyleController)this.layoutControl1;
            this.btnOK.TabIndex = 26;
            this.btnOK.Text = "OK";
            this.edDelayMilliseconds.Location = new System.Drawing.Point(164, 35);
            this.edDelayMilliseconds.Name = "edDelayMilliseconds";
            this.edDelayMilliseconds.Properties.Mask.EditMask = "n3";
            this.edDelayMilliseconds.Properties.Mask.MaskType = MaskType.Numeric;
            this.edDelayMilliseconds.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.edDelayMilliseconds.Size = new System.Drawing.Size(67, 20);
            this.edDelayMilliseconds.StyleController = (IStyleController)this.layoutControl1;
            this.edDelayMilliseconds.TabIndex = 28;
            this.edInitColor1.EditValue = (object)Color.Empty;
            this.edInitColor1.Location = new System.Drawing.Point(164, 351);
            this.edInitColor1.Name = "edInitColor1";
            this.edInitColor1.Properties.Buttons.AddRange(new EditorButton[2]
      {
        new EditorButton(ButtonPredefines.Delete),
        new EditorButton()
      });
            this.edInitColor1.Size = new System.Drawing.Size(288, 20);
            this.edInitColor1.StyleController = (IStyleController)this.layoutControl1;
            this.edInitColor1.TabIndex = 31;
            this.edInitColor1.ButtonClick += new ButtonPressedEventHandler(this.edColor_ButtonClick);
            this.edDurationMilliseconds.Location = new System.Drawing.Point(387, 35);
            this.edDurationMilliseconds.Name = "edDurationMilliseconds";
            this.edDurationMilliseconds.Properties.Mask.EditMask = "n3";
            this.edDurationMilliseconds.Properties.Mask.MaskType = MaskType.Numeric;
            this.edDurationMilliseconds.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.edDurationMilliseconds.Size = new System.Drawing.Size(65, 20);
            this.edDurationMilliseconds.StyleController = (IStyleController)this.layoutControl1;
            this.edDurationMilliseconds.TabIndex = 29;
            this.ucEasing.Location = new System.Drawing.Point(12, 59);
            this.ucEasing.Name = "ucEasing";
            this.ucEasing.Size = new System.Drawing.Size(440, 144);
            this.ucEasing.TabIndex = 30;
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new BaseLayoutItem[15]
      {
        (BaseLayoutItem) this.layoutControlItem1,
        (BaseLayoutItem) this.layoutControlItem2,
        (BaseLayoutItem) this.layoutControlItem3,
        (BaseLayoutItem) this.layoutControlItem4,
        (BaseLayoutItem) this.layoutControlItem8,
        (BaseLayoutItem) this.layoutControlItem9,
        (BaseLayoutItem) this.layoutControlItem10,
        (BaseLayoutItem) this.emptySpaceItem1,
        (BaseLayoutItem) this.layoutControlItem12,
        (BaseLayoutItem) this.layoutControlItem13,
        (BaseLayoutItem) this.layoutControlItem19,
        (BaseLayoutItem) this.layoutControlItem5,
        (BaseLayoutItem) this.layoutControlItem6,
        (BaseLayoutItem) this.layoutControlItem7,
        (BaseLayoutItem) this.layoutControlItem11
      });
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(464, 433);
            this.layoutControlGroup1.Text = "layoutControlGroup1";
            this.layoutControlGroup1.TextVisible = false;
            this.layoutControlItem1.Control = (Control)this.edDelayMilliseconds;
            this.layoutControlItem1.CustomizationFormText = "Καθυστέρηση(milliseconds)";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 23);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(223, 24);
            this.layoutControlItem1.Text = "Καθυστέρηση(milliseconds)";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem2.Control = (Control)this.edDurationMilliseconds;
            this.layoutControlItem2.CustomizationFormText = "Διάρκεια (milliseconds)";
            this.layoutControlItem2.Location = new System.Drawing.Point(223, 23);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(221, 24);
            this.layoutControlItem2.Text = "Διάρκεια (milliseconds)";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem3.Control = (Control)this.ucEasing;
            this.layoutControlItem3.CustomizationFormText = "Καμπύλη εφέ";
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 47);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(444, 148);
            this.layoutControlItem3.Text = "Καμπύλη εφέ";
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextToControlDistance = 0;
            this.layoutControlItem3.TextVisible = false;
            this.layoutControlItem4.Control = (Control)this.edInitColor1;
            this.layoutControlItem4.CustomizationFormText = "Χρώμα";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 339);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem4.Text = "Χρώμα";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem8.Control = (Control)this.edInitColor2;
            this.layoutControlItem8.CustomizationFormText = "Χρώμα 2";
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 363);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem8.Text = "Χρώμα 2";
            this.layoutControlItem8.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem9.Control = (Control)this.btnOK;
            this.layoutControlItem9.CustomizationFormText = "layoutControlItem9";
            this.layoutControlItem9.Location = new System.Drawing.Point(272, 387);
            this.layoutControlItem9.MaxSize = new System.Drawing.Size(77, 26);
            this.layoutControlItem9.MinSize = new System.Drawing.Size(77, 26);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(77, 26);
            this.layoutControlItem9.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem9.Text = "layoutControlItem9";
            this.layoutControlItem9.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem9.TextToControlDistance = 0;
            this.layoutControlItem9.TextVisible = false;
            this.layoutControlItem10.Control = (Control)this.btnCancel;
            this.layoutControlItem10.CustomizationFormText = "layoutControlItem10";
            this.layoutControlItem10.Location = new System.Drawing.Point(349, 387);
            this.layoutControlItem10.MaxSize = new System.Drawing.Size(95, 26);
            this.layoutControlItem10.MinSize = new System.Drawing.Size(95, 26);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(95, 26);
            this.layoutControlItem10.SizeConstraintsType = SizeConstraintsType.Custom;
            this.layoutControlItem10.Text = "layoutControlItem10";
            this.layoutControlItem10.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem10.TextToControlDistance = 0;
            this.layoutControlItem10.TextVisible = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 387);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(272, 26);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem12.Control = (Control)this.edLimitXmax;
            this.layoutControlItem12.CustomizationFormText = "Τετμημένη μέγιστης αρχικής θέσης";
            this.layoutControlItem12.Location = new System.Drawing.Point(0, 291);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem12.Text = "Τετμημένη μέγιστης αρχικής θέσης";
            this.layoutControlItem12.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem13.Control = (Control)this.edLimitXmin;
            this.layoutControlItem13.CustomizationFormText = "Τετμημένη ελάχιστης αρχικής θέσης";
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 315);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem13.Text = "Τετμημένη ελάχιστης αρχικής θέσης";
            this.layoutControlItem13.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem19.Control = (Control)this.edEnabled;
            this.layoutControlItem19.CustomizationFormText = "Ενέργεια εφέ";
            this.layoutControlItem19.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem19.Name = "layoutControlItem19";
            this.layoutControlItem19.Size = new System.Drawing.Size(444, 23);
            this.layoutControlItem19.Text = "Ενέργεια εφέ";
            this.layoutControlItem19.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem19.TextToControlDistance = 0;
            this.layoutControlItem19.TextVisible = false;
            this.layoutControlItem5.Control = (Control)this.cbZoneArea;
            this.layoutControlItem5.CustomizationFormText = "Περιοχή medii Odηγού";
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 219);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem5.Text = "Περιοχή medii Odηγού";
            this.layoutControlItem5.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem6.Control = (Control)this.cbParticleType;
            this.layoutControlItem6.CustomizationFormText = "Είδος σωματιδίου";
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 243);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem6.Text = "Είδος σωματιδίου";
            this.layoutControlItem6.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem7.Control = (Control)this.sedRunAheadMilliseconds;
            this.layoutControlItem7.CustomizationFormText = "Μπροστά από την αποφορά site (milliseconds)";
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 267);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem7.Text = "Μπροστά από την αποφορά site (milliseconds)";
            this.layoutControlItem7.TextSize = new System.Drawing.Size(148, 13);
            this.layoutControlItem11.Control = (Control)this.cbBackgroundCompositeOperation;
            this.layoutControlItem11.CustomizationFormText = "Τελεστής μίξης με το φόντο";
            this.layoutControlItem11.Location = new System.Drawing.Point(0, 195);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(444, 24);
            this.layoutControlItem11.Text = "Τελεστής μίξης με το φόντο";
            this.layoutControlItem11.TextSize = new System.Drawing.Size(148, 13);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 433);
            this.Controls.Add((Control)this.layoutControl1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.Name = "Frm_EventParticleStarField";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Ρόλος εφέ αφρού";
            ((ISupportInitialize)this.layoutControl1).EndInit();
            this.layoutControl1.ResumeLayout(false);
            this.cbBackgroundCompositeOperation.Properties.EndInit();
            this.sedRunAheadMilliseconds.Properties.EndInit();
            this.edEnabled.Properties.EndInit();
            this.cbParticleType.Properties.EndInit();
            this.edLimitXmin.Properties.EndInit();
            this.cbZoneArea.Properties.EndInit();
            this.edLimitXmax.Properties.EndInit();
            this.edInitColor2.Properties.EndInit();
            this.edDelayMilliseconds.Properties.EndInit();
            this.edInitColor1.Properties.EndInit();
            this.edDurationMilliseconds.Properties.EndInit();
            this.layoutControlGroup1.EndInit();
            this.layoutControlItem1.EndInit();
            this.layoutControlItem2.EndInit();
            this.layoutControlItem3.EndInit();
            this.layoutControlItem4.EndInit();
            this.layoutControlItem8.EndInit();
            this.layoutControlItem9.EndInit();
            this.layoutControlItem10.EndInit();
            this.emptySpaceItem1.EndInit();
            this.layoutControlItem12.EndInit();
            this.layoutControlItem13.EndInit();
            this.layoutControlItem19.EndInit();
            this.layoutControlItem5.EndInit();
            this.layoutControlItem6.EndInit();
            this.layoutControlItem7.EndInit();
            this.layoutControlItem11.EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fills the editors from es, shows the dialog modally, and writes the values back into es
        /// only when the result is OK. It returns the dialog result.
        /// </summary>
        public DialogResult EnterDialog(EventParticleStarField es)
        {
            // The list must be filled before the IndexOf lookup below, because the lookup searches
            // only the entries added here.
            ComboBoxHelper2.FillCompositeOperations(this.cbBackgroundCompositeOperation.Properties);
            // Stored blend modes that are not in the list give -1, so the first entry is selected
            // instead.
            this.cbBackgroundCompositeOperation.SelectedIndex = this.cbBackgroundCompositeOperation.Properties.Items.IndexOf(es.CompositeOperation);
            if (this.cbBackgroundCompositeOperation.SelectedIndex < 0)
                this.cbBackgroundCompositeOperation.SelectedIndex = 0;
            this.edEnabled.Checked = es.Enabled;
            this.edDelayMilliseconds.EditValue = es.Delay;
            this.edDurationMilliseconds.EditValue = es.Duration;
            // Save the grid preference before the easing control loads. It is switched off while
            // the dialog is open and restored after it closes whatever the dialog result is.
            bool showGrid = Globals.Preferences.GridInfo.ShowGrid;
            Globals.Preferences.GridInfo.ShowGrid = false;
            // The whole event is passed in, and the chosen curve is read back through
            // SelectedEasing only when the result is OK.
            this.ucEasing.EnterControl(es);
            this.edInitColor1.Color = es.ColorInit1;
            this.edInitColor2.Color = es.ColorInit2;
            this.edLimitXmax.EditValue = es.VelocityX;
            this.edLimitXmin.EditValue = es.VelocityY;
            this.sedRunAheadMilliseconds.Value = es.RunAhead;
            // The area guides are drawn from every layer of the event layer's data source, not
            // only from the event's own layer.
            Icm.MediaGis.Core.DataSource dataSource = es.Layer.Layers.DataSource;
            int zoneIndex = -1;
            // Collects every area-guide shape in all layers of the data source as "layer\shape".
            // Only the shapes added here can be selected.
            foreach (Layer layer in dataSource.Layers)
            {
                IShapeEnumerator shapeEnumerator = layer.GetEnumerator();
                // Reset places the enumerator before the first record, so MoveNext starts at the
                // beginning.
                shapeEnumerator.Reset();
                try
                {
                    while (shapeEnumerator.MoveNext())
                    {
                        // Deleted records are skipped without loading.
                        if (!shapeEnumerator.IsDeleted)
                        {
                            BaseShape shape = shapeEnumerator.LoadShape();
                            if (shape != null && shape is MediaAreaGuideShape)
                            {
                                // For example, layer "Roads" and shape "Z1" give the entry
                                // "Roads\Z1". The same form is compared against ZoneAreaGuide and
                                // stored back on OK.
                                string zoneName = string.Format("{0}\\{1}", layer.Name, shape.Name);
                                this.cbZoneArea.Properties.Items.Add(zoneName);
                                // The match ignores case, and a later duplicate overrides an
                                // earlier one. If nothing matches, zoneIndex stays -1 and no area is
                                // selected.
                                if (string.Compare(zoneName, es.ZoneAreaGuide, true) == 0)
                                    zoneIndex = this.cbZoneArea.Properties.Items.Count - 1;
                            }
                        }
                    }
                }
                finally
                {
                    // Runs even if loading a shape throws, so the enumerator filter is always
                    // cancelled.
                    shapeEnumerator.CancelFilter();
                }
            }
            // An index of -1 leaves no item selected. If nothing is chosen when OK is pressed,
            // SelectedItem is null and Convert.ToString turns it into an empty string for
            // ZoneAreaGuide.
            this.cbZoneArea.SelectedIndex = zoneIndex;
            this.cbParticleType.Properties.Items.AddRange(Enum.GetNames(typeof(ParticleType)));
            // The combo position is the enum's underlying value. This relies on GetNames order
            // matching values 0, 1, 2 and so on, and the same cast stores the choice on OK.
            this.cbParticleType.SelectedIndex = (int)es.ParticleType;
            // This blocks until the form closes. The OK and Cancel buttons supply the result
            // through their DialogResult settings.
            DialogResult dialogResult = this.ShowDialog();
            Globals.Preferences.GridInfo.ShowGrid = showGrid;
            if (dialogResult == DialogResult.OK)
            {
                es.Enabled = this.edEnabled.Checked;
                // The fraction the three-decimal mask allows is kept, so a delay of 12.5 stays 12.5.
                es.Delay = Convert.ToDouble(this.edDelayMilliseconds.EditValue);
                es.Duration = Convert.ToDouble(this.edDurationMilliseconds.EditValue);
                es.EasingFunction = this.ucEasing.SelectedEasing;
                es.ColorInit1 = this.edInitColor1.Color;
                es.ColorInit2 = this.edInitColor2.Color;
                // edLimitXmax supplies VelocityX and edLimitXmin supplies VelocityY, matching the
                // loading above.
                es.VelocityX = Convert.ToInt32(this.edLimitXmax.EditValue);
                es.VelocityY = Convert.ToInt32(this.edLimitXmin.EditValue);
                es.ZoneAreaGuide = Convert.ToString(this.cbZoneArea.SelectedItem);
                es.ParticleType = (ParticleType)this.cbParticleType.SelectedIndex;
                es.RunAhead = Convert.ToInt32(this.sedRunAheadMilliseconds.Value);
                // The stored text is the same item text that IndexOf searches for when the dialog
                // next opens, so a saved choice is selected again.
                es.CompositeOperation = this.cbBackgroundCompositeOperation.SelectedItem.ToString();
            }
            return dialogResult;
        }

        /// <summary>
        /// Shared by both colour editors, and sender tells them apart. The Delete button is left to
        /// its default handling, and any other button opens Frm_ColorEditor seeded with the
        /// editor's current colour. EditValue starts as Color.Empty, so the Color cast below has a
        /// value to unbox.
        /// </summary>
        private void edColor_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
                return;
            ColorEdit colorEdit = (ColorEdit)sender;
            Color editValue = (Color)colorEdit.EditValue;
            Frm_ColorEditor frmColorEditor = new Frm_ColorEditor();
            Color color = frmColorEditor.EnterDialog(editValue);
            // An empty colour from the colour editor means nothing was chosen, so the current
            // value is kept.
            if (color == Color.Empty)
                return;
            colorEdit.EditValue = color;
        }

        /// <summary>
        /// Opens the blend-mode reference page with Process.Start, which hands the address to the
        /// system's default handler.
        /// </summary>
        private void cbCompositeOperation_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the Plus button opens the help page. Other buttons, such as Delete, keep their
            // default editor behaviour.
            if (e.Button.Kind != ButtonPredefines.Plus)
                return;
            Process.Start("http://docs.example/canvas-globalCompositeOperation.html");
        }
    }
}
