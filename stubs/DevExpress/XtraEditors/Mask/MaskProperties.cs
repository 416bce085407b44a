// Stand-in for DevExpress (DevExpress.XtraEditors.Mask): the input mask of a text editor. Only the
// mask type is acted on (Numeric makes the editor take what is typed as a number); the mask text
// itself is kept, not applied.
namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric }

    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
