using System.Collections.Generic;
using ZenreVex.Model;
using System.Runtime.CompilerServices;
using System.Linq;

namespace ZenreVex.DataView
{
    public class ColorRangesHelper
    {
        /// <summary>
        /// Find color from TableColorRangesModel which match given stat value.
        /// Can return null if there is no such color.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetColor(List<ColorRange> colorRanges, double? statValue)
        {
            if (statValue == null)
                return null;
            // Ranges are tried in list order, so where ranges overlap the first matching entry
            // supplies the color.
            return colorRanges.FirstOrDefault(x => x.Range.Contains(statValue.Value))?.Color;
        }
    }
}
