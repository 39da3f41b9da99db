using System.Collections.Generic;
using ProtoBuf;
using ZenreVex.DataModel;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// What a report's build found: its players and the stats of them all together, by filter.
    /// Stored in the data column of the reports table.
    /// </summary>
    [ProtoContract]
    public class RangeReportResultData
    {
        [ProtoMember(1)]
        public List<NicknameRoom> FoundPlayers = new List<NicknameRoom>();

        [ProtoMember(2)]
        public GameTypeStatData Data;

        public int PlayersFound => FoundPlayers.Count;
    }
}
