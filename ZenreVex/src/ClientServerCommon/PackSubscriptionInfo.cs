using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// A pack the user subscribed to, and how many days of it are left.
    /// </summary>
    [ProtoContract]
    public class PackSubscriptionInfo
    {
        [ProtoMember(1)]
        public string PackId;

        [ProtoMember(2)]
        public int DaysLeft;
    }
}
