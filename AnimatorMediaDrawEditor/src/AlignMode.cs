namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// How ShapeAligner places the selected shapes along one axis: on the first shape's left,
    /// centre or right (top, centre or bottom), fitted as a group into the movie frame, or spaced
    /// equally. None leaves that axis as it is.
    /// </summary>
    public enum AlignMode
    {
        None,
        Left,
        Center,
        Right,
        Top,
        Bottom,
        Fit,
        SpaceEqual
    }
}
