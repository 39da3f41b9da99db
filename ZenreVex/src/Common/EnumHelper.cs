using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Common
{
    public static class EnumHelper
    {
        public static T[] GetValues<T>() where T : struct, Enum
        {
            return (T[])Enum.GetValues(typeof(T));
        }

        /// <summary>
        /// The single-bit members of a flags enum that are set in the mask, in ascending order.
        /// </summary>
        public static IEnumerable<T> GetFlags<T>(T mask) where T : struct, Enum
        {
            ulong maskBits = Convert.ToUInt64(mask);
            return GetValues<T>().Where(x =>
            {
                ulong bit = Convert.ToUInt64(x);
                return bit != 0 && (bit & (bit - 1)) == 0 && (maskBits & bit) == bit;
            }).Distinct();
        }
    }
}
