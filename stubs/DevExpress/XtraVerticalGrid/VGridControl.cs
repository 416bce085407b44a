// Stand-in for DevExpress (DevExpress.XtraVerticalGrid): the vertical property grid. It draws its
// rows one under another (categories as headers, editor rows as caption | value), opens a clicked
// value in an editor made from the row's RowEdit (a bool is toggled at once), and raises
// CellValueChanged when an edited value differs from the row's value.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>
    /// In this stub the arguments carry only the row and the value. The DevExpress class also gives
    /// the record index and the cell index.
    /// </summary>
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(BaseRow row, object value)
        {
            Row = row;
            Value = value;
        }

        public BaseRow Row { get; private set; }
        public object Value { get; private set; }
    }

    public class VGridControlBase : Panel
    {
        private const int Indent = 12;
        private readonly RepositoryItemCollection _RepositoryItems = new RepositoryItemCollection();
        private readonly VGridRows _Rows;
        private BaseEdit _Editor;
        private BaseRow _EditRow;

        public VGridControlBase()
        {
            _Rows = new VGridRows(this, null);
            AutoScroll = true;
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = SystemColors.Window;
        }

        public RepositoryItemCollection RepositoryItems { get { return _RepositoryItems; } }
        public VGridRows Rows { get { return _Rows; } }

        /// <summary>Raised after an edit changed a row's Properties.Value; the value has the type of
        /// the row's previous value where it converts to it.</summary>
        public event EventHandler<CellValueChangedEventArgs> CellValueChanged;

        private int RowHeight { get { return Font.Height + 6; } }
        private int CaptionWidth { get { return ClientSize.Width * 2 / 5; } }

        /// <summary>Closes the open editor, keeping its value.</summary>
        public void CloseEditor()
        {
            CommitEditor();
            HideEditor();
        }

        internal void OnRowsChanged()
        {
            HideEditor();
            AutoScrollMinSize = new Size(0, ShownRows().Count * RowHeight);
            Invalidate();
        }

        // The rows from top to bottom, each with its depth in the categories.
        private List<KeyValuePair<BaseRow, int>> ShownRows()
        {
            List<KeyValuePair<BaseRow, int>> shown = new List<KeyValuePair<BaseRow, int>>();
            AddShown(shown, _Rows, 0);
            return shown;
        }

        private static void AddShown(List<KeyValuePair<BaseRow, int>> shown, VGridRows rows, int depth)
        {
            foreach (BaseRow row in rows)
            {
                shown.Add(new KeyValuePair<BaseRow, int>(row, depth));
                CategoryRow category = row as CategoryRow;
                // A category's children are always listed here: this stub has no collapsing. In
                // DevExpress a category row can be collapsed to hide its children.
                if (category != null)
                    AddShown(shown, category.ChildRows, depth + 1);
            }
        }

        private static string ToText(object value)
        {
            return value == null ? string.Empty : TypeDescriptor.GetConverter(value).ConvertToString(null, CultureInfo.CurrentCulture, value);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int y = AutoScrollPosition.Y, width = ClientSize.Width, split = CaptionWidth, height = RowHeight;
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                foreach (KeyValuePair<BaseRow, int> shown in ShownRows())
                {
                    RowProperties properties = shown.Key.Properties;
                    Rectangle caption = Rectangle.FromLTRB(shown.Value * Indent + 4, y, split, y + height);
                    if (shown.Key is CategoryRow)
                    {
                        g.FillRectangle(SystemBrushes.Control, 0, y, width, height);
                        TextRenderer.DrawText(g, properties.Caption, bold, new Rectangle(caption.Left, y, width, height), ForeColor, flags);
                    }
                    else
                    {
                        TextRenderer.DrawText(g, properties.Caption, Font, caption, ForeColor, flags);
                        g.DrawLine(SystemPens.ControlLight, split, y, split, y + height);
                        PaintValue(g, properties, Rectangle.FromLTRB(split + 4, y, width, y + height), flags);
                    }
                    g.DrawLine(SystemPens.ControlLight, 0, y + height - 1, width, y + height - 1);
                    y += height;
                }
            }
        }

        private void PaintValue(Graphics g, RowProperties properties, Rectangle cell, TextFormatFlags flags)
        {
            object value = properties.Value;
            if (value is bool)
            {
                ControlPaint.DrawCheckBox(g, cell.Left, cell.Top + (cell.Height - 13) / 2, 13, 13,
                    (bool)value ? ButtonState.Checked : ButtonState.Normal);
                return;
            }
            if (value is Color)
            {
                Rectangle swatch = new Rectangle(cell.Left, cell.Top + 3, 20, cell.Height - 7);
                using (SolidBrush brush = new SolidBrush((Color)value))
                    g.FillRectangle(brush, swatch);
                g.DrawRectangle(SystemPens.ControlDark, swatch);
                cell = Rectangle.FromLTRB(swatch.Right + 4, cell.Top, cell.Right, cell.Bottom);
            }
            TextRenderer.DrawText(g, ToText(value), Font, cell, ForeColor, flags);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            CloseEditor();
            List<KeyValuePair<BaseRow, int>> shown = ShownRows();
            int index = (e.Y - AutoScrollPosition.Y) / RowHeight;
            if (e.X < CaptionWidth || index >= shown.Count || shown[index].Key is CategoryRow)
                return;
            BaseRow row = shown[index].Key;
            object value = row.Properties.Value;
            RepositoryItem item = row.Properties.RowEdit
                ?? (value is bool ? new RepositoryItemCheckEdit()
                : value is Color ? new RepositoryItemColorEdit()
                : (RepositoryItem)new RepositoryItemTextEdit());
            BaseEdit editor = item.CreateEditor();
            if (editor == null)
            {
                SetCellValue(row, !(value is bool && (bool)value));
                return;
            }
            RepositoryItemMemoExEdit memo = item as RepositoryItemMemoExEdit;
            int height = memo != null ? Math.Max(RowHeight, memo.PopupFormSize.Height) : RowHeight;
            editor.Bounds = new Rectangle(CaptionWidth, index * RowHeight + AutoScrollPosition.Y, ClientSize.Width - CaptionWidth, height);
            editor.EditValue = editor is TextEdit ? ToText(value) : value;
            editor.ValuePicked += OnEditorValue;
            editor.Leave += OnEditorValue;
            _Editor = editor;
            _EditRow = row;
            Controls.Add(editor);
            editor.Focus();
        }

        private void OnEditorValue(object sender, EventArgs e)
        {
            if (sender == _Editor)
                CommitEditor();
        }

        // Enter keeps the edited value (a memo takes Enter as a new line), Escape drops it.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_Editor != null && keyData == Keys.Escape)
                HideEditor();
            else if (_Editor != null && keyData == Keys.Enter && !(_Editor.Item is RepositoryItemMemoExEdit))
                CloseEditor();
            else
                return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }

        private void CommitEditor()
        {
            if (_Editor != null)
                SetCellValue(_EditRow, _Editor.EditValue);
        }

        private void HideEditor()
        {
            BaseEdit editor = _Editor;
            if (editor == null)
                return;
            _Editor = null;
            _EditRow = null;
            Controls.Remove(editor);
            // The editor may be closed from one of its own events, so it goes once they are done.
            if (IsHandleCreated)
                BeginInvoke(new Action(editor.Dispose));
            else
                editor.Dispose();
        }

        // Converts the value to the type of the row's value (a typed text, a picked enum name, a
        // spin's decimal); a value that does not convert, or none, leaves the row as it is.
        private void SetCellValue(BaseRow row, object value)
        {
            object old = row.Properties.Value;
            if (value == null)
                return;
            if (old != null && !old.GetType().IsInstanceOfType(value))
            {
                try
                {
                    value = value is string
                        ? TypeDescriptor.GetConverter(old.GetType()).ConvertFromString(null, CultureInfo.CurrentCulture, (string)value)
                        : Convert.ChangeType(value, old.GetType(), CultureInfo.CurrentCulture);
                }
                catch (Exception)
                {
                    return;
                }
            }
            if (Equals(value, old))
                return;
            row.Properties.Value = value;
            if (CellValueChanged != null)
                CellValueChanged(this, new CellValueChangedEventArgs(row, value));
        }
    }

    public class VGridControl : VGridControlBase { }
}
