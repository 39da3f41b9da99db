using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Documents;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Descriptions built from member names: a member's label is the resource string whose key is
    /// its name, or the name itself when the resources hold no such key. Parameters stored as a
    /// pair &lt;Name&gt;Left / &lt;Name&gt;Right are described together as one range.
    /// </summary>
    public static class AutoDescriptionHelper
    {
        private const string LeftSuffix = "Left";
        private const string RightSuffix = "Right";

        /// <summary>
        /// The label of a parameter, taken from the Poker resources; for a range bound it is the
        /// label of the range (AmountInBBLeft and AmountInBBRight both give that of AmountInBB).
        /// </summary>
        public static string GetDescription<T>(T parameter) where T : struct, Enum
        {
            string name = GetRangeName(parameter.ToString()) ?? parameter.ToString();
            return GetResourceString(typeof(Properties.Poker), name) ?? name;
        }

        /// <summary>
        /// One detail line per set parameter, in parameter order: a flag as its label (prefixed
        /// with "not" when it is 0), a range as its label and bounds, with a missing left bound
        /// read as 0 and a missing right bound as open.
        /// </summary>
        public static IEnumerable<Run> GetDescription<T>(Dictionary<T, double> pars, Func<T, string> getLabel) where T : struct, Enum
        {
            FontOptions font = ConfigFilterDescription.I.DetailsFont;
            var describedRanges = new HashSet<string>();

            foreach (T par in pars.Keys.OrderBy(x => x).ToList())
            {
                string rangeName = GetRangeName(par.ToString());
                if (rangeName == null)
                {
                    string not = pars[par] == 0 ? Properties.Common.Not : string.Empty;
                    yield return new Run(not + getLabel(par)).WithFontOptions(font);
                    continue;
                }

                if (!describedRanges.Add(rangeName))
                    continue;

                var range = new Range(GetValue(pars, rangeName + LeftSuffix) ?? 0, GetValue(pars, rangeName + RightSuffix) ?? double.PositiveInfinity);
                yield return new Run(range.GetDescription(getLabel(par))).WithFontOptions(font);
            }
        }

        /// <summary>
        /// The range under the label of the field, read from the given resource class.
        /// </summary>
        public static string GetRangeDescription(Range range, string fieldName, Type resourceType)
        {
            return range.GetDescription(GetResourceString(resourceType, fieldName) ?? fieldName);
        }

        /// <summary>
        /// The name without its Left or Right ending, or null when it has neither.
        /// </summary>
        private static string GetRangeName(string name)
        {
            if (name.EndsWith(LeftSuffix, StringComparison.Ordinal))
                return name.Substring(0, name.Length - LeftSuffix.Length);
            if (name.EndsWith(RightSuffix, StringComparison.Ordinal))
                return name.Substring(0, name.Length - RightSuffix.Length);
            return null;
        }

        private static double? GetValue<T>(Dictionary<T, double> pars, string name) where T : struct, Enum
        {
            return Enum.TryParse(name, out T key) && pars.TryGetValue(key, out double value) ? value : (double?)null;
        }

        private static string GetResourceString(Type resourceType, string key)
        {
            PropertyInfo property = resourceType.GetProperty(key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return property?.PropertyType == typeof(string) ? (string)property.GetValue(null) : null;
        }
    }
}
