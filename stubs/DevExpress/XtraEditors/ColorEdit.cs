// Stand-in for DevExpress (DevExpress.XtraEditors.ColorEdit): shows a colour; its own button opens
// the colour dialog, or raises ButtonClick when a handler picks the colour instead. EditValue is
// the boxed Color and is never null (Color.Empty instead).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ColorEdit : BaseEdit
    {
        private Color _Color = Color.Empty;

        public ColorEdit() : this(new RepositoryItemColorEdit()) { }

        internal ColorEdit(RepositoryItemColorEdit item) : base(item, new Button { FlatStyle = FlatStyle.Flat }, true)
        {
            Inner.Click += OnPick;
        }

        public RepositoryItemColorEdit Properties { get { return (RepositoryItemColorEdit)Item; } }

        public Color Color
        {
            get { return _Color; }
            set { EditValue = value; }
        }

        protected override object GetValue() { return _Color; }

        protected override void SetValue(object value)
        {
            _Color = value is Color ? (Color)value : Color.Empty;
            Inner.BackColor = _Color.IsEmpty ? SystemColors.Window : Color.FromArgb(255, _Color);
            Inner.ForeColor = Inner.BackColor.GetBrightness() < 0.5f ? Color.White : Color.Black;
            Inner.Text = _Color.IsEmpty ? string.Empty : _Color.Name;
        }

        private void OnPick(object sender, EventArgs e)
        {
            if (RaiseDropDownClick()) return;
            using (ColorDialog dialog = new ColorDialog { Color = _Color })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Color = dialog.Color;
            }
        }
    }
}
