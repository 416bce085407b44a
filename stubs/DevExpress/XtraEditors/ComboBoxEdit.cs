// Stand-in for DevExpress (DevExpress.XtraEditors.ComboBoxEdit): a combo box on Properties.Items.
// HideTextEditor and DisableTextEditor make it a drop-down list; Standard lets text be typed.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : BaseEdit
    {
        private int _Index = -1;
        private object _Value;

        public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }

        internal ComboBoxEdit(RepositoryItemComboBox item) : base(item, new ComboBox(), true)
        {
            ComboBox.DropDown += (s, e) => ShowValue();
            ComboBox.SelectionChangeCommitted += OnSelectionChangeCommitted;
            ComboBox.TextUpdate += (s, e) => { _Value = ComboBox.Text; _Index = Properties.Items.IndexOf(_Value); };
        }

        public RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)Item; } }

        private ComboBox ComboBox { get { return (ComboBox)Inner; } }

        /// <summary>-1 (or any index outside the list) clears the selection.</summary>
        public int SelectedIndex
        {
            get { return _Index; }
            set
            {
                _Index = value >= 0 && value < Properties.Items.Count ? value : -1;
                _Value = _Index < 0 ? null : Properties.Items[_Index];
                ShowValue();
            }
        }

        /// <summary>A value that is not in the list is kept as it is, with no item selected.</summary>
        public object SelectedItem
        {
            get { return _Value; }
            set { SetValue(value); }
        }

        protected override object GetValue() { return _Value; }

        protected override void SetValue(object value)
        {
            _Value = value;
            _Index = Properties.Items.IndexOf(value);
            ShowValue();
        }

        // The list is copied from Properties.Items each time, as items may be added at any time.
        private void ShowValue()
        {
            ComboBox.Items.Clear();
            ComboBox.Items.AddRange(Properties.Items.ToArray());
            ComboBox.SelectedIndex = _Index;
            if (_Index < 0 && ComboBox.DropDownStyle == ComboBoxStyle.DropDown)
                ComboBox.Text = Convert.ToString(_Value);
        }

        private void OnSelectionChangeCommitted(object sender, EventArgs e)
        {
            _Index = ComboBox.SelectedIndex;
            _Value = ComboBox.SelectedItem;
            Properties.RaiseSelectedIndexChanged(this);
            OnValuePicked();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ComboBox.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard
                ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            ShowValue();
        }
    }
}
