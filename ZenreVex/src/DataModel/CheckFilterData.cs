using System.Collections.Generic;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// The result of checking one filter against one player in one hand: everything StatData.Update
    /// needs to count it.
    /// </summary>
    public class CheckFilterData
    {
        public Filter Filter;

        public Hand Hand;

        public PlayerInHand PlayerInHand;

        public HitCaseOpp HitCaseOpp;

        public bool IsPreflopFilter;

        public bool IsVsHero;

        /// <summary>
        /// The player's action that the filter's last action hit, and its type (None when no
        /// action hit).
        /// </summary>
        public ActionInHand HitedAction;

        public ActionTypes HitedActionType;

        public ActionTypes? LastHerosActionTypeInFilter;

        public ActionInHand NextHerosAction;

        public ActionTypes? NextHerosActionType;

        public ActionInHand NextVillainsAction;

        public ActionTypes? NextVillainsActionType;

        /// <summary>
        /// Ids of the postflop filter groups the hand hit; null when none was checked.
        /// </summary>
        public List<int> HitedGroups;

        public List<byte> HitedBoardGroups;

        public List<BetSizingHitData> BetSizingData = new List<BetSizingHitData>();

        public double ActionProfit;

        public double AmountWon;

        /// <summary>
        /// How many days back the per-period breakdown is kept; 0 keeps none.
        /// </summary>
        public int DaysToKeepExtraStat;
    }
}
