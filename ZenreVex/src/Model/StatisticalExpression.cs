using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A formula over filter stats such as "value(12) - value(34)" or "opps(12) > 100", evaluated
    /// by ExpressionHelper. Each stat function takes the filter id as its first argument.
    /// </summary>
    [ProtoContract]
    public class StatisticalExpression
    {
        private static readonly Regex StatFunctionCall = new Regex(@"\b([a-zA-Z_]\w*)\s*\(\s*(\d+)", RegexOptions.Compiled);

        [ProtoMember(1)]
        public string Value;

        /// <summary>
        /// Ids of the filters whose stats the formula reads, each once, in order of first use.
        /// The conditional "if" is no stat function and is skipped.
        /// </summary>
        public List<int> FiltersIds
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Value))
                    return new List<int>();

                return StatFunctionCall.Matches(Value)
                    .Cast<Match>()
                    .Where(x => !string.Equals(x.Groups[1].Value, "if", System.StringComparison.OrdinalIgnoreCase))
                    .Select(x => int.TryParse(x.Groups[2].Value, out int id) ? id : 0)
                    .Where(x => x != 0)
                    .Distinct()
                    .ToList();
            }
        }

        public override string ToString() => Value;
    }
}
