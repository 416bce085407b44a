// Stands in for AForge.Imaging's IFilter: the project only declares a local of this type.
namespace AForge.Imaging.Filters
{
    /// <summary>
    /// An image filter.
    /// </summary>
    public interface IFilter
    {
    }
}
