namespace Animator.MediaDrawEditor.GlobalEditors
{
    partial class Frm_EventClipRegion
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.TextEdit txtBeginTime;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private UserControls.UserControl_Easing UserControl_Easing1;
        private DevExpress.XtraEditors.TextEdit txtEndTime;
        private DevExpress.XtraLayout.LayoutControlItem beginTimeLayoutControlItem;
        private DevExpress.XtraLayout.LayoutControlItem endTimeLayoutControlItem;
        private DevExpress.XtraLayout.LayoutControlItem UserControl_EasingLayout;
        private DevExpress.XtraLayout.LayoutControlItem okButtonLayOutItem;
        private DevExpress.XtraLayout.LayoutControlItem cancelButtonLayOutItem;
        private DevExpress.XtraLayout.EmptySpaceItem spaceLayoutControlItem;
        private DevExpress.XtraEditors.CheckEdit chkEnabled;
        private DevExpress.XtraLayout.LayoutControlItem enabledLayoutControlItem;
        private DevExpress.XtraEditors.ComboBoxEdit cbxShapes;
        private DevExpress.XtraLayout.LayoutControlItem cbShapesLayoutControlItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_EventClipRegion));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.cbxShapes = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtBeginTime = new DevExpress.XtraEditors.TextEdit();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.UserControl_Easing1 = new Animator.MediaDrawEditor.GlobalEditors.UserControls.UserControl_Easing();
            this.txtEndTime = new DevExpress.XtraEditors.TextEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.beginTimeLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.endTimeLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.UserControl_EasingLayout = new DevExpress.XtraLayout.LayoutControlItem();
            this.okButtonLayOutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cancelButtonLayOutItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.spaceLayoutControlItem = new DevExpress.XtraLayout.EmptySpaceItem();
            this.enabledLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbShapesLayoutControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbxShapes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBeginTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beginTimeLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endTimeLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserControl_EasingLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okButtonLayOutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButtonLayOutItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spaceLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.enabledLayoutControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbShapesLayoutControlItem)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.cbxShapes);
            this.layoutControl1.Controls.Add(this.chkEnabled);
            this.layoutControl1.Controls.Add(this.btnCancel);
            this.layoutControl1.Controls.Add(this.txtBeginTime);
            this.layoutControl1.Controls.Add(this.btnOk);
            this.layoutControl1.Controls.Add(this.UserControl_Easing1);
            this.layoutControl1.Controls.Add(this.txtEndTime);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(367, 270, 250, 350);
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(511, 354);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // cbxShapes
            // 
            this.cbxShapes.Location = new System.Drawing.Point(96, 296);
            this.cbxShapes.Name = "cbxShapes";
            this.cbxShapes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxShapes.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbxShapes.Size = new System.Drawing.Size(403, 20);
            this.cbxShapes.StyleController = this.layoutControl1;
            this.cbxShapes.TabIndex = 6;
            // 
            // chkEnabled
            // 
            this.chkEnabled.Location = new System.Drawing.Point(12, 12);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Properties.Caption = "ΜΟτΜσον";
            this.chkEnabled.Size = new System.Drawing.Size(487, 19);
            this.chkEnabled.StyleController = this.layoutControl1;
            this.chkEnabled.TabIndex = 24;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(423, 320);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 22);
            this.btnCancel.StyleController = this.layoutControl1;
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Διαχοπή";
            // 
            // txtBeginTime
            // 
            this.txtBeginTime.Location = new System.Drawing.Point(96, 35);
            this.txtBeginTime.Name = "txtBeginTime";
            this.txtBeginTime.Properties.Mask.EditMask = "f";
            this.txtBeginTime.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtBeginTime.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txtBeginTime.Size = new System.Drawing.Size(163, 20);
            this.txtBeginTime.StyleController = this.layoutControl1;
            this.txtBeginTime.TabIndex = 24;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(345, 320);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(74, 22);
            this.btnOk.StyleController = this.layoutControl1;
            this.btnOk.TabIndex = 22;
            this.btnOk.Text = "Ok";
            // 
            // UserControl_Easing1
            // 
            this.UserControl_Easing1.Location = new System.Drawing.Point(12, 59);
            this.UserControl_Easing1.Name = "UserControl_Easing1";
            this.UserControl_Easing1.Size = new System.Drawing.Size(487, 233);
            this.UserControl_Easing1.TabIndex = 26;
            // 
            // txtEndTime
            // 
            this.txtEndTime.Location = new System.Drawing.Point(347, 35);
            this.txtEndTime.Name = "txtEndTime";
            this.txtEndTime.Properties.Mask.EditMask = "f";
            this.txtEndTime.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtEndTime.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txtEndTime.Size = new System.Drawing.Size(152, 20);
            this.txtEndTime.StyleController = this.layoutControl1;
            this.txtEndTime.TabIndex = 25;
            // 
            // Root
            // 
            this.Root.CustomizationFormText = "Root";
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.UserControl_EasingLayout,
            this.okButtonLayOutItem,
            this.cancelButtonLayOutItem,
            this.spaceLayoutControlItem,
            this.beginTimeLayoutControlItem,
            this.endTimeLayoutControlItem,
            this.enabledLayoutControlItem,
            this.cbShapesLayoutControlItem});
            this.Root.Location = new System.Drawing.Point(0, 0);
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(511, 354);
            this.Root.Text = "Root";
            this.Root.TextVisible = false;
            // 
            // beginTimeLayoutControlItem
            // 
            this.beginTimeLayoutControlItem.Control = this.txtBeginTime;
            this.beginTimeLayoutControlItem.CustomizationFormText = "Πάροδος Εσωτεριικού Τμώματος";
            this.beginTimeLayoutControlItem.Location = new System.Drawing.Point(0, 23);
            this.beginTimeLayoutControlItem.MaxSize = new System.Drawing.Size(0, 24);
            this.beginTimeLayoutControlItem.MinSize = new System.Drawing.Size(239, 24);
            this.beginTimeLayoutControlItem.Name = "beginTimeLayoutControlItem";
            this.beginTimeLayoutControlItem.Size = new System.Drawing.Size(251, 24);
            this.beginTimeLayoutControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.beginTimeLayoutControlItem.Text = "Πάροδος Εσωτεριικού Τμώματος";
            this.beginTimeLayoutControlItem.TextSize = new System.Drawing.Size(80, 13);
            // 
            // endTimeLayoutControlItem
            // 
            this.endTimeLayoutControlItem.Control = this.txtEndTime;
            this.endTimeLayoutControlItem.CustomizationFormText = "Διόρθωση Εσωτεριικού Τμώματος";
            this.endTimeLayoutControlItem.Location = new System.Drawing.Point(251, 23);
            this.endTimeLayoutControlItem.MaxSize = new System.Drawing.Size(0, 24);
            this.endTimeLayoutControlItem.MinSize = new System.Drawing.Size(229, 24);
            this.endTimeLayoutControlItem.Name = "endTimeLayoutControlItem";
            this.endTimeLayoutControlItem.Size = new System.Drawing.Size(240, 24);
            this.endTimeLayoutControlItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.endTimeLayoutControlItem.Text = "Διόρθωση Εσωτεριικού Τμώματος";
            this.endTimeLayoutControlItem.TextSize = new System.Drawing.Size(80, 13);
            // 
            // UserControl_EasingLayout
            // 
            this.UserControl_EasingLayout.Control = this.UserControl_Easing1;
            this.UserControl_EasingLayout.CustomizationFormText = "UserControl_EasingLayout";
            this.UserControl_EasingLayout.Location = new System.Drawing.Point(0, 47);
            this.UserControl_EasingLayout.Name = "UserControl_EasingLayout";
            this.UserControl_EasingLayout.Size = new System.Drawing.Size(491, 237);
            this.UserControl_EasingLayout.Text = "UserControl_EasingLayout";
            this.UserControl_EasingLayout.TextSize = new System.Drawing.Size(0, 0);
            this.UserControl_EasingLayout.TextToControlDistance = 0;
            this.UserControl_EasingLayout.TextVisible = false;
            // 
            // okButtonLayOutItem
            // 
            this.okButtonLayOutItem.Control = this.btnOk;
            this.okButtonLayOutItem.CustomizationFormText = "zoomInButtonLayOutItem";
            this.okButtonLayOutItem.Location = new System.Drawing.Point(333, 308);
            this.okButtonLayOutItem.MaxSize = new System.Drawing.Size(78, 26);
            this.okButtonLayOutItem.MinSize = new System.Drawing.Size(78, 26);
            this.okButtonLayOutItem.Name = "okButtonLayOutItem";
            this.okButtonLayOutItem.Size = new System.Drawing.Size(78, 26);
            this.okButtonLayOutItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.okButtonLayOutItem.Text = "zoomInButtonLayOutItem";
            this.okButtonLayOutItem.TextSize = new System.Drawing.Size(0, 0);
            this.okButtonLayOutItem.TextToControlDistance = 0;
            this.okButtonLayOutItem.TextVisible = false;
            // 
            // cancelButtonLayOutItem
            // 
            this.cancelButtonLayOutItem.Control = this.btnCancel;
            this.cancelButtonLayOutItem.CustomizationFormText = "cancelButtonLayOutItem";
            this.cancelButtonLayOutItem.Location = new System.Drawing.Point(411, 308);
            this.cancelButtonLayOutItem.MaxSize = new System.Drawing.Size(80, 26);
            this.cancelButtonLayOutItem.MinSize = new System.Drawing.Size(80, 26);
            this.cancelButtonLayOutItem.Name = "cancelButtonLayOutItem";
            this.cancelButtonLayOutItem.Size = new System.Drawing.Size(80, 26);
            this.cancelButtonLayOutItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.cancelButtonLayOutItem.Text = "cancelButtonLayOutItem";
            this.cancelButtonLayOutItem.TextSize = new System.Drawing.Size(0, 0);
            this.cancelButtonLayOutItem.TextToControlDistance = 0;
            this.cancelButtonLayOutItem.TextVisible = false;
            // 
            // spaceLayoutControlItem
            // 
            this.spaceLayoutControlItem.CustomizationFormText = "spaceLayoutControlItem";
            this.spaceLayoutControlItem.Location = new System.Drawing.Point(0, 308);
            this.spaceLayoutControlItem.Name = "spaceLayoutControlItem";
            this.spaceLayoutControlItem.Size = new System.Drawing.Size(333, 26);
            this.spaceLayoutControlItem.Text = "spaceLayoutControlItem";
            this.spaceLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            // 
            // enabledLayoutControlItem
            // 
            this.enabledLayoutControlItem.Control = this.chkEnabled;
            this.enabledLayoutControlItem.CustomizationFormText = "enabledLayoutControlItem";
            this.enabledLayoutControlItem.Location = new System.Drawing.Point(0, 0);
            this.enabledLayoutControlItem.Name = "enabledLayoutControlItem";
            this.enabledLayoutControlItem.Size = new System.Drawing.Size(491, 23);
            this.enabledLayoutControlItem.Text = "enabledLayoutControlItem";
            this.enabledLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.enabledLayoutControlItem.TextToControlDistance = 0;
            this.enabledLayoutControlItem.TextVisible = false;
            // 
            // cbShapesLayoutControlItem
            // 
            this.cbShapesLayoutControlItem.Control = this.cbxShapes;
            this.cbShapesLayoutControlItem.CustomizationFormText = "cbShapesLayoutControlItem";
            this.cbShapesLayoutControlItem.Location = new System.Drawing.Point(0, 284);
            this.cbShapesLayoutControlItem.Name = "cbShapesLayoutControlItem";
            this.cbShapesLayoutControlItem.Size = new System.Drawing.Size(491, 24);
            this.cbShapesLayoutControlItem.Text = "cbShapesLayoutControlItem";
            this.cbShapesLayoutControlItem.TextSize = new System.Drawing.Size(80, 13);
            // 
            // Frm_EventClipRegion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 354);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_EventClipRegion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Τροποποίηση ψαλίδας επικάλυψης";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbxShapes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBeginTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beginTimeLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endTimeLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserControl_EasingLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.okButtonLayOutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButtonLayOutItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spaceLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.enabledLayoutControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbShapesLayoutControlItem)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
