/*
 * Exposes each editor message as a static property that looks a resource up by the same key,
 * through one ResourceManager created on first use. Keys without a culture argument resolve
 * through the current UI culture. Two keys pass the invariant culture instead. One property is not
 * read from resources at all.
 */
using System.Globalization;
using System.Resources;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// A strongly-typed resource class for the editor's messages and names (Strings.resx).
    /// Image and DefaultGroupLayer are stored as data (a column name and a layer name), so they
    /// are read in the invariant culture; Selected_Object__0_when_Layer__1 is the events' own
    /// EventBase.ShapeLabel, which their HasReference matches.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Cached manager; it stays null until the first property is read.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first use and reused afterwards. The base name must match the
                // embedded resource's namespace and file name, or lookups fail with
                // MissingManifestResourceException.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Animator.MediaDrawEditor.Strings", typeof(Strings).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Each property returns null when its key is absent from the resources. The property name
        /// is the key, so renaming one without renaming its resx entry breaks that lookup.
        /// </summary>
        internal static string _0__yyyy_MM_dd_HH_mm_ss { get { return ResourceManager.GetString("_0__yyyy_MM_dd_HH_mm_ss"); } }
        internal static string Add_Ellipse_Guide { get { return ResourceManager.GetString("Add_Ellipse_Guide"); } }
        internal static string Animator { get { return ResourceManager.GetString("Animator"); } }
        internal static string Copy_from_1 { get { return ResourceManager.GetString("Copy_from_1"); } }
        /// <summary>
        /// With the invariant culture, translated satellite entries for this key are never
        /// consulted, so the value is the same in every UI language.
        /// </summary>
        internal static string DefaultGroupLayer { get { return ResourceManager.GetString("DefaultGroupLayer", CultureInfo.InvariantCulture); } }
        internal static string Image { get { return ResourceManager.GetString("Image", CultureInfo.InvariantCulture); } }
        internal static string Moving_from_Layer__0 { get { return ResourceManager.GetString("Moving_from_Layer__0"); } }
        internal static string Name__0__already_exists { get { return ResourceManager.GetString("Name__0__already_exists"); } }
        internal static string No_current_layer_in_zoom_range { get { return ResourceManager.GetString("No_current_layer_in_zoom_range"); } }
        internal static string Nothing_is_selected { get { return ResourceManager.GetString("Nothing_is_selected"); } }
        internal static string Nothing_Missing { get { return ResourceManager.GetString("Nothing_Missing"); } }
        internal static string Only_Text_objects_allowed { get { return ResourceManager.GetString("Only_Text_objects_allowed"); } }
        internal static string Select_Only_One_Object_to_Contour { get { return ResourceManager.GetString("Select_Only_One_Object_to_Contour"); } }
        internal static string Select_at_least_two_objects { get { return ResourceManager.GetString("Select_at_least_two_objects"); } }
        /// <summary>
        /// Bypasses ResourceManager, so a Strings.resx entry under this key would be ignored.
        /// </summary>
        internal static string Selected_Object__0_when_Layer__1 { get { return VideoTimeline.MediaDraw.EventsDef.EventBase.ShapeLabel; } }
        internal static string Write_to_one_Layer_First { get { return ResourceManager.GetString("Write_to_one_Layer_First"); } }
    }
}
