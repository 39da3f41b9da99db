namespace Common
{
    public static partial class LanguageHelper
    {
        /// <summary>
        /// The ending of the word's root for the number: in English "month" takes "s" but for one;
        /// in Russian "последн" takes "ий" or "ие" and "месяц" nothing, "а" or "ев", after the
        /// number's last digits.
        /// </summary>
        public static string GetNumericSuffix(int count, NumericStringKeys key, LanguageEnum language)
        {
            if (language == LanguageEnum.Ru)
            {
                int lastTwo = count % 100;
                int last = count % 10;
                bool one = last == 1 && lastTwo != 11;
                bool few = last >= 2 && last <= 4 && (lastTwo < 12 || lastTwo > 14);
                if (key == NumericStringKeys.Last)
                    return one ? "ий" : "ие";
                return one ? string.Empty : few ? "а" : "ев";
            }

            if (key == NumericStringKeys.Last)
                return string.Empty;
            return count == 1 ? string.Empty : "s";
        }
    }
}
