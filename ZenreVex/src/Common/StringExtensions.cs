using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.Common
{
    public static class StringExtensions
    {
        public static double ReadDouble(this string str, string startingStr)
        {
            return str.ReadDouble(0, startingStr);
        }

        public static double ReadDouble(this string str, int startingIndex = 0, string startingStr = null)
        {
            // The marker is searched only when no explicit index is given; a nonzero startingIndex
            // ignores startingStr.
            if (startingIndex == 0 && startingStr != null)
            {
                startingIndex = str.IndexOf(startingStr, startingIndex, System.StringComparison.Ordinal);

                // A missing marker yields 0 rather than throwing, so callers cannot tell it apart
                // from a real zero.
                if (startingIndex == -1)
                {
                    return 0;
                }

                // Reading starts just after the marker, e.g. "Prize: 12.5" with "Prize: " starts
                // at index 7.
                startingIndex += startingStr.Length;
            }

            return new StringReader(str).SkipTo(startingIndex).ReadDouble();
        }

        /// <summary>
        /// Splits single cards string into cards separated with the given separator (" ") and returns
        /// AhKs as Ah Ks
        /// Returns null if there are not cards!
        /// 
        /// cards - cards splitted or null
        /// separator - separator used to combine cards together
        /// </summary>
        public static string SplitCards(this string cards, string separator = " ")
        {
            string result = null;

            // An empty string never enters the loop and returns null.
            for (int i = 0; i < cards.Length; i++)
            {
                // A separator goes before every even index except the first and a trailing lone
                // character, so "AhK" stays "AhK".
                if (i % 2 == 0 && i != 0 && i != cards.Length - 1)
                    result += separator;

                result += cards[i];
            }

            return result;
        }
    }
}
