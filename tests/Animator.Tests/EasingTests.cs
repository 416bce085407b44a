/*
 * Checks easing functions that take elapsed time, start value, change and duration, and the energy
 * variants that take only time and duration and return a factor from 1 down to 0.
 */
using Xunit;
using Easing = VideoTimeline.FlintSharp.Easing;
using EnergyEasing = VideoTimeline.FlintSharp.EnergyEasing;

namespace Animator.Tests
{
    public class EasingTests
    {
        [Fact]
        public void QuinticEasingsRunFromStartToEndValue()
        {
            Assert.Equal(10, Easing.Quintic.EaseIn(0, 10, 20, 4), 9);
            // Halfway through, the quintic ease-in has covered (2/4)^5 = 1/32 of the change of 20.
            Assert.Equal(10 + 20 / 32.0, Easing.Quintic.EaseIn(2, 10, 20, 4), 9);
            Assert.Equal(30, Easing.Quintic.EaseIn(4, 10, 20, 4), 9);
            Assert.Equal(30 - 20 / 32.0, Easing.Quintic.EaseOut(2, 10, 20, 4), 9);
            // Ease-in-out reaches the middle value at half time, and at a quarter it has covered
            // half the change times (1/2)^5: 10 + 10/32.
            Assert.Equal(20, Easing.Quintic.EaseInOut(2, 10, 20, 4), 9);
            Assert.Equal(10 + 10 / 32.0, Easing.Quintic.EaseInOut(1, 10, 20, 4), 9);
            Assert.Equal(30, Easing.Quintic.EaseInOut(4, 10, 20, 4), 9);
        }

        [Fact]
        public void BackEasingsOvershoot()
        {
            // The back ease-in dips below its start value early on, and its ease-out passes the
            // end value late.
            Assert.True(Easing.Back.EaseIn(0.5, 0, 1, 4) < 0);
            Assert.True(Easing.Back.EaseOut(3.5, 0, 1, 4) > 1);
            Assert.Equal(1, Easing.Back.EaseInOut(4, 0, 1, 4), 9);
        }

        [Fact]
        public void EnergyQuinticFallsFromOneToZero()
        {
            Assert.Equal(1, EnergyEasing.Quintic.EaseIn(0, 8), 9);
            // Energy ease-in gives 1 - (t/d)^5: 1 - (4/8)^5 = 1 - 1/32.
            Assert.Equal(1 - 1 / 32.0, EnergyEasing.Quintic.EaseIn(4, 8), 9);
            Assert.Equal(0, EnergyEasing.Quintic.EaseIn(8, 8), 9);
            // Energy ease-out gives (1 - t/d)^5 at the middle: (1/2)^5 = 1/32.
            Assert.Equal(1 / 32.0, EnergyEasing.Quintic.EaseOut(4, 8), 9);
            Assert.Equal(0.5, EnergyEasing.Quintic.EaseInOut(4, 8), 9);
            Assert.Equal(0, EnergyEasing.Quintic.EaseInOut(8, 8), 9);
        }
    }
}
