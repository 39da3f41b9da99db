using System;
using System.Globalization;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Reading parts of texts such as window titles and side programs' messages.
    /// </summary>
    public static class TextParseExtensions
    {
        /// <summary>
        /// The first number after startingStr: "NL $0.50/$1" with "/" gives 1. Null when
        /// startingStr or a number after it is not there.
        /// </summary>
        public static double? ParseDouble(this string text, string startingStr)
        {
            return text.ParseDouble(0, startingStr);
        }

        /// <summary>
        /// The first number from startIndex on, or after startingStr when one is given; digits with
        /// an optional fraction, group commas dropped ("1,500.5" gives 1500.5). Null when there is
        /// none.
        /// </summary>
        public static double? ParseDouble(this string text, int startIndex, string startingStr)
        {
            if (text == null || startIndex >= text.Length)
                return null;

            int index = startIndex;
            if (startingStr != null)
            {
                index = text.IndexOf(startingStr, startIndex, StringComparison.Ordinal);
                if (index == -1)
                    return null;
                index += startingStr.Length;
            }

            while (index < text.Length && !char.IsDigit(text[index]))
                index++;
            if (index == text.Length)
                return null;

            int end = index;
            bool hasPoint = false;
            while (end < text.Length)
            {
                char c = text[end];
                if (char.IsDigit(c))
                    end++;
                else if (c == ',' && end + 1 < text.Length && char.IsDigit(text[end + 1]))
                    end++;
                else if (c == '.' && !hasPoint && end + 1 < text.Length && char.IsDigit(text[end + 1]))
                {
                    hasPoint = true;
                    end++;
                }
                else
                    break;
            }

            string number = new string(text.Substring(index, end - index).Where(x => x != ',').ToArray());
            return double.Parse(number, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text after the first separator; the whole text when there is none.
        /// </summary>
        public static string FromFirstToEnd(this string text, string separator)
        {
            int index = text.IndexOf(separator, StringComparison.Ordinal);
            return index == -1 ? text : text.Substring(index + separator.Length);
        }

        /// <summary>
        /// The text after the last separator; the whole text when there is none.
        /// </summary>
        public static string FromLastToEnd(this string text, string separator)
        {
            int index = text.LastIndexOf(separator, StringComparison.Ordinal);
            return index == -1 ? text : text.Substring(index + separator.Length);
        }

        /// <summary>
        /// The text between the first start and the next end after it ("HANDLE=1F\r\n" with
        /// "HANDLE=" and "\r\n" gives "1F"); up to the text's end when no end follows, null when
        /// start is not there.
        /// </summary>
        public static string BetweenFirstAndNext(this string text, string start, string end)
        {
            int from = text.IndexOf(start, StringComparison.Ordinal);
            if (from == -1)
                return null;
            from += start.Length;
            int to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to == -1 ? text.Substring(from) : text.Substring(from, to - from);
        }
    }
}
