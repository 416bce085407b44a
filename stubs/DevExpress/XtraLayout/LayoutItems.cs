// Stand-in for DevExpress (DevExpress.XtraLayout): the items and groups of a LayoutControl. They
// hold what the designer sets; LayoutControl draws the captions and group frames from them.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, Custom }

    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        protected BaseLayoutItem() { TextVisible = true; }

        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>An item showing a control with its caption left of it, or above it for
    /// TextLocation Top.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public LayoutControlItem() { TextToControlDistance = 5; }

        public Control Control { get; set; }
        public Size MaxSize { get; set; }
        public Size MinSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Locations TextLocation { get; set; }
        public int TextToControlDistance { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem { }

    public class LayoutControlGroup : BaseLayoutItem
    {
        private readonly List<BaseLayoutItem> _Items = new List<BaseLayoutItem>();
        private bool _Enabled = true;

        public LayoutControlGroup() { GroupBordersVisible = true; }

        public List<BaseLayoutItem> Items { get { return _Items; } }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }

        /// <summary>Enables or disables the controls of the group's items.</summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                _Enabled = value;
                foreach (LayoutControlItem item in _Items)
                    item.Control.Enabled = value;
            }
        }
    }
}
