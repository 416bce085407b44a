namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// What an undo record puts back. Move: the shape as it was before it was moved.
    /// </summary>
    public enum UndoAction
    {
        Move
    }
}
