using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved alias: several nicknames, possibly in several rooms, taken as one player.
    /// </summary>
    [ProtoContract]
    public class PlayerAlias : MultiEntity
    {
        [ProtoMember(1)]
        public List<NicknameRoom> Players = new List<NicknameRoom>();
    }
}
