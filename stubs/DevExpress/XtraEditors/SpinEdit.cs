// Stand-in for DevExpress (DevExpress.XtraEditors.SpinEdit): a number box with up/down arrows. Its
// value is a decimal kept within Properties.MinValue and MaxValue (no bounds when both are 0).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class SpinEdit : BaseEdit
    {
        public SpinEdit() : this(new RepositoryItemSpinEdit()) { }

        internal SpinEdit(RepositoryItemSpinEdit item) : base(item, new NumericUpDown(), true) { ApplyBounds(); }

        public RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)Item; } }

        private NumericUpDown Spin { get { return (NumericUpDown)Inner; } }

        public decimal Value
        {
            get { return Spin.Value; }
            set { EditValue = value; }
        }

        protected override object GetValue() { return Spin.Value; }

        protected override void SetValue(object value)
        {
            ApplyBounds();
            decimal number = Convert.ToDecimal(value);
            Spin.Value = Math.Max(Spin.Minimum, Math.Min(Spin.Maximum, Properties.IsFloatValue ? number : Math.Round(number)));
        }

        // Properties may change after the editor is made, so the bounds are read again before use.
        private void ApplyBounds()
        {
            bool bounded = Properties.MinValue != 0 || Properties.MaxValue != 0;
            Spin.Minimum = bounded ? Properties.MinValue : decimal.MinValue;
            Spin.Maximum = bounded ? Properties.MaxValue : decimal.MaxValue;
            Spin.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SetValue(Spin.Value);
        }
    }
}
