using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The hole-card side of a filter: a preflop range of the 169 hands and a card of postflop
    /// hand-strength conditions.
    /// </summary>
    [ProtoContract]
    public class HandStrengthFilter
    {
        /// <summary>
        /// One flag per preflop hand (169 cells).
        /// </summary>
        [ProtoMember(1)]
        public bool[] PreflopRange;

        /// <summary>
        /// Set when every preflop hand is in the range, so the range sets no condition.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public bool IsFullPreflopRange = true;

        [ProtoMember(3)]
        public HandStrengthCard Card = new HandStrengthCard();
    }
}
