using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// A seated player's state in the hand so far, as the dynamic display options of his HUD cells
    /// are judged on it (DisplayOptionsHelper.HitsDynamicOptions).
    /// </summary>
    public static class PlayerDynamicDisplayDataBuilder
    {
        /// <param name="displayFiltersIds">The filters of his cells' display options (to hit and excluding).</param>
        public static PlayerDynamicDisplayData Build(Hand hand, PlayerInHand player, IEnumerable<int> displayFiltersIds)
        {
            List<ActionInHand> actions = hand.GetAllActions().ToList();
            ActionInHand first = actions.FirstOrDefault(x => x.Player == player);
            FilterCheckProxyProvider proxies = Workflow.Get<FilterCheckProxyProvider>();
            var data = new PlayerDynamicDisplayData
            {
                Player = new NicknameRoom { Nickname = player.Nickname, Room = hand.Room },
                CurrentStreet = hand.LastStreet,
                PlayersLeftCount = hand.PlayersLeftCount,
                IsFolded = player.IsFolded,
                // Two players saw the flop: all but two of those dealt in folded preflop.
                IsHeadsUpOnFlop = hand.StreetDatas.Any(x => x.Street == Streets.Flop)
                    && hand.ActivePlayersCount - actions.Count(x => x.Street == Streets.Preflop && x.Type == ActionTypes.Fold) == 2,
                HitedDisplayFiltersIds = new HashSet<int>(displayFiltersIds.Where(x => proxies.GetProxyReference(x)?.Check(hand, player).HitCaseOpp.Hit == true)),
                // The first player to act has it from the start, as HitsInitialOptions reads it;
                // the others once they acted.
                EffStackOnFirstActionInBB = player.IsFirstToActInHand ? player.EffInitialStacksizeInBB : first?.EffStacksizeInBB,
                EffStackOnFirstActionInM = player.IsFirstToActInHand ? player.EffInitialStacksizeInM : first?.EffStacksizeInM,
            };

            // The open raise is the first raise preflop, the 3-bet the second.
            int raises = 0;
            foreach (ActionInHand action in actions.Where(x => x.Street == Streets.Preflop))
            {
                if (action.Player == player)
                {
                    data.OpenRaisedPreflop |= action.Type == ActionTypes.Raise && raises == 0;
                    data.Did3betPreflop |= action.Type == ActionTypes.Raise && raises == 1;
                    data.CalledOpenRaisePreflop |= action.Type == ActionTypes.Call && raises == 1;
                    data.Called3betPreflop |= action.Type == ActionTypes.Call && raises == 2;
                }

                if (action.Type == ActionTypes.Raise)
                    raises++;
            }

            // Among the players in the pot when he first acted (who put money in voluntarily and
            // had not folded): the smaller of his initial stack and the largest of theirs.
            List<ActionInHand> before = actions.TakeWhile(x => x != first).ToList();
            double largest = before.Where(x => x.Street == Streets.Preflop && x.AmountAdded > 0 && x.Type != ActionTypes.Fold)
                .Select(x => x.Player).Where(x => x != player && !before.Any(a => a.Player == x && a.Type == ActionTypes.Fold))
                .Select(x => x.InitialStacksize).DefaultIfEmpty(-1).Max();
            if (first != null && largest >= 0)
            {
                double eff = Math.Min(player.InitialStacksize, largest);
                data.EffStackOnFirstActionAmongVpipedInBB = hand.BBAmount > 0 ? (eff / hand.BBAmount).RoundDeviation() : 0;
                data.EffStackOnFirstActionAmongVpipedInM = hand.M > 0 ? (eff / hand.M).RoundDeviation() : 0;
            }

            return data;
        }
    }
}
