using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of a postflop stat, one small record per hand, hit filter group, board group and
    /// bet sizing.
    /// </summary>
    [ProtoContract]
    public class PostflopDiagramDataMemoryLight
    {
        /// <summary>
        /// Ordered by HandId when hands are inserted, so the last record is the newest hand.
        /// </summary>
        [ProtoMember(1)]
        public List<PostflopCellHandData> HandsIds;

        public void AddHand(int? handId, List<int> hitedGroups, bool insert, bool isVsHero, IEnumerable<byte> hitedBoardGroups, ushort dateHash,
            int betSizingId, double actionProfit, bool villainRaisedOrBet, bool allowDuplicatesInDiagram)
        {
            if (HandsIds == null)
            {
                HandsIds = new List<PostflopCellHandData>();
            }

            // A hand on a board of several board groups is kept once for each, so a diagram
            // restricted to any of them finds it; 0 stands for no board group.
            var boardGroups = hitedBoardGroups?.Select(x => (int)x).ToList();
            if (boardGroups == null || boardGroups.Count == 0)
            {
                boardGroups = new List<int> { 0 };
            }

            foreach (var filterGroupId in hitedGroups)
            {
                foreach (var boardGroupId in boardGroups)
                {
                    Add(new PostflopCellHandData
                    {
                        HandId = handId ?? 0,
                        FilterGroupId = filterGroupId,
                        BoardGroupId = boardGroupId,
                        VsHero = isVsHero,
                        DateHash = dateHash,
                        BetSizingId = betSizingId,
                        ActionProfit = (float)actionProfit,
                        VillainRaisedOrBet = villainRaisedOrBet
                    }, insert, allowDuplicatesInDiagram);
                }
            }
        }

        private void Add(PostflopCellHandData data, bool insert, bool allowDuplicates)
        {
            // Hands without a database id can't be told apart, so they are never taken for
            // duplicates.
            Func<PostflopCellHandData, bool> isSame = x => x.HandId == data.HandId && x.FilterGroupId == data.FilterGroupId
                                                                   && x.BoardGroupId == data.BoardGroupId && x.BetSizingId == data.BetSizingId;
            if (!insert)
            {
                if (!allowDuplicates && data.HandId != 0 && HandsIds.Any(isSame))
                {
                    return;
                }

                HandsIds.Add(data);
                return;
            }

            // Inserted after the last record with a HandId not above this one, which keeps the list
            // ordered and puts a new hand at the end.
            var index = HandsIds.Count;
            while (index > 0 && HandsIds[index - 1].HandId > data.HandId)
            {
                index--;
            }

            if (!allowDuplicates && data.HandId != 0)
            {
                for (var i = index - 1; i >= 0 && HandsIds[i].HandId == data.HandId; i--)
                {
                    if (isSame(HandsIds[i]))
                    {
                        return;
                    }
                }
            }

            HandsIds.Insert(index, data);
        }

        public bool IsEmpty()
        {
            return HandsIds == null || HandsIds.Count == 0;
        }

        /// <summary>
        /// One cell per group id, in the order given, holding the hands that pass handFilter; with
        /// excludeIfFacedRaiseOrBet hands where a villain raised or bet next are left out, and
        /// with toSort each cell lists its newest hands first.
        /// </summary>
        public PostflopDiagramDataProxy GetDataForGroups(List<int> groupsIds, Func<PostflopCellHandData, bool> handFilter, bool toSort, bool excludeIfFacedRaiseOrBet)
        {
            var hands = (HandsIds ?? new List<PostflopCellHandData>())
                .Where(x => handFilter == null || handFilter(x))
                .Where(x => !excludeIfFacedRaiseOrBet || !x.VillainRaisedOrBet)
                .ToList();

            var cells = groupsIds.Select(groupId =>
            {
                // The hands hold their group by its ShortId (see BuildStatsHelper).
                int shortId = groupId.GetEntity<FilterGroup>()?.ShortId ?? -1;
                var groupHands = hands.Where(x => x.FilterGroupId == shortId);
                if (toSort)
                {
                    groupHands = groupHands.OrderByDescending(x => x.HandId);
                }

                return new PostflopDiagramCellDataProxy(groupId, groupHands.ToList());
            }).ToList();

            return new PostflopDiagramDataProxy(cells);
        }

        public PostflopDiagramDataMemoryLight AddData(PostflopDiagramDataMemoryLight data)
        {
            if (data.HandsIds != null)
            {
                if (HandsIds == null)
                {
                    HandsIds = new List<PostflopCellHandData>(data.HandsIds);
                }
                else
                {
                    HandsIds.AddRange(data.HandsIds);
                }
            }

            return this;
        }

        public PostflopDiagramDataMemoryLight Clone()
        {
            return new PostflopDiagramDataMemoryLight().AddData(this);
        }
    }
}
