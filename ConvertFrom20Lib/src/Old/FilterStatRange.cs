using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// A range that a villain's stat (the stat of filter FilterId) had to fall in, counted only
    /// from MinOpportuniesCount opportunities on.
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
    }
}
