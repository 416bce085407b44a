using System.Globalization;

namespace Animator.MediaDrawEditor
{
    /// <summary>
    /// The hidden string table: the forms keep their names, captions and format strings under
    /// numeric ids, not as plain text. Nothing is decoded here: GetString returns the id's
    /// decimal digits.
    /// </summary>
    public static class StringLookup
    {
        public static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The same as GetString.</summary>
        public static string Get(int id)
        {
            return GetString(id);
        }
    }
}
