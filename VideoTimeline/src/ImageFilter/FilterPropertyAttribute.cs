using System;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Marks a filter setting that may be changed through reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterPropertyAttribute : Attribute
    {
    }
}
