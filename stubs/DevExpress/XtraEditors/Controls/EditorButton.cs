// Stand-in for DevExpress (DevExpress.XtraEditors.Controls): the buttons shown at the right of an
// editor and the event their click raises.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Combo is the editor's own drop-down (the list of a combo, the colour picker, the spin
    /// arrows); the other kinds are extra buttons that raise ButtonClick.</summary>
    public enum ButtonPredefines { Combo, Close, Delete, Plus }

    public enum TextEditStyles { Standard, HideTextEditor, DisableTextEditor }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Combo) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public EditorButton(ButtonPredefines kind, string toolTip) : this(kind) { }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip,
            object tag, SuperToolTip superTip, bool enableImageTransparency) : this(kind) { }

        public ButtonPredefines Kind { get; private set; }

        /// <summary>The text shown on the button.</summary>
        internal string Glyph
        {
            get
            {
                switch (Kind)
                {
                    case ButtonPredefines.Close: return "…";
                    case ButtonPredefines.Delete: return "×";
                    case ButtonPredefines.Plus: return "+";
                    default: return "▾";
                }
            }
        }
    }

    public class EditorButtonCollection : List<EditorButton> { }
}
