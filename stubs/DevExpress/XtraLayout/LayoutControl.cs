// Stand-in for DevExpress (DevExpress.XtraLayout.LayoutControl): a panel holding the dialog's
// controls at their designer locations and sizes. It draws the caption of each item of Root beside
// (or above) its control, and the frame and caption of each inner group with borders.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout
{
    public enum TextAlignMode { AlignInGroupsRecursive }

    /// <summary>The settings of OptionsItemText, OptionsView and OptionsCustomizationForm.</summary>
    public class LayoutOptions
    {
        public TextAlignMode TextAlignMode { get; set; }
        public bool AllowHotTrack { get; set; }
        public Rectangle? DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public class LayoutControl : Panel, ISupportInitialize, IStyleController
    {
        private const int GroupMargin = 8;
        private readonly LayoutOptions _OptionsItemText = new LayoutOptions();
        private readonly LayoutOptions _OptionsView = new LayoutOptions();
        private readonly LayoutOptions _OptionsCustomizationForm = new LayoutOptions();

        public LayoutOptions OptionsItemText { get { return _OptionsItemText; } }
        public LayoutOptions OptionsView { get { return _OptionsView; } }
        public LayoutOptions OptionsCustomizationForm { get { return _OptionsCustomizationForm; } }

        public LayoutControlGroup Root { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintItem(e.Graphics, Root);
        }

        // Draws an item and returns the area it covers: its control and caption, or for a group
        // the area of all its items (with the frame, when drawn).
        private Rectangle PaintItem(Graphics g, BaseLayoutItem item)
        {
            LayoutControlGroup group = item as LayoutControlGroup;
            if (group != null)
            {
                Rectangle area = Rectangle.Empty;
                foreach (BaseLayoutItem child in group.Items)
                {
                    Rectangle childArea = PaintItem(g, child);
                    if (!childArea.IsEmpty)
                        area = area.IsEmpty ? childArea : Rectangle.Union(area, childArea);
                }
                if (group == Root || !group.GroupBordersVisible)
                    return area;
                area = Rectangle.FromLTRB(area.Left - GroupMargin, area.Top - GroupMargin - Font.Height,
                    area.Right + GroupMargin, area.Bottom + GroupMargin);
                g.DrawRectangle(SystemPens.ControlDark, area);
                if (group.TextVisible)
                    TextRenderer.DrawText(g, group.Text, Font, new Point(area.Left + GroupMargin, area.Top + 2), ForeColor);
                return area;
            }
            LayoutControlItem controlItem = item as LayoutControlItem;
            if (controlItem == null)
                return Rectangle.Empty;
            Rectangle bounds = controlItem.Control.Bounds;
            if (!controlItem.TextVisible)
                return bounds;
            Rectangle caption = controlItem.TextLocation == Locations.Top
                ? new Rectangle(bounds.Left, bounds.Top - controlItem.TextToControlDistance - controlItem.TextSize.Height,
                    bounds.Width, controlItem.TextSize.Height)
                : new Rectangle(bounds.Left - controlItem.TextToControlDistance - controlItem.TextSize.Width, bounds.Top,
                    controlItem.TextSize.Width, bounds.Height);
            TextRenderer.DrawText(g, controlItem.Text, Font, caption, ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            return Rectangle.Union(bounds, caption);
        }
    }
}
