/*
 * Accumulates one poker statistic as a protobuf-serialized record: case and opportunity counters,
 * win and showdown counts, a running mean and spread of action profit, and optional
 * per-board-group, next-action, bet-sizing, diagram and dated-bucket breakdowns. Update folds one
 * hand's filter check result into all of these. AddData merges another record by summing counters
 * and by cloning or merging each sub-object, and IncrementExpressionsVariables adds only the plain
 * counters. Sub-objects stay null until first needed, when the lazy accessors create them. The
 * read side turns counters into percentages, periodical totals and a postflop diagram proxy.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.DataView;

#endregion

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The ProtoMember numbers are the protobuf wire tags, so stored data is read back by these
    /// numbers; renumbering a member would stop earlier saved records from loading into the same
    /// field.
    /// </summary>
    [ProtoContract]
    public class StatData
    {
        /// <summary>
        /// Hands where the stat's action happened; with Opportunities it gives the main percentage
        /// in StatValue. It also serves as the denominator for the win and showdown rates below.
        /// </summary>
        [ProtoMember(1)] public int Cases;

        /// <summary>
        /// Hands where the action could have happened; Update records nothing at all for a hand
        /// unless it is an opportunity.
        /// </summary>
        [ProtoMember(2)] public int Opportunities;

        [ProtoMember(3)] public PreflopDiagramDataMemoryLight PreflopDiagramData;

        [ProtoMember(4)] public PostflopDiagramDataMemoryLight PostflopDiagramData;

        /// <summary>
        /// Case and opportunity counts for the subset of hands flagged IsVsHero, kept apart for
        /// VsHeroStatValue.
        /// </summary>
        [ProtoMember(5)] public int VsHeroCases;

        [ProtoMember(6)] public int VsHeroOpps;

        /// <summary>
        /// Dated buckets of recent cases and opportunities, filled only when the check asks to keep
        /// extra days; matched by StartDate when merging.
        /// </summary>
        [ProtoMember(7)] public List<StatDataPeriodical> StatDatasByPreriod;

        /// <summary>
        /// Per board group breakdown, at most one entry per BoardGroupId as kept by GetOrCreate and
        /// by the merge in AddData.
        /// </summary>
        [ProtoMember(8)] public List<BoardGroupStatData> BoardStatDatas;

        [ProtoMember(9)] public NextActionStatDataSet NextActionsStatDatas;

        /// <summary>
        /// Counted only on cases: won the hand, reached showdown, and won at showdown (needs both
        /// flags).
        /// </summary>
        [ProtoMember(10)] public int WonHandCases;

        [ProtoMember(11)] public int WentToSdCases;

        [ProtoMember(12)] public int WonHandAtSdCases;

        [ProtoMember(13)] public BetSizingDataSet BetSizingDataSet;

        /// <summary>
        /// Sum of ActionProfit over cases that had a hit action.
        /// </summary>
        [ProtoMember(14)] public float ActionProfit;

        /// <summary>
        /// Running mean and population standard deviation of per-case action profit, updated
        /// incrementally so no list of individual values is kept.
        /// </summary>
        [ProtoMember(15)] public float ActionProfitAverage;

        [ProtoMember(16)] public float ActionProfitDispersion;

        private float amountWon;

        /// <summary>
        /// Serialized through the property rather than the backing field; reads and writes go
        /// straight to amountWon.
        /// </summary>
        [ProtoMember(17)]
        public float AmountWon
        {
            get => amountWon;
            set => amountWon = value;
        }

        #region Public

        /// <summary>
        /// Merges another record into this one and returns this for chaining. Sub-objects missing
        /// here are cloned from the other side, so later updates to this record do not change the
        /// other record's objects; sub-objects present on both sides are merged in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatData AddData(StatData statData)
        {
            ActionProfit += statData.ActionProfit;

            AmountWon += statData.AmountWon;

            // Weighted mean of both sides by their case counts. Example: 2 cases averaging 10
            // merged with 3 averaging 20 gives (20*3 + 10*2) / 5 = 16. With both Cases zero the
            // current average and spread are kept.
            var noCases = statData.Cases + Cases == 0;
            var actionProfitAverage = noCases ? ActionProfitAverage : (statData.ActionProfitAverage * statData.Cases + ActionProfitAverage * Cases) / (statData.Cases + Cases);

            // Runs before ActionProfitAverage and Cases are overwritten, because the combining
            // formula needs this side's old mean and old count alongside the new merged mean.
            ActionProfitDispersion = noCases ? ActionProfitDispersion : StatData.GetDispersion(ActionProfitDispersion, ActionProfitAverage, Cases,
                statData.ActionProfitDispersion, statData.ActionProfitAverage, statData.Cases, actionProfitAverage);
            ActionProfitAverage = actionProfitAverage;
            // Counters are plain sums; the cases and opportunities of both sides simply add.
            Cases += statData.Cases;
            Opportunities += statData.Opportunities;
            VsHeroCases += statData.VsHeroCases;
            VsHeroOpps += statData.VsHeroOpps;
            WonHandCases += statData.WonHandCases;
            WentToSdCases += statData.WentToSdCases;
            WonHandAtSdCases += statData.WonHandAtSdCases;

            if (statData.PreflopDiagramData != null)
            {
                if (PreflopDiagramData == null)
                {
                    PreflopDiagramData = statData.PreflopDiagramData.Clone();
                }
                else
                {
                    PreflopDiagramData.AddData(statData.PreflopDiagramData);
                }
            }

            if (statData.PostflopDiagramData != null)
            {
                if (PostflopDiagramData == null)
                {
                    PostflopDiagramData = statData.PostflopDiagramData.Clone();
                }
                else
                {
                    PostflopDiagramData.AddData(statData.PostflopDiagramData);
                }
            }

            // Board entries are matched by BoardGroupId; an id found only on the other side is
            // added as a clone, otherwise the two entries merge.
            if (statData.BoardStatDatas != null)
            {
                if (BoardStatDatas == null)
                {
                    BoardStatDatas = statData.BoardStatDatas.Select(x => x.Clone()).ToList();
                }
                else
                {
                    foreach (var otherBoardStatData in statData.BoardStatDatas)
                    {
                        var boardStatData = BoardStatDatas.FirstOrDefault(x => x.BoardGroupId == otherBoardStatData.BoardGroupId);
                        if (boardStatData == null)
                        {
                            BoardStatDatas.Add(otherBoardStatData.Clone());
                        }
                        else
                        {
                            boardStatData.AddData(otherBoardStatData);
                        }
                    }
                }
            }

            if (statData.NextActionsStatDatas != null)
            {
                if (NextActionsStatDatas == null)
                {
                    NextActionsStatDatas = statData.NextActionsStatDatas.Clone();
                }
                else
                {
                    NextActionsStatDatas.AddData(statData.NextActionsStatDatas);
                }
            }

            if (statData.BetSizingDataSet != null)
            {
                if (BetSizingDataSet == null)
                {
                    BetSizingDataSet = statData.BetSizingDataSet.Clone();
                }
                else
                {
                    BetSizingDataSet.AddData(statData.BetSizingDataSet);
                }
            }

            // Period buckets are matched only on an equal StartDate; a bucket whose start differs
            // is added as a clone even if its range overlaps an existing one.
            if (statData.StatDatasByPreriod != null)
            {
                if (StatDatasByPreriod == null)
                {
                    StatDatasByPreriod = statData.StatDatasByPreriod.Select(x => x.Clone()).ToList();
                }
                else
                {
                    foreach (var otherStatDataByPeriod in statData.StatDatasByPreriod)
                    {
                        var statDateByPeriod = StatDatasByPreriod.FirstOrDefault(x => x.StartDate == otherStatDataByPeriod.StartDate);
                        if (statDateByPeriod == null)
                        {
                            StatDatasByPreriod.Add(otherStatDataByPeriod.Clone());
                            continue;
                        }

                        statDateByPeriod.AddData(otherStatDataByPeriod);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Adds only the plain counters from another record, leaving profit, diagrams and
        /// breakdowns untouched. When STAT_OFF is set, cases, opportunities and vs-hero counts are
        /// skipped, but the won and showdown counts still add.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatData IncrementExpressionsVariables(StatData statData)
        {
            if (!DEVELOPER_OPTIONS.STAT_OFF)
            {
                Cases += statData.Cases;
                Opportunities += statData.Opportunities;
                VsHeroCases += statData.VsHeroCases;
                VsHeroOpps += statData.VsHeroOpps;
            }

            WonHandCases += statData.WonHandCases;
            WentToSdCases += statData.WentToSdCases;
            WonHandAtSdCases += statData.WonHandAtSdCases;

            return this;
        }

        /// <summary>
        /// Records one hand's check result. Nothing is recorded, not even AmountWon or the dated
        /// buckets, unless the hand is an opportunity. Cases and Opportunities are incremented
        /// last, so every step before that, including the running mean, sees the count from before
        /// this hand.
        /// </summary>
        public StatData Update(CheckFilterData checkData, bool insert = true, bool allowDuplicatesInDiagram = false)
        {
            if (!checkData.HitCaseOpp.Opp)
            {
                return this;
            }

            if (checkData.HitCaseOpp.Case)
            {
                // Winnings are summed only for cases, not for mere opportunities.
                AmountWon += (float)checkData.AmountWon;
            }

            // All profit, diagram, board, next-action, bet-sizing and vs-hero updates need a hit
            // action; the dated buckets, win counts and case counters below still run without one.
            if (checkData.HitedAction != null)
            {
                if (checkData.HitCaseOpp.Case)
                {
                    ActionProfit += (float)checkData.ActionProfit;

                    if (checkData.HitedAction.Type != ActionTypes.None)
                    {
                        // With no earlier cases, the accumulated profit seeds the mean and the
                        // spread starts at zero; otherwise the single-value step below moves both
                        // from the prior Cases count.
                        if (Cases == 0)
                        {
                            ActionProfitAverage = ActionProfit;
                            ActionProfitDispersion = 0f;
                        }
                        else
                        {
                            ActionProfitDispersion = GetDispersion(ActionProfitDispersion, Cases, checkData.ActionProfit, ActionProfitAverage, out ActionProfitAverage);
                        }
                    }
                }

                // Passed to both diagrams per hand so they can later leave out hands where the
                // villain bet or raised next, as GetPostlopDiagramDataProxy can ask.
                var villainRaisedOrBet = checkData.NextVillainsActionType == ActionTypes.Raise || checkData.NextVillainsActionType == ActionTypes.Bet;

                if (checkData.IsPreflopFilter)
                {
                    // Needs known hold'em cards and a real hit action. It also needs either a case,
                    // or a hero action in the filter that differs from the hit action while the
                    // filter builds the second diagram.
                    if (checkData.PlayerInHand.IsCardsKnown && !checkData.Hand.IsOmaha && checkData.HitedActionType != ActionTypes.None
                        && (checkData.HitCaseOpp.Case || checkData.LastHerosActionTypeInFilter.HasValue && checkData.LastHerosActionTypeInFilter != checkData.HitedActionType)
                        && (checkData.HitCaseOpp.Case || checkData.Filter.BuildSecondDiagram))
                    {
                        // Bet sizing entries that are a case, or whose option is None or Call,
                        // each get a diagram entry; the query is lazy and is read again by Any and
                        // by the loop.
                        var betSizingIds = checkData.BetSizingData.Where(x => x.Case || x.BetSizingOption.ActionType == ActionTypes.None || x.BetSizingOption.ActionType == ActionTypes.Call).Select(x => x.Id);

                        Action<int> addPreflopHand = betSizingId =>
                        {
                            if (DEVELOPER_OPTIONS.STAT_OFF)
                            {
                                return;
                            }

                            GetPreflopDiagramData().AddHand(checkData.PlayerInHand.PocketCards, checkData.Hand.IdInDatabase, insert, checkData.IsVsHero,
                                DateExtensions.ToDateHash(checkData.Hand.DatePlayed), checkData.HitedActionType == ActionTypes.Raise, betSizingId, checkData.ActionProfit,
                                villainRaisedOrBet, allowDuplicatesInDiagram);
                        };

                        // With no matching sizing the hand is still added once under id 0, so a
                        // hand appears once per matching sizing id or exactly once otherwise.
                        if (!betSizingIds.Any())
                        {
                            addPreflopHand(0);
                        }
                        else
                        {
                            foreach (var betSizingId in betSizingIds)
                            {
                                addPreflopHand(betSizingId);
                            }
                        }
                    }

                    // The raise stat counts the hand only when a raise was possible or made; the
                    // call stat below counts every preflop hit.
                    if (checkData.HitedAction.IsRaisePossible || checkData.HitedAction.Type == ActionTypes.Raise)
                    {
                        GetPreflopDiagramData().IncrementRaiseStat(checkData.HitedAction.Type == ActionTypes.Raise, true);
                    }

                    GetPreflopDiagramData().IncrementCallStat(checkData.HitedAction.Type == ActionTypes.Call, true);
                }

                // Postflop diagram hands need hit groups and a Hit flag, and unlike preflop only
                // sizings that are cases select an id.
                if (!checkData.IsPreflopFilter && checkData.HitedGroups != null && checkData.HitCaseOpp.Hit)
                {
                    var betSizingIds = checkData.BetSizingData.Where(x => x.Case).Select(x => x.Id);

                    Action<int> addPostflopHand = id =>
                    {
                        // STAT_OFF suppresses only the diagram hand entries; the counters around
                        // them still update.
                        if (DEVELOPER_OPTIONS.STAT_OFF)
                        {
                            return;
                        }

                        GetPostflopDiagramData().AddHand(checkData.Hand.IdInDatabase, checkData.HitedGroups, insert, checkData.IsVsHero, checkData.HitedBoardGroups,
                            DateExtensions.ToDateHash(checkData.Hand.DatePlayed), id, checkData.ActionProfit, villainRaisedOrBet, allowDuplicatesInDiagram);
                    };

                    if (!betSizingIds.Any())
                    {
                        addPostflopHand(0);
                    }
                    else
                    {
                        foreach (var id in betSizingIds)
                        {
                            addPostflopHand(id);
                        }
                    }
                }

                if (checkData.HitedBoardGroups != null)
                {
                    // Each hit board group counts the hand; Opp is always true here because
                    // non-opportunities returned early.
                    foreach (var hitedBoardGroup in checkData.HitedBoardGroups)
                    {
                        var boardData = GetBoardStatDatas().GetOrCreate(x => x.BoardGroupId == hitedBoardGroup, hitedBoardGroup);

                        boardData.Cases += checkData.HitCaseOpp.Case ? (ushort)1 : (ushort)0;
                        boardData.Opportunites += checkData.HitCaseOpp.Opp ? (ushort)1 : (ushort)0;

                        var nextActionData = boardData.GetNextHerosActionsStatData();
                        if (checkData.HitCaseOpp.Case)
                        {
                            boardData.ActionProfit += checkData.ActionProfit;
                        }

                        // The hero's actual next action is recorded with its first flag set, and
                        // each analog type with it cleared; a Raise analog is skipped when no
                        // raise was possible.
                        if (checkData.NextHerosActionType.HasValue && checkData.HitCaseOpp.Case)
                        {
                            nextActionData.Increment(checkData.NextHerosActionType.Value, true, true);
                            checkData.NextHerosActionType.Value.GetAnalogActionTypes().ForEach(x =>
                            {
                                if (x != ActionTypes.Raise || checkData.NextHerosAction.IsRaisePossible)
                                {
                                    nextActionData.Increment(x, false, true);
                                }
                            });
                        }
                    }
                }

                // Next-action stats take only cases with a real hit action; the first argument
                // picks hero (true) or villain (false) counts.
                if (checkData.HitCaseOpp.Case && checkData.HitedActionType != ActionTypes.None)
                {
                    var nextActionData = GetNextActionStatDatas();
                    if (checkData.NextHerosActionType.HasValue)
                    {
                        nextActionData.Increment(true, checkData.NextHerosActionType.Value, true, true);
                        checkData.NextHerosActionType.Value.GetAnalogActionTypes().ForEach(x =>
                        {
                            if (x != ActionTypes.Raise || checkData.NextHerosAction.IsRaisePossible)
                            {
                                nextActionData.Increment(true, x, false, true);
                            }
                        });
                    }

                    if (checkData.NextVillainsActionType.HasValue)
                    {
                        // After a hero bet or raise, a villain check or bet is recorded as Fold
                        // with Call and Raise as analogs, rather than as the villain's own action
                        // type.
                        if ((checkData.HitedAction.Type == ActionTypes.Raise || checkData.HitedAction.Type == ActionTypes.Bet)
                            && (checkData.NextVillainsActionType == ActionTypes.Check || checkData.NextVillainsActionType == ActionTypes.Bet))
                        {
                            nextActionData.Increment(false, ActionTypes.Fold, true, true);
                            nextActionData.Increment(false, ActionTypes.Call, false, true);
                            nextActionData.Increment(false, ActionTypes.Raise, false, true);
                        }
                        else
                        {
                            nextActionData.Increment(false, checkData.NextVillainsActionType.Value, true, true);
                            checkData.NextVillainsActionType.Value.GetAnalogActionTypes().ForEach(x =>
                            {
                                if (x != ActionTypes.Raise || checkData.NextVillainsAction.IsRaisePossible)
                                {
                                    nextActionData.Increment(false, x, false, true);
                                }
                            });
                        }
                    }
                    else if (!(checkData.HitedAction.Type == ActionTypes.Call && checkData.HitedAction.IsAlmostAllin))
                    {
                        nextActionData.Increment(false, ActionTypes.Fold, true, true);
                        nextActionData.Increment(false, ActionTypes.Call, false, true);
                        nextActionData.Increment(false, ActionTypes.Raise, false, true);
                    }
                }

                // Every bet sizing entry updates the set with its own case and opportunity flags,
                // not only the ones used for the diagrams.
                if (checkData.BetSizingData.Count > 0)
                {
                    foreach (var item in checkData.BetSizingData)
                    {
                        GetOrCreateBetSizingDataSet().Increment(item.Id, item.Case, item.Opp, checkData.HitedActionType, checkData.NextHerosAction, checkData.ActionProfit);
                    }
                }

                if (checkData.IsVsHero)
                {
                    IncrementVsHero(checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);
                }
            }

            // A zero or negative day count keeps no dated buckets at all.
            if (checkData.DaysToKeepExtraStat > 0)
            {
                UpdatePeriodicalStatData(checkData.Hand.DatePlayed, checkData.DaysToKeepExtraStat, checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);
            }

            // Win and showdown counts use the hand's own flags and count only on cases; a showdown
            // loss adds to WentToSdCases only.
            if (checkData.HitCaseOpp.Case)
            {
                WonHandCases += checkData.PlayerInHand.IsWinner ? (ushort)1 : (ushort)0;
                WentToSdCases += checkData.PlayerInHand.WentToSd ? (ushort)1 : (ushort)0;
                WonHandAtSdCases += checkData.PlayerInHand.IsWinner && checkData.PlayerInHand.WentToSd ? (ushort)1 : (ushort)0;
            }

            IncrementCaseOpps(checkData.HitCaseOpp.Case, checkData.HitCaseOpp.Opp);

            return this;
        }

        /// <summary>
        /// Single-value step for the running mean and population standard deviation. Mean becomes
        /// (avg*n + x)/(n+1); variance becomes (n*(s² + m²) + (x − newMean)²)/(n+1), where m is the
        /// shift in mean. Example: n=1, avg 10, s 0, x 20 gives mean 15, m 5, variance (25 + 25)/2
        /// = 25, spread 5.
        /// </summary>
        private static float GetDispersion(double oldDisp, int cases, double actionProfit, double actionProfitAverage, out float newActionProfitAverage)
        {
            newActionProfitAverage = (float)(1.0 / (cases + 1) * (actionProfitAverage * cases + actionProfit));

            var m = newActionProfitAverage - actionProfitAverage;

            return (float)Math.Sqrt(1.0 / (cases + 1) * (cases * (oldDisp * oldDisp + m * m) + Math.Pow(actionProfit - newActionProfitAverage, 2)));
        }

        /// <summary>
        /// Combines two groups' means and standard deviations into the spread around the merged
        /// mean passed in as actionProfit. Example: 2 cases averaging 10 and 3 averaging 20, merged
        /// mean 16: 200 + 1200 − 2*16*80 + 5*256 = 120, /5 = 24, spread about 4.9. The caller
        /// avoids the zero total count.
        /// </summary>
        private static float GetDispersion(double firstDispers, double firstAvg, int firstCases, double secondDispers, double secondAvg, int secondCases, double actionProfit)
        {
            return (float)Math.Sqrt(1.0 / (firstCases + secondCases) *
                                    (Math.Pow(firstDispers, 2) * firstCases + Math.Pow(firstAvg, 2) * firstCases + Math.Pow(secondDispers, 2) * secondCases + Math.Pow(secondAvg, 2) * secondCases - 2.0 * actionProfit * (firstCases * firstAvg + secondCases * secondAvg) + (firstCases + secondCases) * Math.Pow(actionProfit, 2)));
        }

        /// <summary>
        /// Totals over all dated buckets, as built by GetPeriodicalStatData.
        /// </summary>
        public struct StatDatePreiodicalResult
        {
            public int Days;
            public int Cases;
            public int Opps;
            public ushort LatestDateMask;
        }

        /// <summary>
        /// Counts a hand into the dated bucket whose range holds its date, or opens a new bucket
        /// starting at that date. Hands older than daysToKeep, measured from the current clock, are
        /// ignored.
        /// </summary>
        private void UpdatePeriodicalStatData(DateTime datePlayed, int daysToKeep, bool hitCase, bool hitOpp)
        {
            if (DEVELOPER_OPTIONS.STAT_OFF)
            {
                return;
            }

            if ((DateTime.Now - datePlayed).TotalDays > daysToKeep)
            {
                return;
            }

            var startDateYYMMDD = DateExtensions.ToDateHash(datePlayed);

            var periodicalData = GetPeriodicalDataForDate(startDateYYMMDD);

            if (periodicalData != null)
            {
                periodicalData.Cases += hitCase ? (ushort)1 : (ushort)0;
                periodicalData.Opps += hitOpp ? (ushort)1 : (ushort)0;
                return;
            }

            GetStatDatasByPeriod().Add(new StatDataPeriodical
            {
                Cases = hitCase ? (ushort)1 : (ushort)0,
                Opps = hitOpp ? (ushort)1 : (ushort)0,
                StartDate = startDateYYMMDD,
                EndDate = startDateYYMMDD.IncrementDays((ushort)(daysToKeep <= 7 ? 2 : 5))
            });

            // Pruning runs only when a bucket is created, dropping buckets whose end date lies
            // more than daysToKeep days before now.
            PruugeOldCachedData(daysToKeep);
        }

        private void PruugeOldCachedData(int daysToKeep)
        {
            var now = DateTime.Now;
            GetStatDatasByPeriod().RemoveAll(x => (now - x.EndDate.ToDateTime()).TotalDays > daysToKeep);
        }

        /// <summary>
        /// First bucket whose StartDate..EndDate range holds the date, or null, which makes the
        /// caller open a new bucket.
        /// </summary>
        private StatDataPeriodical GetPeriodicalDataForDate(int datePlayedMask) => GetStatDatasByPeriod().FirstOrDefault(x => IntervalExtensions.IsInRange(datePlayedMask, x.StartDate, x.EndDate));

        private void IncrementBoardData(byte boardGroupId, int @case, int opps)
        {
            var boardData = GetBoardStatDatas().GetOrCreate(x => x.BoardGroupId == boardGroupId, boardGroupId);

            if (boardData.Opportunites + opps < 0x7FFF)
            {
                boardData.Cases += (ushort)@case;
                boardData.Opportunites += (ushort)opps;
            }
        }

        private void IncrementCaseOpps(bool isCase, bool isOpp)
        {
            Cases += isCase ? 1 : 0;
            Opportunities += isOpp ? 1 : 0;
        }

        private void IncrementVsHero(bool isCase, bool isOpp)
        {
            VsHeroCases += (ushort)(isCase ? 1 : 0);
            VsHeroOpps += (ushort)(isOpp ? 1 : 0);
        }

        /// <summary>
        /// Empty means both main counters are zero; sub-objects and profit are not examined.
        /// </summary>
        public bool IsEmpty()
        {
            if (Cases != 0)
            {
                return false;
            }

            if (Opportunities != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// False as soon as either diagram holds data; true when both are null or empty.
        /// </summary>
        public bool IsDiagramDataEmpty()
        {
            if (PreflopDiagramData != null && !PreflopDiagramData.IsEmpty())
            {
                return false;
            }

            if (PostflopDiagramData != null)
            {
                return PostflopDiagramData.IsEmpty();
            }

            return true;
        }

        public IEnumerable<int> GetUngroupedHands() => new List<int>();

        public PreflopDiagramDataMemoryLight GetPreflopDiagramData()
        {
            if (PreflopDiagramData == null)
            {
                PreflopDiagramData = new PreflopDiagramDataMemoryLight();
            }

            return PreflopDiagramData;
        }

        public PostflopDiagramDataMemoryLight GetPostflopDiagramData()
        {
            if (PostflopDiagramData == null)
            {
                PostflopDiagramData = new PostflopDiagramDataMemoryLight();
            }

            return PostflopDiagramData;
        }

        /// <summary>
        /// Percentage of opportunities that were cases, for example 3 of 12 gives 25; null rather
        /// than dividing when there are no opportunities.
        /// </summary>
        public double? StatValueDouble()
        {
            if (Opportunities > 0)
            {
                return (double)Cases / Opportunities * 100;
            }

            return null;
        }

        public StatValue StatValue => StatValueHelper.GetStatValue(Cases, Opportunities);
        /// <summary>
        /// Win and showdown rates are measured against Cases, and the showdown win rate against
        /// WentToSdCases.
        /// </summary>
        public StatValue WonHandStatValue => StatValueHelper.GetStatValue(WonHandCases, Cases);
        public StatValue WentToSdStatValue => StatValueHelper.GetStatValue(WentToSdCases, Cases);
        public StatValue WonAtSdStatValue => StatValueHelper.GetStatValue(WonHandAtSdCases, WentToSdCases);

        public StatValue VsHeroStatValue => StatValueHelper.GetStatValue(VsHeroCases, VsHeroOpps);

        public int AvailableHandsCount() => 0;

        /// <summary>
        /// Lazy accessors: each creates its sub-object on first call so Update can write without
        /// null checks, whereas plain field reads such as GetBoardGroupStatData leave a missing
        /// object null.
        /// </summary>
        public List<StatDataPeriodical> GetStatDatasByPeriod()
        {
            if (StatDatasByPreriod == null)
            {
                StatDatasByPreriod = new List<StatDataPeriodical>();
            }

            return StatDatasByPreriod;
        }

        public List<BoardGroupStatData> GetBoardStatDatas()
        {
            if (BoardStatDatas == null)
            {
                BoardStatDatas = new List<BoardGroupStatData>();
            }

            return BoardStatDatas;
        }

        public NextActionStatDataSet GetNextActionStatDatas()
        {
            if (NextActionsStatDatas == null)
            {
                NextActionsStatDatas = new NextActionStatDataSet();
            }

            return NextActionsStatDatas;
        }

        /// <summary>
        /// Sums cases and opportunities over all buckets and adds up each bucket's span in whole
        /// days. LatestDateMask ends up holding the smallest StartDate among the buckets. A missing
        /// or empty list gives all zeros.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StatDatePreiodicalResult GetPeriodicalStatData()
        {
            if (StatDatasByPreriod == null)
            {
                return default;
            }

            var result = new StatDatePreiodicalResult();
            foreach (var periodical in StatDatasByPreriod)
            {
                result.Cases += periodical.Cases;
                result.Opps += periodical.Opps;
                result.Days += (int)(periodical.EndDate.ToDateTime() - periodical.StartDate.ToDateTime()).TotalDays;
                if ((result.LatestDateMask > periodical.StartDate) || (result.LatestDateMask == 0))
                {
                    result.LatestDateMask = periodical.StartDate;
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BoardGroupStatData GetBoardGroupStatData(int boardGroupId)
        {
            if (BoardStatDatas == null)
            {
                return null;
            }

            return BoardStatDatas.FirstOrDefault(x => x.BoardGroupId == boardGroupId);
        }

        public BetSizingDataSet GetOrCreateBetSizingDataSet()
        {
            if (BetSizingDataSet == null)
            {
                BetSizingDataSet = new BetSizingDataSet();
            }

            return BetSizingDataSet;
        }

        /// <summary>
        /// Returns null when there is no postflop data or the filter selects no postflop groups;
        /// otherwise the proxy gets this record as its StatData so it can reach the owning stat.
        /// </summary>
        public PostflopDiagramDataProxy GetPostlopDiagramDataProxy(Filter filter, Func<PostflopCellHandData, bool> handFilter = null, bool toSort = true, bool excludeIfFacedRaiseOrBet = false)
        {
            if (PostflopDiagramData != null)
            {
                if (filter.GetPostflopGroupsIds().Count > 0)
                {
                    var dataProxy = PostflopDiagramData.GetDataForGroups(filter.GetPostflopGroupsIds(), handFilter, toSort, excludeIfFacedRaiseOrBet);
                    dataProxy.StatData = this;
                    return dataProxy;
                }
            }

            return null;
        }

        #endregion
    }
}
