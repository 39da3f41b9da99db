using ProtoBuf;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// A pair of counters: how often something was done (Cases) out of how often it could have
    /// been done (Opps). A value type, so a field of this type never needs creating before use.
    /// </summary>
    [ProtoContract]
    public struct CasesOpps
    {
        [ProtoMember(1)]
        public int Cases;

        [ProtoMember(2)]
        public int Opps;

        public void Increment(bool isCase, bool isOpp)
        {
            Cases += isCase ? 1 : 0;
            Opps += isOpp ? 1 : 0;
        }

        public void Add(CasesOpps other)
        {
            Cases += other.Cases;
            Opps += other.Opps;
        }
    }
}
