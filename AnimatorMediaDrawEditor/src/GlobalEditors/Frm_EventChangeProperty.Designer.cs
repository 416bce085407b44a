using Animator.MediaDrawEditor.Support;

namespace Animator.MediaDrawEditor.GlobalEditors
{
    partial class Frm_EventChangeProperty
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.TextEdit textEditDuration;
        private DevExpress.XtraEditors.TextEdit textEditDelay;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.ListBoxControl listBoxControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private Animator.MediaDrawEditor.GlobalEditors.UserControls.UserControl_Easing userControl_Easing1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_EventChangeProperty));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.userControl_Easing1 = new Animator.MediaDrawEditor.GlobalEditors.UserControls.UserControl_Easing();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.textEditDuration = new DevExpress.XtraEditors.TextEdit();
            this.textEditDelay = new DevExpress.XtraEditors.TextEdit();
            this.listBoxControl1 = new DevExpress.XtraEditors.ListBoxControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDuration.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.checkEdit1);
            this.layoutControl1.Controls.Add(this.userControl_Easing1);
            this.layoutControl1.Controls.Add(this.simpleButtonCancel);
            this.layoutControl1.Controls.Add(this.simpleButtonOk);
            this.layoutControl1.Controls.Add(this.panelControl1);
            this.layoutControl1.Controls.Add(this.textEditDuration);
            this.layoutControl1.Controls.Add(this.textEditDelay);
            this.layoutControl1.Controls.Add(this.listBoxControl1);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = StringLookup.Get(5077);
            this.layoutControl1.OptionsItemText.TextAlignMode = DevExpress.XtraLayout.TextAlignMode.AlignInGroupsRecursive;
            this.layoutControl1.OptionsView.AllowHotTrack = true;
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(439, 478);
            this.layoutControl1.TabIndex = 0;
            // 
            // checkEdit1
            // 
            this.checkEdit1.Location = new System.Drawing.Point(13, 13);
            this.checkEdit1.Name = StringLookup.Get(33997);
            this.checkEdit1.Properties.Caption = StringLookup.Get(34030);
            this.checkEdit1.Size = new System.Drawing.Size(413, 19);
            this.checkEdit1.StyleController = this.layoutControl1;
            this.checkEdit1.TabIndex = 23;
            // 
            // userControl_Easing1
            // 
            this.userControl_Easing1.Location = new System.Drawing.Point(13, 60);
            this.userControl_Easing1.Name = StringLookup.Get(34471);
            this.userControl_Easing1.Size = new System.Drawing.Size(413, 124);
            this.userControl_Easing1.TabIndex = 14;
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Location = new System.Drawing.Point(321, 436);
            this.simpleButtonCancel.Name = StringLookup.Get(6344);
            this.simpleButtonCancel.Size = new System.Drawing.Size(105, 29);
            this.simpleButtonCancel.StyleController = this.layoutControl1;
            this.simpleButtonCancel.TabIndex = 9;
            this.simpleButtonCancel.Text = StringLookup.Get(6363);
            // 
            // simpleButtonOk
            // 
            this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOk.Location = new System.Drawing.Point(211, 436);
            this.simpleButtonOk.Name = StringLookup.Get(6376);
            this.simpleButtonOk.Size = new System.Drawing.Size(106, 29);
            this.simpleButtonOk.StyleController = this.layoutControl1;
            this.simpleButtonOk.TabIndex = 8;
            this.simpleButtonOk.Text = StringLookup.Get(6387);
            // 
            // panelControl1
            // 
            this.panelControl1.Location = new System.Drawing.Point(50, 390);
            this.panelControl1.Name = StringLookup.Get(50013);
            this.panelControl1.Size = new System.Drawing.Size(376, 42);
            this.panelControl1.TabIndex = 7;
            // 
            // textEditDuration
            // 
            this.textEditDuration.Location = new System.Drawing.Point(296, 36);
            this.textEditDuration.Name = StringLookup.Get(34452);
            this.textEditDuration.Properties.Mask.EditMask = StringLookup.Get(34447);
            this.textEditDuration.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.textEditDuration.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.textEditDuration.Size = new System.Drawing.Size(130, 20);
            this.textEditDuration.StyleController = this.layoutControl1;
            this.textEditDuration.TabIndex = 5;
            // 
            // textEditDelay
            // 
            this.textEditDelay.Location = new System.Drawing.Point(72, 36);
            this.textEditDelay.Name = StringLookup.Get(6294);
            this.textEditDelay.Properties.Mask.EditMask = StringLookup.Get(34447);
            this.textEditDelay.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.textEditDelay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.textEditDelay.Size = new System.Drawing.Size(144, 20);
            this.textEditDelay.StyleController = this.layoutControl1;
            this.textEditDelay.TabIndex = 4;
            // 
            // listBoxControl1
            // 
            this.listBoxControl1.Location = new System.Drawing.Point(13, 204);
            this.listBoxControl1.Name = StringLookup.Get(85817);
            this.listBoxControl1.Size = new System.Drawing.Size(413, 182);
            this.listBoxControl1.StyleController = this.layoutControl1;
            this.listBoxControl1.TabIndex = 6;
            this.listBoxControl1.SelectedIndexChanged += new System.EventHandler(this.listBoxControl1_SelectedIndexChanged);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = StringLookup.Get(5533);
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.layoutControlItem4,
            this.layoutControlItem5,
            this.layoutControlItem6,
            this.emptySpaceItem1,
            this.layoutControlItem7,
            this.layoutControlItem8});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = StringLookup.Get(5533);
            this.layoutControlGroup1.Size = new System.Drawing.Size(439, 478);
            this.layoutControlGroup1.Text = StringLookup.Get(5533);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.textEditDelay;
            this.layoutControlItem1.CustomizationFormText = StringLookup.Get(34516);
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 23);
            this.layoutControlItem1.Name = StringLookup.Get(5784);
            this.layoutControlItem1.Size = new System.Drawing.Size(207, 24);
            this.layoutControlItem1.Text = StringLookup.Get(34516);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(55, 13);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.textEditDuration;
            this.layoutControlItem2.CustomizationFormText = StringLookup.Get(34543);
            this.layoutControlItem2.Location = new System.Drawing.Point(207, 23);
            this.layoutControlItem2.Name = StringLookup.Get(5589);
            this.layoutControlItem2.Size = new System.Drawing.Size(210, 24);
            this.layoutControlItem2.Text = StringLookup.Get(34543);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(72, 13);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.listBoxControl1;
            this.layoutControlItem3.CustomizationFormText = StringLookup.Get(181404);
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 175);
            this.layoutControlItem3.Name = StringLookup.Get(5679);
            this.layoutControlItem3.Size = new System.Drawing.Size(417, 202);
            this.layoutControlItem3.Text = StringLookup.Get(181427);
            this.layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(113, 13);
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.panelControl1;
            this.layoutControlItem4.CustomizationFormText = StringLookup.Get(85985);
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 377);
            this.layoutControlItem4.Name = StringLookup.Get(181476);
            this.layoutControlItem4.Size = new System.Drawing.Size(417, 46);
            this.layoutControlItem4.Text = StringLookup.Get(85985);
            this.layoutControlItem4.TextSize = new System.Drawing.Size(33, 13);
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.simpleButtonOk;
            this.layoutControlItem5.CustomizationFormText = StringLookup.Get(5939);
            this.layoutControlItem5.Location = new System.Drawing.Point(198, 423);
            this.layoutControlItem5.MaxSize = new System.Drawing.Size(110, 33);
            this.layoutControlItem5.MinSize = new System.Drawing.Size(110, 33);
            this.layoutControlItem5.Name = StringLookup.Get(5939);
            this.layoutControlItem5.Size = new System.Drawing.Size(110, 33);
            this.layoutControlItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem5.Text = StringLookup.Get(5939);
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextToControlDistance = 0;
            this.layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.simpleButtonCancel;
            this.layoutControlItem6.CustomizationFormText = StringLookup.Get(6092);
            this.layoutControlItem6.Location = new System.Drawing.Point(308, 423);
            this.layoutControlItem6.MaxSize = new System.Drawing.Size(109, 33);
            this.layoutControlItem6.MinSize = new System.Drawing.Size(109, 33);
            this.layoutControlItem6.Name = StringLookup.Get(6092);
            this.layoutControlItem6.Size = new System.Drawing.Size(109, 33);
            this.layoutControlItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem6.Text = StringLookup.Get(6092);
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextToControlDistance = 0;
            this.layoutControlItem6.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.CustomizationFormText = StringLookup.Get(5753);
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 423);
            this.emptySpaceItem1.Name = StringLookup.Get(5753);
            this.emptySpaceItem1.Size = new System.Drawing.Size(198, 33);
            this.emptySpaceItem1.Text = StringLookup.Get(5753);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.userControl_Easing1;
            this.layoutControlItem7.CustomizationFormText = StringLookup.Get(6006);
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 47);
            this.layoutControlItem7.Name = StringLookup.Get(35224);
            this.layoutControlItem7.Size = new System.Drawing.Size(417, 128);
            this.layoutControlItem7.Text = StringLookup.Get(6006);
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextToControlDistance = 0;
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.checkEdit1;
            this.layoutControlItem8.CustomizationFormText = StringLookup.Get(6175);
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem8.Name = StringLookup.Get(6175);
            this.layoutControlItem8.Size = new System.Drawing.Size(417, 23);
            this.layoutControlItem8.Text = StringLookup.Get(6175);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextToControlDistance = 0;
            this.layoutControlItem8.TextVisible = false;
            // 
            // Frm_EventChangeProperty
            // 
            this.AcceptButton = this.simpleButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.ClientSize = new System.Drawing.Size(439, 478);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.Get(6435))));
            this.Name = StringLookup.Get(181493);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringLookup.Get(181540);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDuration.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
