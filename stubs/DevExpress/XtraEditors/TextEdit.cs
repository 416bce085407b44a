// Stand-in for DevExpress (DevExpress.XtraEditors.TextEdit): a text box. With a numeric mask only a
// number can be typed and EditValue gives it as a double. In the grid it also edits the button-edit
// and memo rows (several lines for a memo).
using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        private object _Value;
        private bool _Setting;

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        internal TextEdit(RepositoryItemTextEdit item) : base(item, new TextBox(), false)
        {
            RepositoryItemMemoExEdit memo = item as RepositoryItemMemoExEdit;
            if (memo != null)
            {
                TextBox.Multiline = TextBox.AcceptsReturn = true;
                TextBox.ScrollBars = memo.ScrollBars;
            }
            TextBox.TextChanged += OnTextChanged;
            TextBox.KeyPress += OnKeyPress;
        }

        public RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)Item; } }

        private TextBox TextBox { get { return (TextBox)Inner; } }

        private bool IsNumeric { get { return Properties.Mask.MaskType == MaskType.Numeric; } }

        protected override object GetValue() { return _Value; }

        protected override void SetValue(object value)
        {
            _Value = value;
            _Setting = true;
            TextBox.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
            _Setting = false;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            if (_Setting) return;
            double number;
            if (!IsNumeric)
                _Value = TextBox.Text;
            else if (double.TryParse(TextBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
                _Value = number;
            else
                _Value = null;
        }

        // A numeric editor takes digits, signs and the separators of the current culture only.
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            NumberFormatInfo format = NumberFormatInfo.CurrentInfo;
            string key = e.KeyChar.ToString();
            if (IsNumeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && key != format.NegativeSign
                && key != format.PositiveSign && key != format.NumberDecimalSeparator && key != format.NumberGroupSeparator)
                e.Handled = true;
        }
    }
}
