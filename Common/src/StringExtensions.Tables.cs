namespace Common
{
    /// <summary>
    /// Declared partial: the class holds other text helpers beside this one.
    /// </summary>
    public static partial class StringExtensions
    {
        /// <summary>
        /// True when the text ends with a digit, as "Table 12" does.
        /// </summary>
        public static bool EndsWithInteger(string text)
        {
            return !string.IsNullOrEmpty(text) && char.IsDigit(text[text.Length - 1]);
        }
    }
}
