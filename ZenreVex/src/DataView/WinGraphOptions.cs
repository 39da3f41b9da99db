/*
 * Saves the win graph's unit and line choices with protobuf under the numbered members.
 */
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>What the win graph shows and in which units.</summary>
    [ProtoContract]
    public class WinGraphOptions
    {
        [ProtoMember(1)]
        public AmountUnits AmountUnits;

        /// <summary>
        /// Net won is the only line shown by default.
        /// </summary>
        [ProtoMember(2)]
        public bool IsNetWonShown = true;

        [ProtoMember(3)]
        public bool IsWonAtSdShown;

        [ProtoMember(4)]
        public bool IsWonWithoutSdShown;

        [ProtoMember(5)]
        public bool IsAllinEvShown;
    }
}
