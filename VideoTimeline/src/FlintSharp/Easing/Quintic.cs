/*
 * Classic easing curves map a time t in [0, d] to a value that starts at b when t is 0 and reaches
 * b + c when t equals d. Quintic raises normalized time to the fifth power, and Back uses a cubic
 * that overshoots by the amount s. Every method is a pure static function, and Back's
 * four-argument overloads forward with s = 1.70158.
 */
namespace VideoTimeline.FlintSharp.Easing
{
    public class Quintic
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            // Example: t 1, d 2, c 100, b 0 gives 100 * 0.5^5 = 3.125, so the value stays near b
            // early and rises steeply near d.
            return c * (t /= d) * t * t * t * t + b;
        }
        public static double EaseOut(double t, double b, double c, double d)
        {
            // Normalized time is shifted to t/d - 1 so the fast change comes first: t 1, d 2, c
            // 100 gives 100 * ((-0.5)^5 + 1) = 96.875.
            return c * ((t = t / d - 1) * t * t * t * t + 1) + b;
        }
        public static double EaseInOut(double t, double b, double c, double d)
        {
            // Time is measured in half-durations, so values below 1 fall in the first half; both
            // halves meet at b + c/2.
            if ((t /= d / 2) < 1)
                return c / 2 * t * t * t * t * t + b;
            return c / 2 * ((t -= 2) * t * t * t * t + 2) + b;
        }
    }

    public class Back
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            double s = 1.70158;
            return EaseIn(t, b, c, d, s);
        }

        public static double EaseIn(double t, double b, double c, double d, double s)
        {
            // The factor (s + 1) * t - s stays negative while t/d < s/(s + 1), about 0.63 for the
            // default s, so the result dips below b before rising to b + c.
            return c * (t /= d) * t * ((s + 1) * t - s) + b;
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            double s = 1.70158;
            return EaseOut(t, b, c, d, s);
        }

        public static double EaseOut(double t, double b, double c, double d, double s)
        {
            return c * ((t = t / d - 1) * t * ((s + 1) * t + s) + 1) + b;
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            double s = 1.70158;
            return EaseInOut(t, b, c, d, s);
        }

        public static double EaseInOut(double t, double b, double c, double d, double s)
        {
            double c2 = c / 2;
            if ((t = t / (d / 2)) < 1)
            {
                double tt = t * t;
                double sPlus = (s *= 1.525);
                return c2 * (tt * ((sPlus + 1) * t - s)) + b;
            }

            t -= 2;
            double t2 = t * t;
            double s2 = (s *= 1.525);
            return c2 * (t2 * ((s2 + 1) * t + s) + 2) + b;
        }
    }
}
