using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// A condition on an acting player's stat: the stat of filter FilterId lies in Range, counted
    /// only with at least MinOpportuniesCount opportunities.
    /// </summary>
    [ProtoContract]
    public class FilterStatRange
    {
        [ProtoMember(1)]
        public int FilterId;

        [ProtoMember(2)]
        public Range Range;

        [ProtoMember(3)]
        public int MinOpportuniesCount;

        public string GetDescription()
        {
            string description = $"{FilterId.GetFilter()?.Name}: {Range}";
            if (MinOpportuniesCount > 0)
                description += $" ({Properties.Poker.Opportunities} >= {MinOpportuniesCount})";
            return description;
        }
    }
}
