namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// How the canvas places the movie frame. The editor draws it from (0,0) to (Width,Height);
    /// callers take any other mode as a frame centred on the origin.
    /// </summary>
    public enum EditingMode
    {
        Frame = 0
    }
}
