using System;
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The user's trial as the server granted it.
    /// </summary>
    [ProtoContract]
    public class TrialInfo
    {
        [ProtoMember(1)]
        public bool IsActive;

        [ProtoMember(2)]
        public DateTime DateEnds;

        public double DaysLeft => Math.Max(0, (DateEnds - DateTime.Now).TotalDays);
    }
}
