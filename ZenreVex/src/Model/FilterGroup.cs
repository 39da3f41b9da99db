using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved group of hands for the postflop diagram and board groups: the hands a filter (FilterId)
    /// hits. Stats store the group by its small ShortId.
    /// </summary>
    [ProtoContract]
    public class FilterGroup : MultiEntity
    {
        [ProtoMember(1)]
        public int FilterId;

        [ProtoMember(2)]
        public string Abbreviation;

        /// <summary>
        /// Weak groups make up the weak-hands share shown with the diagram.
        /// </summary>
        [ProtoMember(3)]
        public bool IsWeak;

        [ProtoMember(4)]
        public byte ShortId;
    }
}
