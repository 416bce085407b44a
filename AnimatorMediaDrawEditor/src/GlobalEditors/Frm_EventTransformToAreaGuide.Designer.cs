namespace Animator.MediaDrawEditor.GlobalEditors
{
    partial class Frm_EventTransformToAreaGuide
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_EventTransformToAreaGuide));
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.chkEnable = new DevExpress.XtraEditors.CheckEdit();
            this.cmbAnimationPath = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbAnimationType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkFollowPath = new DevExpress.XtraEditors.CheckEdit();
            this.chkApplyRotate = new DevExpress.XtraEditors.CheckEdit();
            this.chkApplyScale = new DevExpress.XtraEditors.CheckEdit();
            this.chkApplyMove = new DevExpress.XtraEditors.CheckEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.cmbAreaGuide = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ucEasing = new Animator.MediaDrawEditor.GlobalEditors.UserControls.UserControl_Easing();
            this.txtDuration = new DevExpress.XtraEditors.TextEdit();
            this.txtDelay = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroupRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutItemDelay = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemDuration = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemEasing = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemAreaGuide = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemOk = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutItemApplyMove = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemApplyScale = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemApplyRotate = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutGroupMove = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutItemFollowPath = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemAnimationPath = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemAnimationType = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemEnable = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAnimationPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAnimationType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFollowPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyRotate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyScale.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyMove.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAreaGuide.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDuration.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemEasing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAreaGuide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemApplyMove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemApplyScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemApplyRotate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemFollowPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAnimationPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAnimationType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemEnable)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl
            // 
            this.layoutControl.Controls.Add(this.chkEnable);
            this.layoutControl.Controls.Add(this.cmbAnimationPath);
            this.layoutControl.Controls.Add(this.cmbAnimationType);
            this.layoutControl.Controls.Add(this.chkFollowPath);
            this.layoutControl.Controls.Add(this.chkApplyRotate);
            this.layoutControl.Controls.Add(this.chkApplyScale);
            this.layoutControl.Controls.Add(this.chkApplyMove);
            this.layoutControl.Controls.Add(this.btnCancel);
            this.layoutControl.Controls.Add(this.btnOk);
            this.layoutControl.Controls.Add(this.cmbAreaGuide);
            this.layoutControl.Controls.Add(this.ucEasing);
            this.layoutControl.Controls.Add(this.txtDuration);
            this.layoutControl.Controls.Add(this.txtDelay);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(527, 212, 250, 350);
            this.layoutControl.Root = this.layoutControlGroupRoot;
            this.layoutControl.Size = new System.Drawing.Size(428, 448);
            this.layoutControl.TabIndex = 0;
            this.layoutControl.Text = "layoutControl";
            // 
            // chkEnable
            // 
            this.chkEnable.Location = new System.Drawing.Point(12, 12);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Properties.Caption = "Enabled";
            this.chkEnable.Size = new System.Drawing.Size(404, 19);
            this.chkEnable.StyleController = this.layoutControl;
            this.chkEnable.TabIndex = 49;
            // 
            // cmbAnimationPath
            // 
            this.cmbAnimationPath.Location = new System.Drawing.Point(124, 307);
            this.cmbAnimationPath.Name = "cmbAnimationPath";
            this.cmbAnimationPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAnimationPath.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbAnimationPath.Size = new System.Drawing.Size(279, 20);
            this.cmbAnimationPath.StyleController = this.layoutControl;
            this.cmbAnimationPath.TabIndex = 6;
            // 
            // cmbAnimationType
            // 
            this.cmbAnimationType.Location = new System.Drawing.Point(124, 331);
            this.cmbAnimationType.Name = "cmbAnimationType";
            this.cmbAnimationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAnimationType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbAnimationType.Size = new System.Drawing.Size(279, 20);
            this.cmbAnimationType.StyleController = this.layoutControl;
            this.cmbAnimationType.TabIndex = 6;
            // 
            // chkFollowPath
            // 
            this.chkFollowPath.Location = new System.Drawing.Point(25, 284);
            this.chkFollowPath.Name = "chkFollowPath";
            this.chkFollowPath.Properties.Caption = "Follow path";
            this.chkFollowPath.Size = new System.Drawing.Size(378, 19);
            this.chkFollowPath.StyleController = this.layoutControl;
            this.chkFollowPath.TabIndex = 28;
            // 
            // chkApplyRotate
            // 
            this.chkApplyRotate.Location = new System.Drawing.Point(12, 391);
            this.chkApplyRotate.Name = "chkApplyRotate";
            this.chkApplyRotate.Properties.Caption = "Apply rotate";
            this.chkApplyRotate.Size = new System.Drawing.Size(404, 19);
            this.chkApplyRotate.StyleController = this.layoutControl;
            this.chkApplyRotate.TabIndex = 27;
            // 
            // chkApplyScale
            // 
            this.chkApplyScale.Location = new System.Drawing.Point(12, 368);
            this.chkApplyScale.Name = "chkApplyScale";
            this.chkApplyScale.Properties.Caption = "Apply scale";
            this.chkApplyScale.Size = new System.Drawing.Size(404, 19);
            this.chkApplyScale.StyleController = this.layoutControl;
            this.chkApplyScale.TabIndex = 26;
            // 
            // chkApplyMove
            // 
            this.chkApplyMove.Location = new System.Drawing.Point(12, 228);
            this.chkApplyMove.Name = "chkApplyMove";
            this.chkApplyMove.Properties.Caption = "Apply move";
            this.chkApplyMove.Size = new System.Drawing.Size(404, 19);
            this.chkApplyMove.StyleController = this.layoutControl;
            this.chkApplyMove.TabIndex = 25;
            this.chkApplyMove.CheckedChanged += new System.EventHandler(this.chkApplyMove_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(338, 414);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(78, 22);
            this.btnCancel.StyleController = this.layoutControl;
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(256, 414);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(78, 22);
            this.btnOk.StyleController = this.layoutControl;
            this.btnOk.TabIndex = 23;
            this.btnOk.Text = "OK";
            // 
            // cmbAreaGuide
            // 
            this.cmbAreaGuide.Location = new System.Drawing.Point(111, 204);
            this.cmbAreaGuide.Name = "cmbAreaGuide";
            this.cmbAreaGuide.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAreaGuide.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cmbAreaGuide.Size = new System.Drawing.Size(305, 20);
            this.cmbAreaGuide.StyleController = this.layoutControl;
            this.cmbAreaGuide.TabIndex = 6;
            // 
            // ucEasing
            // 
            this.ucEasing.Location = new System.Drawing.Point(12, 59);
            this.ucEasing.Name = "ucEasing";
            this.ucEasing.Size = new System.Drawing.Size(404, 141);
            this.ucEasing.TabIndex = 22;
            // 
            // txtDuration
            // 
            this.txtDuration.Location = new System.Drawing.Point(316, 35);
            this.txtDuration.Name = "txtDuration";
            this.txtDuration.Properties.Mask.EditMask = "d";
            this.txtDuration.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtDuration.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txtDuration.Size = new System.Drawing.Size(100, 20);
            this.txtDuration.StyleController = this.layoutControl;
            this.txtDuration.TabIndex = 16;
            // 
            // txtDelay
            // 
            this.txtDelay.Location = new System.Drawing.Point(111, 35);
            this.txtDelay.Name = "txtDelay";
            this.txtDelay.Properties.Mask.EditMask = "d";
            this.txtDelay.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtDelay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txtDelay.Size = new System.Drawing.Size(102, 20);
            this.txtDelay.StyleController = this.layoutControl;
            this.txtDelay.TabIndex = 15;
            // 
            // layoutControlGroupRoot
            // 
            this.layoutControlGroupRoot.CustomizationFormText = "layoutControlGroupRoot";
            this.layoutControlGroupRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroupRoot.GroupBordersVisible = false;
            this.layoutControlGroupRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutItemDelay,
            this.layoutItemDuration,
            this.layoutItemEasing,
            this.layoutItemAreaGuide,
            this.layoutItemOk,
            this.layoutItemCancel,
            this.emptySpaceItem,
            this.layoutItemApplyMove,
            this.layoutItemApplyScale,
            this.layoutItemApplyRotate,
            this.layoutGroupMove,
            this.layoutItemEnable});
            this.layoutControlGroupRoot.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupRoot.Name = "layoutControlGroupRoot";
            this.layoutControlGroupRoot.Size = new System.Drawing.Size(428, 448);
            this.layoutControlGroupRoot.Text = "layoutControlGroupRoot";
            this.layoutControlGroupRoot.TextVisible = false;
            // 
            // layoutItemDelay
            // 
            this.layoutItemDelay.Control = this.txtDelay;
            this.layoutItemDelay.CustomizationFormText = "Delay";
            this.layoutItemDelay.Location = new System.Drawing.Point(0, 23);
            this.layoutItemDelay.Name = "layoutItemDelay";
            this.layoutItemDelay.Size = new System.Drawing.Size(205, 24);
            this.layoutItemDelay.Text = "Delay";
            this.layoutItemDelay.TextSize = new System.Drawing.Size(95, 13);
            // 
            // layoutItemDuration
            // 
            this.layoutItemDuration.Control = this.txtDuration;
            this.layoutItemDuration.CustomizationFormText = "Duration";
            this.layoutItemDuration.Location = new System.Drawing.Point(205, 23);
            this.layoutItemDuration.Name = "layoutItemDuration";
            this.layoutItemDuration.Size = new System.Drawing.Size(203, 24);
            this.layoutItemDuration.Text = "Duration";
            this.layoutItemDuration.TextSize = new System.Drawing.Size(95, 13);
            // 
            // layoutItemEasing
            // 
            this.layoutItemEasing.Control = this.ucEasing;
            this.layoutItemEasing.CustomizationFormText = "Easing";
            this.layoutItemEasing.Location = new System.Drawing.Point(0, 47);
            this.layoutItemEasing.Name = "layoutItemEasing";
            this.layoutItemEasing.Size = new System.Drawing.Size(408, 145);
            this.layoutItemEasing.Text = "Easing";
            this.layoutItemEasing.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemEasing.TextToControlDistance = 0;
            this.layoutItemEasing.TextVisible = false;
            // 
            // layoutItemAreaGuide
            // 
            this.layoutItemAreaGuide.Control = this.cmbAreaGuide;
            this.layoutItemAreaGuide.CustomizationFormText = "Area guide";
            this.layoutItemAreaGuide.Location = new System.Drawing.Point(0, 192);
            this.layoutItemAreaGuide.Name = "layoutItemAreaGuide";
            this.layoutItemAreaGuide.Size = new System.Drawing.Size(408, 24);
            this.layoutItemAreaGuide.Text = "Area guide";
            this.layoutItemAreaGuide.TextSize = new System.Drawing.Size(95, 13);
            // 
            // layoutItemOk
            // 
            this.layoutItemOk.Control = this.btnOk;
            this.layoutItemOk.CustomizationFormText = "layoutItemOk";
            this.layoutItemOk.Location = new System.Drawing.Point(244, 402);
            this.layoutItemOk.MaxSize = new System.Drawing.Size(82, 26);
            this.layoutItemOk.MinSize = new System.Drawing.Size(82, 26);
            this.layoutItemOk.Name = "layoutItemOk";
            this.layoutItemOk.Size = new System.Drawing.Size(82, 26);
            this.layoutItemOk.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutItemOk.Text = "layoutItemOk";
            this.layoutItemOk.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemOk.TextToControlDistance = 0;
            this.layoutItemOk.TextVisible = false;
            // 
            // layoutItemCancel
            // 
            this.layoutItemCancel.Control = this.btnCancel;
            this.layoutItemCancel.CustomizationFormText = "layoutItemCancel";
            this.layoutItemCancel.Location = new System.Drawing.Point(326, 402);
            this.layoutItemCancel.MaxSize = new System.Drawing.Size(82, 26);
            this.layoutItemCancel.MinSize = new System.Drawing.Size(82, 26);
            this.layoutItemCancel.Name = "layoutItemCancel";
            this.layoutItemCancel.Size = new System.Drawing.Size(82, 26);
            this.layoutItemCancel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutItemCancel.Text = "layoutItemCancel";
            this.layoutItemCancel.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemCancel.TextToControlDistance = 0;
            this.layoutItemCancel.TextVisible = false;
            // 
            // emptySpaceItem
            // 
            this.emptySpaceItem.CustomizationFormText = "emptySpaceItem";
            this.emptySpaceItem.Location = new System.Drawing.Point(0, 402);
            this.emptySpaceItem.Name = "emptySpaceItem";
            this.emptySpaceItem.Size = new System.Drawing.Size(244, 26);
            this.emptySpaceItem.Text = "emptySpaceItem";
            this.emptySpaceItem.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutItemApplyMove
            // 
            this.layoutItemApplyMove.Control = this.chkApplyMove;
            this.layoutItemApplyMove.CustomizationFormText = "layoutItemApplyMove";
            this.layoutItemApplyMove.Location = new System.Drawing.Point(0, 216);
            this.layoutItemApplyMove.Name = "layoutItemApplyMove";
            this.layoutItemApplyMove.Size = new System.Drawing.Size(408, 23);
            this.layoutItemApplyMove.Text = "layoutItemApplyMove";
            this.layoutItemApplyMove.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemApplyMove.TextToControlDistance = 0;
            this.layoutItemApplyMove.TextVisible = false;
            // 
            // layoutItemApplyScale
            // 
            this.layoutItemApplyScale.Control = this.chkApplyScale;
            this.layoutItemApplyScale.CustomizationFormText = "layoutItemApplyScale";
            this.layoutItemApplyScale.Location = new System.Drawing.Point(0, 356);
            this.layoutItemApplyScale.Name = "layoutItemApplyScale";
            this.layoutItemApplyScale.Size = new System.Drawing.Size(408, 23);
            this.layoutItemApplyScale.Text = "layoutItemApplyScale";
            this.layoutItemApplyScale.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemApplyScale.TextToControlDistance = 0;
            this.layoutItemApplyScale.TextVisible = false;
            // 
            // layoutItemApplyRotate
            // 
            this.layoutItemApplyRotate.Control = this.chkApplyRotate;
            this.layoutItemApplyRotate.CustomizationFormText = "layoutItemApplyRotate";
            this.layoutItemApplyRotate.Location = new System.Drawing.Point(0, 379);
            this.layoutItemApplyRotate.Name = "layoutItemApplyRotate";
            this.layoutItemApplyRotate.Size = new System.Drawing.Size(408, 23);
            this.layoutItemApplyRotate.Text = "layoutItemApplyRotate";
            this.layoutItemApplyRotate.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemApplyRotate.TextToControlDistance = 0;
            this.layoutItemApplyRotate.TextVisible = false;
            // 
            // layoutGroupMove
            // 
            this.layoutGroupMove.CustomizationFormText = "Move";
            this.layoutGroupMove.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutItemFollowPath,
            this.layoutItemAnimationPath,
            this.layoutItemAnimationType});
            this.layoutGroupMove.Location = new System.Drawing.Point(0, 239);
            this.layoutGroupMove.Name = "layoutGroupMove";
            this.layoutGroupMove.Size = new System.Drawing.Size(408, 117);
            this.layoutGroupMove.Text = "Move";
            // 
            // layoutItemFollowPath
            // 
            this.layoutItemFollowPath.Control = this.chkFollowPath;
            this.layoutItemFollowPath.CustomizationFormText = "layoutItemFollowPath";
            this.layoutItemFollowPath.Location = new System.Drawing.Point(0, 0);
            this.layoutItemFollowPath.Name = "layoutItemFollowPath";
            this.layoutItemFollowPath.Size = new System.Drawing.Size(382, 23);
            this.layoutItemFollowPath.Text = "layoutItemFollowPath";
            this.layoutItemFollowPath.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemFollowPath.TextToControlDistance = 0;
            this.layoutItemFollowPath.TextVisible = false;
            // 
            // layoutItemAnimationPath
            // 
            this.layoutItemAnimationPath.Control = this.cmbAnimationPath;
            this.layoutItemAnimationPath.CustomizationFormText = "Animation path";
            this.layoutItemAnimationPath.Location = new System.Drawing.Point(0, 23);
            this.layoutItemAnimationPath.Name = "layoutItemAnimationPath";
            this.layoutItemAnimationPath.Size = new System.Drawing.Size(382, 24);
            this.layoutItemAnimationPath.Text = "Animation path";
            this.layoutItemAnimationPath.TextSize = new System.Drawing.Size(95, 13);
            // 
            // layoutItemAnimationType
            // 
            this.layoutItemAnimationType.Control = this.cmbAnimationType;
            this.layoutItemAnimationType.CustomizationFormText = "Animation type";
            this.layoutItemAnimationType.Location = new System.Drawing.Point(0, 47);
            this.layoutItemAnimationType.Name = "layoutItemAnimationType";
            this.layoutItemAnimationType.Size = new System.Drawing.Size(382, 24);
            this.layoutItemAnimationType.Text = "Animation type";
            this.layoutItemAnimationType.TextSize = new System.Drawing.Size(95, 13);
            // 
            // layoutItemEnable
            // 
            this.layoutItemEnable.Control = this.chkEnable;
            this.layoutItemEnable.CustomizationFormText = "layoutItemEnable";
            this.layoutItemEnable.Location = new System.Drawing.Point(0, 0);
            this.layoutItemEnable.Name = "layoutItemEnable";
            this.layoutItemEnable.Size = new System.Drawing.Size(408, 23);
            this.layoutItemEnable.Text = "layoutItemEnable";
            this.layoutItemEnable.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemEnable.TextToControlDistance = 0;
            this.layoutItemEnable.TextVisible = false;
            // 
            // Frm_EventTransformToAreaGuide
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(428, 448);
            this.Controls.Add(this.layoutControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_EventTransformToAreaGuide";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Transform to area guide";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkEnable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAnimationPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAnimationType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFollowPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyRotate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyScale.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyMove.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAreaGuide.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDuration.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemEasing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAreaGuide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemApplyMove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemApplyScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemApplyRotate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGroupMove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemFollowPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAnimationPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemAnimationType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemEnable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupRoot;
        private DevExpress.XtraEditors.TextEdit txtDelay;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemDelay;
        private DevExpress.XtraEditors.TextEdit txtDuration;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemDuration;
        private Animator.MediaDrawEditor.GlobalEditors.UserControls.UserControl_Easing ucEasing;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemEasing;
        private DevExpress.XtraEditors.ComboBoxEdit cmbAreaGuide;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemAreaGuide;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemOk;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemCancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem;
        private DevExpress.XtraEditors.CheckEdit chkApplyRotate;
        private DevExpress.XtraEditors.CheckEdit chkApplyScale;
        private DevExpress.XtraEditors.CheckEdit chkApplyMove;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemApplyMove;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemApplyScale;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemApplyRotate;
        private DevExpress.XtraEditors.CheckEdit chkFollowPath;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemFollowPath;
        private DevExpress.XtraEditors.ComboBoxEdit cmbAnimationType;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemAnimationType;
        private DevExpress.XtraEditors.ComboBoxEdit cmbAnimationPath;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemAnimationPath;
        private DevExpress.XtraLayout.LayoutControlGroup layoutGroupMove;
        private DevExpress.XtraEditors.CheckEdit chkEnable;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemEnable;
    }
}
