/*
 * Mutable value type that holds an X and Y coordinate as two public double fields.
 */
namespace VideoTimeline.Transitions
{
    public struct FloatPoint
    {
        public double X;
        public double Y;
    }
}
