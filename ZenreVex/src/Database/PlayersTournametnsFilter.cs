using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Database
{
    /// <summary>
    /// The tournament side of the players list's filter, as PlayersCashFilter is the cash side.
    /// </summary>
    [ProtoContract]
    public class PlayersTournametnsFilter
    {
        [ProtoMember(1)]
        public Range HandsRange;

        [ProtoMember(2)]
        public Range VpipRange;

        [ProtoMember(3)]
        public Range PfrRange;
    }
}
