using DevExpress.XtraEditors.Repository;

namespace Animator.MediaDrawEditor.Support
{
    public static class ComboBoxHelper2
    {
        // The HTML canvas globalCompositeOperation names; "source-over" (the default) comes first.
        private static readonly string[] _CompositeOperations =
        {
            "source-over", "source-in", "source-out", "source-atop",
            "destination-over", "destination-in", "destination-out", "destination-atop",
            "lighter", "copy", "xor", "multiply", "screen", "overlay", "darken", "lighten",
            "color-dodge", "color-burn", "hard-light", "soft-light", "difference", "exclusion",
            "hue", "saturation", "color", "luminosity"
        };

        /// <summary>Adds the composite operation names to the combo's items.</summary>
        public static void FillCompositeOperations(RepositoryItemComboBox combo)
        {
            combo.Items.AddRange(_CompositeOperations);
        }
    }
}
