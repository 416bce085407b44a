using DevExpress.XtraEditors.Repository;

namespace Animator.MediaDrawEditor.Support
{
    /// <summary>
    /// Fills the drop-down lists of the shape property grid.
    /// </summary>
    public static class ComboBoxHelper
    {
        /// <summary>Adds each name to the combo's items, in the order given.</summary>
        public static void Fill(RepositoryItemComboBox combo, string[] items)
        {
            combo.Items.AddRange(items);
        }

        /// <summary>
        /// Lists the feature symbols by index, so the item at position i is the index i and the
        /// row's value (the shape's SymbolStyle.Index) selects its own item. The CAD engine keeps
        /// a symbol only as that index and offers no symbol table, so the default index 0 is the
        /// one entry.
        /// </summary>
        public static void FillWithFeatureSymbols(RepositoryItemComboBox combo)
        {
            combo.Items.Add(0);
        }
    }
}
