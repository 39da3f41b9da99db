using System;
using ProtoBuf;

namespace ZenreVex.Database
{
    /// <summary>
    /// Where a PostgreSQL server is and whom to log in as; the database is chosen separately. Two
    /// connections are equal when all four parts are.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ServerConnection
    {
        [ProtoMember(1)]
        public string Host { get; set; }

        [ProtoMember(2)]
        public int Port { get; set; }

        [ProtoMember(3)]
        public string User { get; set; }

        [ProtoMember(4)]
        public string Password { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ServerConnection other
                && Host == other.Host
                && Port == other.Port
                && User == other.User
                && Password == other.Password;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Host, Port, User, Password);
        }
    }
}
