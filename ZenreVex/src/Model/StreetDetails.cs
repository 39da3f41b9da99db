using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Conditions on the start of a street: how many players see it and the pot it starts with.
    /// Null ranges set no condition.
    /// </summary>
    [ProtoContract]
    public class StreetDetails
    {
        [ProtoMember(1)]
        public Range InitialPlayersCountRange;

        [ProtoMember(2)]
        public Range InitialPotRange;
    }
}
