// Stand-in for DevExpress (DevExpress.XtraVerticalGrid.Rows): the rows of the vertical grid. A
// category row groups its ChildRows under a caption; an editor row shows a caption and a value.
using System.Collections.ObjectModel;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>What a row shows and edits. FieldName names the value for the grid's owner.</summary>
    public class RowProperties
    {
        private readonly BaseRow _Row;
        private object _Value;

        internal RowProperties(BaseRow row) { _Row = row; }

        public string Caption { get; set; }
        public string FieldName { get; set; }
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }

        public object Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                VGridControlBase grid = _Row.Grid;
                if (grid != null) grid.Invalidate();
            }
        }
    }

    public abstract class BaseRow
    {
        private readonly RowProperties _Properties;
        internal VGridRows Owner;

        protected BaseRow() { _Properties = new RowProperties(this); }

        public RowProperties Properties { get { return _Properties; } }

        internal VGridControlBase Grid { get { return Owner == null ? null : Owner.Grid; } }
    }

    public class CategoryRow : BaseRow
    {
        private readonly VGridRows _ChildRows;

        public CategoryRow(string caption)
        {
            Properties.Caption = caption;
            _ChildRows = new VGridRows(null, this);
        }

        public VGridRows ChildRows { get { return _ChildRows; } }
    }

    public class EditorRow : BaseRow
    {
        public EditorRow() { }
        public EditorRow(string fieldName) { Properties.FieldName = fieldName; }
    }

    /// <summary>The rows of the grid or of a category; a change shows at once in the grid.</summary>
    public class VGridRows : Collection<BaseRow>
    {
        private readonly VGridControlBase _Grid;
        private readonly CategoryRow _Category;

        internal VGridRows(VGridControlBase grid, CategoryRow category)
        {
            _Grid = grid;
            _Category = category;
        }

        internal VGridControlBase Grid { get { return _Grid ?? _Category.Grid; } }

        public new int Add(BaseRow row)
        {
            base.Add(row);
            return Count - 1;
        }

        protected override void InsertItem(int index, BaseRow item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
            if (Grid != null) Grid.OnRowsChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            if (Grid != null) Grid.OnRowsChanged();
        }
    }
}
