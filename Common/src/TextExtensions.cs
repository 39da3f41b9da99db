using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class TextExtensions
    {
        public static string RemoveSpaces(this string text)
        {
            return text.Replace(" ", string.Empty);
        }

        /// <summary>
        /// The text without its last character; an empty text stays empty.
        /// </summary>
        public static string CutLastChar(this string text)
        {
            return text.Length == 0 ? text : text.Substring(0, text.Length - 1);
        }

        /// <summary>
        /// The text with every occurrence of the part taken out.
        /// </summary>
        public static string Remove(this string text, string part)
        {
            return text.Replace(part, string.Empty);
        }

        /// <summary>
        /// The text as a whole number; throws FormatException when it is none.
        /// </summary>
        public static int ToInt(this string text)
        {
            return int.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static int CountOf(this string text, char c)
        {
            return text.Count(x => x == c);
        }

        /// <summary>
        /// The non-empty lines of the text, without their line breaks (\n or \r\n).
        /// </summary>
        public static List<string> GetStrokes(this string text)
        {
            return text.Split('\n').Select(x => x.TrimEnd('\r')).Where(x => x.Length > 0).ToList();
        }
    }
}
