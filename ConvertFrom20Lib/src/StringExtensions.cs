namespace ConvertFrom2_0Lib
{
    public static class StringExtensions
    {
        /// <summary>
        /// The string without its last count characters; the empty string when it is not longer
        /// than that.
        /// </summary>
        public static string RemoveLast(this string str, int count)
        {
            return count >= str.Length ? string.Empty : str.Substring(0, str.Length - count);
        }
    }
}
