// Stand-in for DevExpress (DevExpress.XtraEditors): the form, message box, button, check box, list
// box and panel of the editor's dialogs, each the plain WinForms control of the same kind.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { MiddleCenter }

    public class XtraForm : Form { }

    public static class XtraMessageBox
    {
        /// <summary>The test seam: when set, Show gives it the text and returns its answer instead
        /// of showing a box, which would wait for a user.</summary>
        public static Func<string, DialogResult> ShowHandler { get; set; }

        public static DialogResult Show(string text) { return ShowHandler != null ? ShowHandler(text) : MessageBox.Show(text); }
    }

    /// <summary>A dialog's AcceptButton or CancelButton closes it with DialogResult.</summary>
    public class SimpleButton : Button
    {
        public IStyleController StyleController { get; set; }
    }

    /// <summary>Its caption is Properties.Caption.</summary>
    public class CheckEdit : CheckBox
    {
        private readonly RepositoryItemCheckEdit _Properties = new RepositoryItemCheckEdit();

        public CheckEdit() { _Properties.Owner = this; }

        public RepositoryItemCheckEdit Properties { get { return _Properties; } }
        public IStyleController StyleController { get; set; }
    }

    /// <summary>Shows each item by its ToString().</summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public IStyleController StyleController { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
