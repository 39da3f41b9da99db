using System;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// What a report's result was built from and how the build went: the report as it was then,
    /// its counts and when it was built. Stored in the header column of the reports table, apart
    /// from the data, so it can be read without it.
    /// </summary>
    [ProtoContract]
    public class RangeReportResultHeader
    {
        [ProtoMember(1)]
        public RangeReport Report;

        [ProtoMember(2)]
        public int PlayersFound;

        [ProtoMember(3)]
        public int PlayersProcessed;

        [ProtoMember(4)]
        public int PlayersLoaded;

        [ProtoMember(5)]
        public int HandsProcessed;

        [ProtoMember(6)]
        public DateTime DateBuilt;

        public RangeReportResultHeader()
        {
        }

        public RangeReportResultHeader(RangeReport report, int playersFound, int playersProcessed, int playersLoaded, int handsProcessed, DateTime dateBuilt)
        {
            Report = report;
            PlayersFound = playersFound;
            PlayersProcessed = playersProcessed;
            PlayersLoaded = playersLoaded;
            HandsProcessed = handsProcessed;
            DateBuilt = dateBuilt;
        }
    }
}
