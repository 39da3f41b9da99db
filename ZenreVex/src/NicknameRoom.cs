using System;
using ProtoBuf;

namespace ZenreVex.Poker
{
    /// <summary>
    /// A player: his nickname in one poker room. Two players are the same when both parts match.
    /// </summary>
    [ProtoContract]
    public struct NicknameRoom : IEquatable<NicknameRoom>
    {
        [ProtoMember(1)]
        public string Nickname;

        [ProtoMember(2)]
        public Rooms Room;

        public bool Equals(NicknameRoom other)
        {
            return string.Equals(Nickname, other.Nickname, StringComparison.Ordinal) && Room == other.Room;
        }

        public override bool Equals(object obj)
        {
            return obj is NicknameRoom other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Nickname, Room);
        }

        public override string ToString()
        {
            return $"{Nickname} ({Room})";
        }
    }
}
