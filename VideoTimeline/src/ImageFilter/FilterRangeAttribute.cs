using System;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Range of a numeric filter setting; the step and the flag are not read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterRangeAttribute : Attribute
    {
        public FilterRangeAttribute(double min, double max, double step, bool flag)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }
        public double Max { get; }
    }
}
