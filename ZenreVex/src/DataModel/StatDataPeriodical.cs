/*
 * Serializes with protobuf a count of cases and opportunities over a date span, with each field
 * stored as a ushort. AddData accumulates counts in place, and Clone reuses it to copy them.
 */
using Common;
using ProtoBuf;
namespace ZenreVex.DataModel
{
    [ProtoContract]
    public class StatDataPeriodical : ICloneable<StatDataPeriodical>
    {
        [ProtoMember(1)]
        public ushort StartDate;
        [ProtoMember(2)]
        public ushort EndDate;
        [ProtoMember(3)]
        public ushort Cases;
        [ProtoMember(4)]
        public ushort Opps;

        /// <summary>
        /// Adds the other record's counts into this one and returns this. The dates stay unchanged.
        /// </summary>
        public StatDataPeriodical AddData(StatDataPeriodical data)
        {
            Cases += data.Cases;
            Opps += data.Opps;

            return this;
        }

        /// <summary>
        /// Adding this onto a fresh zeroed instance copies Cases and Opps.
        /// </summary>
        public StatDataPeriodical Clone()
        {
            return new StatDataPeriodical(){
                StartDate = StartDate,
                EndDate = EndDate
            }.AddData(this);
        }
    }
}
