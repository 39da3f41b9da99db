using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.RangeResearch
{
    /// <summary>
    /// A saved range research report: which players it looks for and what it shows of them
    /// (the stats of a popup profile, or a custom filter or popup).
    /// </summary>
    [ProtoContract]
    public partial class RangeReport : MultiEntity
    {
        [ProtoMember(1)]
        public bool IsReg;

        [ProtoMember(2)]
        public bool IsFish;

        [ProtoMember(3)]
        public Guid ColorMarkerId;

        [ProtoMember(4)]
        public int GameTypeOptionId;

        [ProtoMember(5)]
        public Rooms? Room;

        [ProtoMember(6)]
        public int AliasId;

        [ProtoMember(7)]
        public int PopupProfileId;

        [ProtoMember(8)]
        public StatisticalExpression Expression;

        [ProtoMember(9)]
        public Filter CustomFilter;

        [ProtoMember(10)]
        public Popup CustomPopup;

        [ProtoMember(11)]
        public BaseStatsRange BaseStatsRange;

        public bool IsCustomFilterReport => CustomFilter != null;

        public bool IsCustomPopupReport => CustomPopup != null;

        /// <summary>
        /// The filters whose stats a custom report calculates from the hands: the custom filter,
        /// or those the custom popup shows. A report of a popup profile has none: it loads the
        /// stats built for the players.
        /// </summary>
        public IEnumerable<Filter> StatsToCalculate
        {
            get
            {
                if (IsCustomFilterReport)
                    return new[] { CustomFilter };

                if (IsCustomPopupReport)
                    return CustomPopup.GetFiltersToImport(false).Distinct().GetFilters().NotNull();

                return Enumerable.Empty<Filter>();
            }
        }

        public bool HasStatsToCalculate => StatsToCalculate.Any();

        /// <summary>
        /// True when nothing narrows the players: no single kind of player (regular or fish; both
        /// or neither take everyone), colour marker, room, alias, base stats or expression.
        /// </summary>
        public bool HitsAllPlayers()
        {
            return IsReg == IsFish
                   && ColorMarkerId == Guid.Empty
                   && Room == null
                   && AliasId == 0
                   && (BaseStatsRange == null || BaseStatsRange.IsAll)
                   && string.IsNullOrWhiteSpace(Expression?.Value);
        }
    }
}
