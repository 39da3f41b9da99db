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
    }
}
