using System.Windows;
using System.Windows.Media;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The typefaces the drawn (not templated) views write their text with.
    /// </summary>
    public static class FontProvider
    {
        public static readonly FontFamily Arial = new FontFamily("Arial");

        public static readonly Typeface ArialTypeface = new Typeface(Arial, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);

        public static readonly Typeface ArialTypefaceBold = new Typeface(Arial, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
    }
}
