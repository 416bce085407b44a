/*
 * Energy curves over a particle's life return 1 at age 0 and fall to 0 when age equals lifetime,
 * with the quintic change placed late, early or at both ends.
 */
namespace VideoTimeline.FlintSharp.EnergyEasing
{
    public class Quintic
    {
        public static double EaseIn(double age, double lifetime)
        {
            double max = 1;

            return max - ((age /= lifetime) * age * age * age * age);
        }

        public static double EaseOut(double age, double lifetime)
        {
            double max = 1;

            return max * ((age = 1 - age / lifetime) * age * age * age * age);
        }

        public static double EaseInOut(double age, double lifetime)
        {
            double max = 1;

            // The two halves meet at 0.5 at half the lifetime: 1 - 1/2 in the first branch and
            // -(-1)/2 in the second.
            if ((age /= lifetime / 2) < max) 
                return max - (age * age * age * age * age) / 2;

            return -max * ((age -= 2) * age * age * age * age) / 2;
        }
    }
}
