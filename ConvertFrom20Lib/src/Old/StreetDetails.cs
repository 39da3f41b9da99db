using ProtoBuf;

namespace ConvertFrom2_0Lib.Old
{
    /// <summary>
    /// The players count and the initial pot that a 2.0 street had to start with. A right bound of
    /// -1 meant "no upper bound". The values set here (2 to 10 players, any pot) restrict nothing,
    /// and IsDefault tells that apart from a narrowed street.
    /// </summary>
    [ProtoContract]
    public class StreetDetails
    {
        [ProtoMember(1, IsRequired = true)]
        public int PlayersLeft = 2;

        [ProtoMember(2, IsRequired = true)]
        public int PlayersRight = 10;

        [ProtoMember(3)]
        public double InitialPotLeft;

        [ProtoMember(4, IsRequired = true)]
        public double InitialPotRight = -1;

        public bool IsDefault
        {
            get { return PlayersLeft == 2 && PlayersRight == 10 && InitialPotLeft == 0 && InitialPotRight == -1; }
        }
    }
}
