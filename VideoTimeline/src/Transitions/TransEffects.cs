/*
 * Lists the transition effects that can be chosen between clips, such as fades, wipes, irises,
 * slides, stretches, turns, blinds, rolls, wheels, symmetric reveals, pixelation and swirl. Each
 * member takes an implicit value from 0 in declaration order.
 */
namespace VideoTimeline.Transitions
{
    public enum TransEffects 
    {
        /// <summary>
        /// None is 0 and so the default value of the type; inserting a member anywhere above the
        /// end shifts every later value.
        /// </summary>
        None,
        Fade,
        Iris,
        Spin,
        Blinds,
        BarnDoor,
        CheckerBoard,
        Spiral,
        WipeRight,
        WipeLeft,
        HorizontalBars,
        VerticalBars,
        HorizontalSweep,
        VerticalSweep,
        CircleIn,
        CircleOut,
        GrowCenter,
        GrowLowerRight,
        GrowLowerLeft,
        GrowUpperRight,
        GrowUpperLeft,
        Diagonal,
        SplitHorizontalClose,
        SplitHorizontalOpen,
        SplitVerticalClose,
        SplitVerticalOpen,
        SlideSplitHorizontal,
        SlideSplitVertical,
        SlideDown,
        SlideUp,
        SlideRight,
        SlideDiagonalLowerRight,
        SlideDiagonalLowerLeft,
        SlideDiagonalUpperRight,
        SlideDiagonalUpperLeft,
        SlideLeft,
        StretchCenter,
        StretchLowerRight,
        StretchLowerLeft,
        StretchUpperRight,
        StretchUpperLeft,
        TurnFromCenter,
        TurnSpiralDown,
        TurnSpiralUp,
        BlindHorizDown,
        BlindHorizUp,
        BlindVertRight,
        BlindVertLeft,
        ClockWise,
        CounterClockWise,
        RollLowerRight,
        RollUpperRight,
        RollLowerDown,
        RollLowerUp,
        Wheel2Axis,
        Wheel3Axis,
        Wheel4Axis,
        Wheel8Axis,
        SymmetricIn,
        SymmetricOut,
        SymmetricRight,
        SymmetricLeft,

        /// <summary>
        /// These two continue the implicit numbering after SymmetricLeft (61), so Pixelate is 62
        /// and Swirl is 63.
        /// </summary>
        Pixelate,
        Swirl
    }
}
