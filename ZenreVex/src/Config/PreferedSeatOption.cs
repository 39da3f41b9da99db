/*
 * Protobuf-serializable pair of integers, TableSize and PreferedSeat, stored under field numbers 1
 * and 2.
 */
using Common;
using ZenreVex.InfoUpdaters;
using ProtoBuf;

namespace ZenreVex.Config
{
    [ViewModel(typeof(PreferedSeatOptionViewModel))]
    [ProtoContract]
    public class PreferedSeatOption
    {
        /// <summary>
        /// A parameterless constructor lets the serializer create instances.
        /// </summary>
        public PreferedSeatOption()
        {
        }

        [ProtoMember(1)]
        public int TableSize;

        [ProtoMember(2)]
        public int PreferedSeat;
    }
}
