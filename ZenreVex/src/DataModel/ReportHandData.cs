using System;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// One hand of a player as the reports see it. Amounts are in cents of the hand's currency
    /// (chips in tournaments). Rows sort by date and then by hand id, so a hand is in a report
    /// set once.
    /// </summary>
    [ProtoContract]
    public class ReportHandData : IComparable<ReportHandData>
    {
        [ProtoMember(1)]
        public int HandId { get; set; }

        [ProtoMember(2)]
        public DateTime Date { get; set; }

        [ProtoMember(3)]
        public Rooms Room { get; set; }

        [ProtoMember(4)]
        public Currencies Currency { get; set; }

        [ProtoMember(5)]
        public bool IsTourney { get; set; }

        [ProtoMember(6)]
        public long TournamentId { get; set; }

        [ProtoMember(7)]
        public bool IsLimit { get; set; }

        [ProtoMember(8)]
        public bool IsPotLimit { get; set; }

        [ProtoMember(9)]
        public bool IsCap { get; set; }

        [ProtoMember(10)]
        public bool IsOmaha { get; set; }

        [ProtoMember(11)]
        public bool IsZoom { get; set; }

        [ProtoMember(12)]
        public bool IsRegularTable { get; set; }

        [ProtoMember(13)]
        public int TableSize { get; set; }

        [ProtoMember(14)]
        public int InitialPlayersCount { get; set; }

        [ProtoMember(15)]
        public int BBAmount { get; set; }

        [ProtoMember(16)]
        public double InitialStackSize { get; set; }

        [ProtoMember(17)]
        public Positions Position { get; set; }

        [ProtoMember(18)]
        public Positions? PositionOfFirstRaiser { get; set; }

        [ProtoMember(19)]
        public byte? HoleCardsCellNmb { get; set; }

        [ProtoMember(20)]
        public int AmountWon { get; set; }

        /// <summary>
        /// All-in equity less the amount won, for hands that went all in before the river.
        /// </summary>
        [ProtoMember(21)]
        public int AllInEvDiff { get; set; }

        [ProtoMember(22)]
        public Streets? AllInStreet { get; set; }

        [ProtoMember(23)]
        public Streets? LastStreet { get; set; }

        [ProtoMember(24)]
        public bool WentToSd { get; set; }

        [ProtoMember(25)]
        public PlayersCountOnFlop PlayersCountOnFlop { get; set; }

        [ProtoMember(26)]
        public bool IsInPositionFlop { get; set; }

        [ProtoMember(27)]
        public bool IsOutOfPositionFlop { get; set; }

        [ProtoMember(28)]
        public PreflopActionFacing PreflopActionFacing { get; set; }

        [ProtoMember(29)]
        public int FishCount { get; set; }

        [ProtoMember(30)]
        public Positions FishPositions { get; set; }

        [ProtoMember(31)]
        public double MaxFishVpip { get; set; }

        /// <summary>
        /// The player's own actions on each street (the report's action filter reads them).
        /// </summary>
        [ProtoMember(32)]
        public ZenreVex.DataView.PreflopActionRows PreflopActionRow { get; set; }

        [ProtoMember(33)]
        public ZenreVex.DataView.PostflopActionRows FlopActionRow { get; set; }

        [ProtoMember(34)]
        public ZenreVex.DataView.PostflopActionRows TurnActionRow { get; set; }

        [ProtoMember(35)]
        public ZenreVex.DataView.PostflopActionRows RiverActionRow { get; set; }

        public double AmountWonInBb => (double)AmountWon / BBAmount;

        /// <summary>
        /// The big blind in dollars (or the currency's units) at cash tables, in chips in
        /// tournaments.
        /// </summary>
        public double BbAmountInDollarsOrChips => IsTourney ? BBAmount : BBAmount / 100.0;

        public int CompareTo(ReportHandData other)
        {
            if (other == null)
            {
                return 1;
            }

            var byDate = Date.CompareTo(other.Date);
            return byDate != 0 ? byDate : HandId.CompareTo(other.HandId);
        }
    }
}
