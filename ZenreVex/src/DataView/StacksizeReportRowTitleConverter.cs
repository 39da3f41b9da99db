/*
 * Turns a stack-size range row title into a label such as "10-20 bb", or "10+ bb" when the upper
 * bound is positive infinity.
 */
using System;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class StacksizeReportRowTitleConverter : IReportRowTitleConverter
    {
        public string Convert(object rowTitle)
        {
            // Convert casts without checking the type; CanConvert reports whether a title is a
            // Range.
            Range range = (Range)rowTitle;
            return $"{range.Left}{(Double.IsPositiveInfinity(range.Right) ? "+" : "-" + range.Right)} bb";
        }

        public bool CanConvert(object rowTitle)
        {
            return rowTitle is Range;
        }
    }
}
