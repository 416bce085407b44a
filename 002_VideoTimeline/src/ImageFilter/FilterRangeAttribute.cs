using System;

namespace VideoTimeline.ImageFilter
{
    /// <summary>
    /// Range and step of a numeric filter setting.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterRangeAttribute : Attribute
    {
        public FilterRangeAttribute(double min, double max, double step, bool flag)
        {
            Min = min;
            Max = max;
            Step = step;
            Flag = flag;
        }

        public double Min { get; }
        public double Max { get; }
        public double Step { get; }
        public bool Flag { get; }
    }
}
