namespace Animator.MediaDrawEditor
{
    public static class StringExtensions
    {
        /// <summary>True when s holds at least one character; false for null or "".</summary>
        public static bool IsNotEmpty(this string s)
        {
            return !string.IsNullOrEmpty(s);
        }
    }
}
