/*
 * Ranks a text against a search string, lower being better: 0 prefix, 1 substring, 2 every word of
 * a multi-word search present, int.MaxValue otherwise.
 */
using System.Linq;
using Common;

namespace ZenreVex.Common.SearchDialog
{
    public class SearchHitPolicyWordByWord : ISearchHitPolicy
    {
        private string prevSearchText;
        private string[] searchWords;

        public int GetHitSearchedTextPriority(string text, string searchedText)
        {
            if (string.IsNullOrWhiteSpace(text))
                return int.MaxValue;

            text = text.ToLower();

            if (text.Contains(searchedText))
            {
                if (text.StartsWith(searchedText)) 
                    return 0;

                return 1;
            }

            // Split words are cached, rebuilt only when the search text changes.
            if (searchedText != prevSearchText)
            {
                prevSearchText = searchedText;
                searchWords = searchedText.Split(' ').NotEqual("").ToArray();
            }

            // E.g. "apple red" in "red big apple" gives 2.
            if (searchWords.Length > 1 && searchWords.All(x => text.Contains(x)))
                return 2;

            return int.MaxValue;
        }
    }
}
