namespace Animator.MediaDrawEditor.GlobalEditors
{
    partial class Frm_EventTransformToPolygonGuide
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_EventTransformToPolygonGuide));
            this.layoutControl_Main = new DevExpress.XtraLayout.LayoutControl();
            this.checkEdit_Enable = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButton_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton_OK = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEdit_Guide = new DevExpress.XtraEditors.ComboBoxEdit();
            this.userControl_Easing = new Animator.MediaDrawEditor.GlobalEditors.UserControls.UserControl_Easing();
            this.textEdit_End = new DevExpress.XtraEditors.TextEdit();
            this.textEdit_Start = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroup_Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem_Start = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_End = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_Easing = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_Guide = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_OK = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem_Cancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem_Slot = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem_Enable = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Main)).BeginInit();
            this.layoutControl_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Enable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Guide.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_End.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Start.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Start)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_End)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Easing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Guide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_OK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Cancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_Slot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Enable)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl_Main
            // 
            this.layoutControl_Main.Controls.Add(this.checkEdit_Enable);
            this.layoutControl_Main.Controls.Add(this.simpleButton_Cancel);
            this.layoutControl_Main.Controls.Add(this.simpleButton_OK);
            this.layoutControl_Main.Controls.Add(this.comboBoxEdit_Guide);
            this.layoutControl_Main.Controls.Add(this.userControl_Easing);
            this.layoutControl_Main.Controls.Add(this.textEdit_End);
            this.layoutControl_Main.Controls.Add(this.textEdit_Start);
            this.layoutControl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl_Main.Location = new System.Drawing.Point(0, 0);
            this.layoutControl_Main.Name = "layoutControl_Main";
            this.layoutControl_Main.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(306, 207, 250, 350);
            this.layoutControl_Main.Root = this.layoutControlGroup_Root;
            this.layoutControl_Main.Size = new System.Drawing.Size(447, 304);
            this.layoutControl_Main.TabIndex = 0;
            this.layoutControl_Main.Text = "layoutControl_Main";
            // 
            // checkEdit1
            // 
            this.checkEdit_Enable.Location = new System.Drawing.Point(12, 12);
            this.checkEdit_Enable.Name = "checkEdit1";
            this.checkEdit_Enable.Properties.Caption = "Ενεργό";
            this.checkEdit_Enable.Size = new System.Drawing.Size(423, 19);
            this.checkEdit_Enable.StyleController = this.layoutControl_Main;
            this.checkEdit_Enable.TabIndex = 50;
            // 
            // simpleButton_Cancel
            // 
            this.simpleButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButton_Cancel.Location = new System.Drawing.Point(345, 270);
            this.simpleButton_Cancel.Name = "simpleButton_Cancel";
            this.simpleButton_Cancel.Size = new System.Drawing.Size(90, 22);
            this.simpleButton_Cancel.StyleController = this.layoutControl_Main;
            this.simpleButton_Cancel.TabIndex = 25;
            this.simpleButton_Cancel.Text = "Ακύρωση";
            // 
            // simpleButton_OK
            // 
            this.simpleButton_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButton_OK.Location = new System.Drawing.Point(265, 270);
            this.simpleButton_OK.Name = "simpleButton_OK";
            this.simpleButton_OK.Size = new System.Drawing.Size(76, 22);
            this.simpleButton_OK.StyleController = this.layoutControl_Main;
            this.simpleButton_OK.TabIndex = 24;
            this.simpleButton_OK.Text = "OK";
            // 
            // comboBoxEdit_TransitionProperties
            // 
            this.comboBoxEdit_Guide.Location = new System.Drawing.Point(126, 246);
            this.comboBoxEdit_Guide.Name = "comboBoxEdit_TransitionProperties";
            this.comboBoxEdit_Guide.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEdit_Guide.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEdit_Guide.Size = new System.Drawing.Size(309, 20);
            this.comboBoxEdit_Guide.StyleController = this.layoutControl_Main;
            this.comboBoxEdit_Guide.TabIndex = 7;
            // 
            // userControl_NonLinearTimeline_Easing
            // 
            this.userControl_Easing.Location = new System.Drawing.Point(12, 59);
            this.userControl_Easing.Name = "userControl_NonLinearTimeline_Easing";
            this.userControl_Easing.Size = new System.Drawing.Size(423, 183);
            this.userControl_Easing.TabIndex = 23;
            // 
            // maskedTextBox_Duration
            // 
            this.textEdit_End.Location = new System.Drawing.Point(339, 35);
            this.textEdit_End.Name = "maskedTextBox_Duration";
            this.textEdit_End.Properties.Mask.EditMask = "f";
            this.textEdit_End.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.textEdit_End.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.textEdit_End.Size = new System.Drawing.Size(96, 20);
            this.textEdit_End.StyleController = this.layoutControl_Main;
            this.textEdit_End.TabIndex = 17;
            // 
            // maskedTextBox_Delay
            // 
            this.textEdit_Start.Location = new System.Drawing.Point(126, 35);
            this.textEdit_Start.Name = "maskedTextBox_Delay";
            this.textEdit_Start.Properties.Mask.EditMask = "f";
            this.textEdit_Start.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.textEdit_Start.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.textEdit_Start.Size = new System.Drawing.Size(95, 20);
            this.textEdit_Start.StyleController = this.layoutControl_Main;
            this.textEdit_Start.TabIndex = 16;
            // 
            // layoutControlGroup_Root
            // 
            this.layoutControlGroup_Root.CustomizationFormText = "Root";
            this.layoutControlGroup_Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup_Root.GroupBordersVisible = false;
            this.layoutControlGroup_Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem_Start,
            this.layoutControlItem_End,
            this.layoutControlItem_Easing,
            this.layoutControlItem_Guide,
            this.layoutControlItem_OK,
            this.layoutControlItem_Cancel,
            this.emptySpaceItem_Slot,
            this.layoutControlItem_Enable});
            this.layoutControlGroup_Root.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup_Root.Name = "Root";
            this.layoutControlGroup_Root.Size = new System.Drawing.Size(447, 304);
            this.layoutControlGroup_Root.Text = "Root";
            this.layoutControlGroup_Root.TextVisible = false;
            // 
            // layoutControlItem_Delay
            // 
            this.layoutControlItem_Start.Control = this.textEdit_Start;
            this.layoutControlItem_Start.CustomizationFormText = "Καθυστέρηση:";
            this.layoutControlItem_Start.Location = new System.Drawing.Point(0, 23);
            this.layoutControlItem_Start.Name = "layoutControlItem_Delay";
            this.layoutControlItem_Start.Size = new System.Drawing.Size(213, 24);
            this.layoutControlItem_Start.Text = "Καθυστέρηση:";
            this.layoutControlItem_Start.TextSize = new System.Drawing.Size(110, 13);
            // 
            // layoutControlItem_Duration
            // 
            this.layoutControlItem_End.Control = this.textEdit_End;
            this.layoutControlItem_End.CustomizationFormText = "Διάρκεια:";
            this.layoutControlItem_End.Location = new System.Drawing.Point(213, 23);
            this.layoutControlItem_End.Name = "layoutControlItem_Duration";
            this.layoutControlItem_End.Size = new System.Drawing.Size(214, 24);
            this.layoutControlItem_End.Text = "Διάρκεια:";
            this.layoutControlItem_End.TextSize = new System.Drawing.Size(110, 13);
            // 
            // layoutControlItem_NonLinearTimeline_Easing
            // 
            this.layoutControlItem_Easing.Control = this.userControl_Easing;
            this.layoutControlItem_Easing.CustomizationFormText = "layoutControlItem_NonLinearTimeline_Easing";
            this.layoutControlItem_Easing.Location = new System.Drawing.Point(0, 47);
            this.layoutControlItem_Easing.Name = "layoutControlItem_NonLinearTimeline_Easing";
            this.layoutControlItem_Easing.Size = new System.Drawing.Size(427, 187);
            this.layoutControlItem_Easing.Text = "layoutControlItem_NonLinearTimeline_Easing";
            this.layoutControlItem_Easing.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_Easing.TextToControlDistance = 0;
            this.layoutControlItem_Easing.TextVisible = false;
            // 
            // layoutControlItem_TransitionProperties
            // 
            this.layoutControlItem_Guide.Control = this.comboBoxEdit_Guide;
            this.layoutControlItem_Guide.CustomizationFormText = "layoutControlItem_TransitionProperties";
            this.layoutControlItem_Guide.Location = new System.Drawing.Point(0, 234);
            this.layoutControlItem_Guide.Name = "layoutControlItem_TransitionProperties";
            this.layoutControlItem_Guide.Size = new System.Drawing.Size(427, 24);
            this.layoutControlItem_Guide.Text = "layoutControlItem_TransitionProperties";
            this.layoutControlItem_Guide.TextSize = new System.Drawing.Size(110, 13);
            // 
            // layoutControlItem_OK
            // 
            this.layoutControlItem_OK.Control = this.simpleButton_OK;
            this.layoutControlItem_OK.CustomizationFormText = "layoutControlItem_OK";
            this.layoutControlItem_OK.Location = new System.Drawing.Point(253, 258);
            this.layoutControlItem_OK.MaxSize = new System.Drawing.Size(80, 26);
            this.layoutControlItem_OK.MinSize = new System.Drawing.Size(80, 26);
            this.layoutControlItem_OK.Name = "layoutControlItem_OK";
            this.layoutControlItem_OK.Size = new System.Drawing.Size(80, 26);
            this.layoutControlItem_OK.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem_OK.Text = "layoutControlItem_OK";
            this.layoutControlItem_OK.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_OK.TextToControlDistance = 0;
            this.layoutControlItem_OK.TextVisible = false;
            // 
            // layoutControlItem_Cancel
            // 
            this.layoutControlItem_Cancel.Control = this.simpleButton_Cancel;
            this.layoutControlItem_Cancel.CustomizationFormText = "layoutControlItem_Cancel";
            this.layoutControlItem_Cancel.Location = new System.Drawing.Point(333, 258);
            this.layoutControlItem_Cancel.MaxSize = new System.Drawing.Size(94, 26);
            this.layoutControlItem_Cancel.MinSize = new System.Drawing.Size(94, 26);
            this.layoutControlItem_Cancel.Name = "layoutControlItem_Cancel";
            this.layoutControlItem_Cancel.Size = new System.Drawing.Size(94, 26);
            this.layoutControlItem_Cancel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem_Cancel.Text = "layoutControlItem_Cancel";
            this.layoutControlItem_Cancel.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_Cancel.TextToControlDistance = 0;
            this.layoutControlItem_Cancel.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem_Slot.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem_Slot.Location = new System.Drawing.Point(0, 258);
            this.emptySpaceItem_Slot.Name = "emptySpaceItem1";
            this.emptySpaceItem_Slot.Size = new System.Drawing.Size(253, 26);
            this.emptySpaceItem_Slot.Text = "emptySpaceItem1";
            this.emptySpaceItem_Slot.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem_Active
            // 
            this.layoutControlItem_Enable.Control = this.checkEdit_Enable;
            this.layoutControlItem_Enable.CustomizationFormText = "layoutControlItem_Active";
            this.layoutControlItem_Enable.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem_Enable.Name = "layoutControlItem_Active";
            this.layoutControlItem_Enable.Size = new System.Drawing.Size(427, 23);
            this.layoutControlItem_Enable.Text = "layoutControlItem_Active";
            this.layoutControlItem_Enable.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem_Enable.TextToControlDistance = 0;
            this.layoutControlItem_Enable.TextVisible = false;
            // 
            // Frm_EventTransformToPolygonGuide
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(447, 304);
            this.Controls.Add(this.layoutControl_Main);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_EventTransformToPolygonGuide";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Μετασχηματισμός σε οδηγο πολυγώνου";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl_Main)).EndInit();
            this.layoutControl_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit_Enable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit_Guide.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_End.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit_Start.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup_Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Start)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_End)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Easing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Guide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_OK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Cancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem_Slot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem_Enable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl layoutControl_Main;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup_Root;
        private DevExpress.XtraEditors.TextEdit textEdit_Start;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Start;
        private DevExpress.XtraEditors.TextEdit textEdit_End;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_End;
        private UserControls.UserControl_Easing userControl_Easing;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Easing;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit_Guide;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Guide;
        private DevExpress.XtraEditors.SimpleButton simpleButton_OK;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_OK;
        private DevExpress.XtraEditors.SimpleButton simpleButton_Cancel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Cancel;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem_Slot;
        private DevExpress.XtraEditors.CheckEdit checkEdit_Enable;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem_Enable;
    }
}
