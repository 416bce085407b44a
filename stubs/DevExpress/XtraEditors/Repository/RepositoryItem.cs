// Stand-in for DevExpress (DevExpress.XtraEditors.Repository): the settings of an editor. A control's
// Properties is one of these; the vertical grid keeps them in RepositoryItems and opens a row's
// value in an editor made from the row's item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>A new editor on these settings, for the grid; null for a check box, whose value
        /// the grid toggles itself.</summary>
        internal virtual BaseEdit CreateEditor() { return null; }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private readonly MaskProperties _Mask = new MaskProperties();

        public MaskProperties Mask { get { return _Mask; } }

        internal override BaseEdit CreateEditor() { return new TextEdit(this); }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private readonly EditorButtonCollection _Buttons = new EditorButtonCollection();

        public EditorButtonCollection Buttons { get { return _Buttons; } }
        public TextEditStyles TextEditStyle { get; set; }
        public event ButtonPressedEventHandler ButtonClick;

        internal void RaiseButtonClick(object editor, ButtonPressedEventArgs e)
        {
            if (ButtonClick != null) ButtonClick(editor, e);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private readonly ArrayList _Items = new ArrayList();

        public ArrayList Items { get { return _Items; } }
        public event EventHandler SelectedIndexChanged;

        /// <summary>The list is read only when an editor shows it, so there is nothing to hold back.</summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        internal void RaiseSelectedIndexChanged(object editor)
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(editor, EventArgs.Empty);
        }

        internal override BaseEdit CreateEditor() { return new ComboBoxEdit(this); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _Caption;
        internal CheckEdit Owner;

        public string Caption
        {
            get { return _Caption; }
            set { _Caption = value; if (Owner != null) Owner.Text = value; }
        }
    }

    /// <summary>MinValue and MaxValue both 0 (the default) mean no bounds.</summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemSpinEdit() { IsFloatValue = true; }

        public bool IsFloatValue { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }

        internal override BaseEdit CreateEditor() { return new SpinEdit(this); }
    }

    public class RepositoryItemColorEdit : RepositoryItemButtonEdit
    {
        internal override BaseEdit CreateEditor() { return new ColorEdit(this); }
    }

    /// <summary>Edits text over several lines, PopupFormSize high.</summary>
    public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit
    {
        public bool ShowIcon { get; set; }
        public ScrollBars ScrollBars { get; set; }
        public Size PopupFormSize { get; set; }
    }

    /// <summary>Edits its value as text.</summary>
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
        public new int Add(RepositoryItem item)
        {
            base.Add(item);
            return Count - 1;
        }
    }
}
