// Stand-in for DevExpress (DevExpress.Utils): the plain data types the editor's forms pass around.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True }

    /// <summary>Where a layout item shows its caption; Default is left of the control.</summary>
    public enum Locations { Default, Top }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { }
    }

    public class AppearanceObject { }

    public class SerializableAppearanceObject : AppearanceObject { }

    public class SuperToolTip { }
}
