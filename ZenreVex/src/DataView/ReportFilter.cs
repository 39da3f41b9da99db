using System;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The filter of the reports: which hands (ReportHandDataFilter) and, for tournaments, which
    /// tournaments (TournamentInfoFilter) and how many rebuys are counted. Saved to report filter
    /// files (see Reports.ReportFilterSaveLoad).
    /// </summary>
    [ProtoContract]
    public class ReportFilter : IEquatable<ReportFilter>
    {
        [ProtoMember(1)]
        public ReportHandDataFilter ReportHandDataFilter = new ReportHandDataFilter();

        [ProtoMember(2)]
        public TournamentInfoFilter TournamentInfoFilter = new TournamentInfoFilter();

        [ProtoMember(3)]
        public Range RebuysRange = Range.ZeroToInf;

        public bool IsRebuysRangeDefault => RebuysRange.IsZeroToInf;

        [ProtoBeforeDeserialization]
        private void BeforeDeserialization()
        {
            RebuysRange = null;
        }

        [ProtoAfterDeserialization]
        private void AfterDeserialization()
        {
            RebuysRange ??= Range.ZeroToInf;
            ReportHandDataFilter ??= new ReportHandDataFilter();
            TournamentInfoFilter ??= new TournamentInfoFilter();
        }

        /// <summary>
        /// True when the filter drops no hand, so the reports can skip filtering.
        /// </summary>
        public bool HitsAllHands()
        {
            return ReportHandDataFilter.HitsAllHands() && TournamentInfoFilter.HitsAllHands() && RebuysRange.Overlaps(Range.ZeroToInf);
        }

        /// <summary>
        /// A deep copy made through protobuf, so changing the copy leaves this filter as it is.
        /// </summary>
        public ReportFilter CloneByProto()
        {
            return Serializer.DeepClone(this);
        }

        public bool Equals(ReportFilter other)
        {
            if (other == null)
            {
                return false;
            }

            return ReportHandDataFilter.Equals(other.ReportHandDataFilter)
                   && TournamentInfoFilter.Equals(other.TournamentInfoFilter)
                   && RebuysRange.Equals(other.RebuysRange);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ReportFilter);
        }

        public override int GetHashCode()
        {
            return RebuysRange.GetHashCode();
        }
    }
}
