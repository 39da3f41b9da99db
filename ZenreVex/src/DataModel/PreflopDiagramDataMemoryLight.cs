using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The hands of a preflop stat, one small record per hand and bet sizing, with the raise and
    /// call counts of the stat's spot.
    /// </summary>
    [ProtoContract]
    public class PreflopDiagramDataMemoryLight
    {
        /// <summary>
        /// Ordered by HandId when hands are inserted, so the last record is the newest hand.
        /// </summary>
        [ProtoMember(1)]
        public List<PreflopCellHandData> PreflopCellDatas;

        [ProtoMember(2)]
        public CasesOpps RaiseStat;

        [ProtoMember(3)]
        public CasesOpps CallStat;

        public void AddHand(PocketCards pocketCards, int? handId, bool insert, bool isVsHero, ushort dateHash, bool isRaise, int betSizingId,
            double actionProfit, bool villainRaisedOrBet, bool allowDuplicatesInDiagram)
        {
            if (PreflopCellDatas == null)
            {
                PreflopCellDatas = new List<PreflopCellHandData>();
            }

            var data = new PreflopCellHandData
            {
                HandId = handId ?? 0,
                CellNmb = (byte)pocketCards.GetPreflopCellNmb(),
                IsRaise = isRaise,
                VsHero = isVsHero,
                DateHash = dateHash,
                BetSizingId = betSizingId,
                ActionProfit = (float)actionProfit,
                VillainRaisedOrBet = villainRaisedOrBet
            };

            // Hands without a database id can't be told apart, so they are never taken for
            // duplicates.
            if (!insert)
            {
                if (!allowDuplicatesInDiagram && data.HandId != 0 && PreflopCellDatas.Any(x => x.HandId == data.HandId && x.BetSizingId == betSizingId))
                {
                    return;
                }

                PreflopCellDatas.Add(data);
                return;
            }

            // Inserted after the last record with a HandId not above this one, which keeps the list
            // ordered and puts a new hand at the end.
            var index = PreflopCellDatas.Count;
            while (index > 0 && PreflopCellDatas[index - 1].HandId > data.HandId)
            {
                index--;
            }

            if (!allowDuplicatesInDiagram && data.HandId != 0)
            {
                for (var i = index - 1; i >= 0 && PreflopCellDatas[i].HandId == data.HandId; i--)
                {
                    if (PreflopCellDatas[i].BetSizingId == betSizingId)
                    {
                        return;
                    }
                }
            }

            PreflopCellDatas.Insert(index, data);
        }

        public void IncrementRaiseStat(bool isCase, bool isOpp)
        {
            RaiseStat.Increment(isCase, isOpp);
        }

        public void IncrementCallStat(bool isCase, bool isOpp)
        {
            CallStat.Increment(isCase, isOpp);
        }

        public bool IsEmpty()
        {
            return PreflopCellDatas == null || PreflopCellDatas.Count == 0;
        }

        public PreflopDiagramDataMemoryLight AddData(PreflopDiagramDataMemoryLight data)
        {
            if (data.PreflopCellDatas != null)
            {
                if (PreflopCellDatas == null)
                {
                    PreflopCellDatas = new List<PreflopCellHandData>(data.PreflopCellDatas);
                }
                else
                {
                    PreflopCellDatas.AddRange(data.PreflopCellDatas);
                }
            }

            RaiseStat.Add(data.RaiseStat);
            CallStat.Add(data.CallStat);
            return this;
        }

        public PreflopDiagramDataMemoryLight Clone()
        {
            return new PreflopDiagramDataMemoryLight().AddData(this);
        }

        /// <summary>
        /// The hands of the diagram split by cell into raises and calls. vsHero keeps only the hands
        /// played against the hero, a betSizingId other than 0 only that sizing's hands, range only
        /// the cells it holds (null: all), excludeIfFacedRaiseOrBet leaves out the hands where a
        /// villain raised or bet next; with toSort each cell lists its newest hands first, and with
        /// distinctHands a stored hand is listed once per cell (it is kept once per bet sizing).
        /// </summary>
        public PreflopDiagramDataProxy GetDataProxy(bool vsHero, int betSizingId, bool toSort, bool[] range, bool excludeIfFacedRaiseOrBet, bool distinctHands)
        {
            var proxy = new PreflopDiagramDataProxy();
            IEnumerable<PreflopCellHandData> hands = (PreflopCellDatas ?? new List<PreflopCellHandData>())
                .Where(x => !vsHero || x.VsHero)
                .Where(x => betSizingId == 0 || x.BetSizingId == betSizingId)
                .Where(x => range == null || range[x.CellNmb])
                .Where(x => !excludeIfFacedRaiseOrBet || !x.VillainRaisedOrBet);
            if (toSort)
                hands = hands.OrderByDescending(x => x.HandId);

            foreach (PreflopCellHandData hand in hands)
            {
                Dictionary<byte, List<int>> cells = hand.IsRaise ? proxy.RaiseHands : proxy.CallHands;
                if (!cells.TryGetValue(hand.CellNmb, out List<int> ids))
                    cells.Add(hand.CellNmb, ids = new List<int>());
                if (!distinctHands || hand.HandId == 0 || !ids.Contains(hand.HandId))
                    ids.Add(hand.HandId);
            }

            return proxy;
        }

        /// <summary>
        /// The stored hands of the diagram, newest first, each once. The diagram keeps no favourite
        /// marks, so favoritesOnly leaves the list as it is.
        /// </summary>
        public List<int> GetHandsIdsAll(bool? favoritesOnly)
        {
            return (PreflopCellDatas ?? new List<PreflopCellHandData>()).Select(x => x.HandId).Where(x => x != 0).Distinct().OrderByDescending(x => x).ToList();
        }
    }
}
