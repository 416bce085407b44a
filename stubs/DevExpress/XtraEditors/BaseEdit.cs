// Stand-in for DevExpress (DevExpress.XtraEditors): the common part of the value editors. Each is a
// plain WinForms control (Inner) filling the editor, with the extra editor buttons of its
// Properties docked at the right.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public interface IStyleController { }

    public abstract class BaseEdit : Control
    {
        internal readonly RepositoryItem Item;
        protected readonly Control Inner;
        private readonly bool _HasDropDown;

        /// <param name="hasDropDown">True when the editor has its own drop-down, which then stands
        /// for the Combo-kind buttons.</param>
        protected BaseEdit(RepositoryItem item, Control inner, bool hasDropDown)
        {
            Item = item;
            Inner = inner;
            _HasDropDown = hasDropDown;
            inner.Dock = DockStyle.Fill;
            Controls.Add(inner);
        }

        public IStyleController StyleController { get; set; }

        /// <summary>Setting it from code counts as a new value, like a value the user picks.</summary>
        public object EditValue
        {
            get { return GetValue(); }
            set { SetValue(value); OnValuePicked(); }
        }

        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>Raised when a value is set from code or picked from a list or dialog (not
        /// while text is typed), so the grid takes it at once.</summary>
        internal event EventHandler ValuePicked;

        protected abstract object GetValue();
        protected abstract void SetValue(object value);

        protected void OnValuePicked()
        {
            if (ValuePicked != null) ValuePicked(this, EventArgs.Empty);
        }

        // The buttons are made when the editor is first shown, after the designer has filled
        // Properties.Buttons. A plain button edit with no buttons gets one.
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            RepositoryItemButtonEdit buttonEdit = Item as RepositoryItemButtonEdit;
            EditorButtonCollection buttons = buttonEdit == null ? new EditorButtonCollection() : buttonEdit.Buttons;
            if (buttons.Count == 0 && Item.GetType() == typeof(RepositoryItemButtonEdit))
                buttons = new EditorButtonCollection { new EditorButton(ButtonPredefines.Close) };
            foreach (EditorButton editorButton in buttons)
            {
                if (_HasDropDown && editorButton.Kind == ButtonPredefines.Combo) continue;
                EditorButton pressed = editorButton;
                Button button = new Button { Text = pressed.Glyph, Width = 22, Dock = DockStyle.Right, TabStop = false };
                button.Click += (s, e) => OnButtonClick(pressed);
                Controls.Add(button);
            }
            // Mono gives a docked text box its one-line height again when the handles are made.
            PerformLayout();
        }

        /// <summary>The editor's own drop-down was pressed: a ButtonClick handler, when there is
        /// one, gets it as the Combo-kind button. False when there is none; the editor then opens
        /// its drop-down itself.</summary>
        protected bool RaiseDropDownClick()
        {
            if (ButtonClick == null) return false;
            OnButtonClick(new EditorButton(ButtonPredefines.Combo));
            return true;
        }

        private void OnButtonClick(EditorButton button)
        {
            ButtonPressedEventArgs e = new ButtonPressedEventArgs(button);
            if (ButtonClick != null) ButtonClick(this, e);
            ((RepositoryItemButtonEdit)Item).RaiseButtonClick(this, e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Inner.Focus();
        }
    }
}
