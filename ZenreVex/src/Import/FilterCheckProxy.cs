using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    /// <summary>
    /// Checks one filter against a player of a hand. A street's row of actions describes its line:
    /// its actions are met in the hand's order, and between them only the other players' folds,
    /// checks and calls may pass; the player's own actions and the bets and raises of others must
    /// all be in the row. The filter's last action of the player is the stat's action: the player
    /// had the opportunity (Opp) when the line up to it was played and he then came to a decision
    /// where that action was open to him; he took it (Case) when his decision was that action;
    /// the filter hit (Hit) when, besides, the rest of the line and its later streets followed and
    /// his cards are in the filter's preflop range. The hand's game (HandOptions) and each
    /// street's start (StreetDetails) are conditions of the whole spot.
    /// </summary>
    public class FilterCheckProxy
    {
        private readonly List<StreetFilterOptions> _streets;
        private readonly Dictionary<ActionInFilter, ActionParametersHelper> _pars = new Dictionary<ActionInFilter, ActionParametersHelper>();

        public FilterCheckProxy(Filter filter)
        {
            Filter = filter;
            IsPreflopFilter = filter.IsPreflopFilter();
            _streets = filter.Streets.OrderBy(x => x.Street).ToList();
            foreach (ActionInFilter action in _streets.Where(x => x.ActionRows != null).SelectMany(x => x.ActionRows).Where(x => x?.Actions != null).SelectMany(x => x.Actions))
                _pars[action] = new ActionParametersHelper(action.Pars ?? new Dictionary<ActionParameters, double>()).Build();
        }

        public Filter Filter { get; }

        public bool IsPreflopFilter { get; }

        /// <summary>
        /// The check of the player in the hand; HitCaseOpp tells how far the hand went along the
        /// filter.
        /// </summary>
        public CheckFilterData Check(Hand hand, PlayerInHand player)
        {
            var result = new CheckFilterData
            {
                Filter = Filter,
                Hand = hand,
                PlayerInHand = player,
                HitCaseOpp = new HitCaseOpp(),
                IsPreflopFilter = IsPreflopFilter,
                IsVsHero = hand.HasHero && hand.HeroPlayer != player && !hand.HeroPlayer.IsSittingOut,
                AmountWon = player.AmountWonInHand,
                ActionProfit = hand.BBAmount > 0 ? (player.AmountWonInHand / hand.BBAmount).RoundDeviation() : 0,
            };

            if (player.IsSittingOut || !IsGameMatched(hand))
                return result;

            // The stat's action: the last action of the player the filter has.
            StreetFilterOptions statStreet = _streets.LastOrDefault(x => Rows(x).Any(r => r.Actions.Any(a => a.IsPlayersAction)));
            bool opp = false, isCase = false, hit = true;
            foreach (StreetFilterOptions street in _streets)
            {
                StreetData handStreet = hand.StreetDatas.FirstOrDefault(x => x.Street == street.Street);
                bool beforeOrAtStat = statStreet == null || street.Street <= statStreet.Street;
                if (handStreet == null || !IsStreetStartMatched(hand, handStreet, street.StreetDetails))
                {
                    if (beforeOrAtStat)
                        return result;
                    hit = false;
                    break;
                }

                List<ActionRow> rows = Rows(street).ToList();
                if (street == statStreet)
                {
                    // The row that gets the player furthest along counts.
                    StatSpot best = rows.Select(x => CheckStatRow(hand, handStreet, x, player)).Where(x => x != null)
                        .OrderByDescending(x => x.Hit).ThenByDescending(x => x.Case).FirstOrDefault();
                    if (best == null)
                        return result;
                    opp = true;
                    isCase = best.Case;
                    hit = best.Hit;
                    FillDecision(result, handStreet, best);
                }
                else if (rows.Count > 0 && !rows.Any(x => MatchLine(hand, handStreet.Actions, 0, x.Actions, player, out _)))
                {
                    if (beforeOrAtStat)
                        return result;
                    hit = false;
                }
            }

            // A filter without actions of the player is a spot: reaching it is all there is.
            if (statStreet == null)
                opp = isCase = true;

            result.HitCaseOpp.Opp = opp;
            result.HitCaseOpp.Case = opp && isCase;
            result.HitCaseOpp.Hit = opp && isCase && hit && IsInPreflopRange(hand, player);
            return result;
        }

        private static IEnumerable<ActionRow> Rows(StreetFilterOptions street)
        {
            return (street.ActionRows ?? new List<ActionRow>()).Where(x => x?.Actions != null && x.Actions.Count > 0);
        }

        private class StatSpot
        {
            public ActionInFilter StatAction;
            public ActionInHand Decision;
            public bool Case;
            public bool Hit;
        }

        /// <summary>
        /// Null when the line before the stat's action was not played or the player's next
        /// decision did not offer that action.
        /// </summary>
        private StatSpot CheckStatRow(Hand hand, StreetData street, ActionRow row, PlayerInHand player)
        {
            int statIndex = row.Actions.FindLastIndex(x => x.IsPlayersAction);
            if (statIndex == -1)
                return null;

            ActionInFilter statAction = row.Actions[statIndex];
            if (!MatchLine(hand, street.Actions, 0, row.Actions.Take(statIndex).ToList(), player, out int next))
                return null;

            // The player's next decision, with nothing but passive actions of others before it.
            ActionInHand decision = null;
            for (; next < street.Actions.Count; next++)
            {
                ActionInHand action = street.Actions[next];
                if (action.Player == player)
                {
                    decision = action;
                    break;
                }
                if (!CanPass(action, player))
                    return null;
            }

            if (decision == null || !IsOpen(statAction.Type, decision) || !IsSituationMatched(hand, street.Actions, decision, statAction))
                return null;

            var spot = new StatSpot { StatAction = statAction, Decision = decision };
            spot.Case = decision.Type == statAction.Type && IsActionMatched(street.Actions, decision, statAction);
            spot.Hit = spot.Case && MatchLine(hand, street.Actions, next + 1, row.Actions.Skip(statIndex + 1).ToList(), player, out _);
            return spot;
        }

        private static void FillDecision(CheckFilterData result, StreetData street, StatSpot spot)
        {
            List<ActionInHand> after = street.Actions.SkipWhile(x => x != spot.Decision).Skip(1).ToList();
            result.HitedAction = spot.Decision;
            result.HitedActionType = spot.Decision.Type;
            result.LastHerosActionTypeInFilter = spot.StatAction.Type;
            result.NextHerosAction = after.FirstOrDefault(x => x.Player == spot.Decision.Player);
            result.NextHerosActionType = result.NextHerosAction?.Type;
            result.NextVillainsAction = after.FirstOrDefault(x => x.Player != spot.Decision.Player);
            result.NextVillainsActionType = result.NextVillainsAction?.Type;
        }

        /// <summary>
        /// Meets the filter's actions one by one in the hand's actions from the given index; only
        /// folds, checks and calls of the other players may pass between them.
        /// </summary>
        private bool MatchLine(Hand hand, List<ActionInHand> actions, int from, List<ActionInFilter> line, PlayerInHand player, out int next)
        {
            next = from;
            foreach (ActionInFilter expected in line)
            {
                bool found = false;
                for (; next < actions.Count; next++)
                {
                    ActionInHand action = actions[next];
                    if (IsMatched(hand, actions, action, expected, player))
                    {
                        next++;
                        found = true;
                        break;
                    }
                    if (!CanPass(action, player))
                        return false;
                }

                if (!found)
                    return false;
            }

            return true;
        }

        private static bool CanPass(ActionInHand action, PlayerInHand player)
        {
            return action.Player != player && action.Type != ActionTypes.Bet && action.Type != ActionTypes.Raise;
        }

        private bool IsMatched(Hand hand, List<ActionInHand> actions, ActionInHand action, ActionInFilter expected, PlayerInHand player)
        {
            if (action.Type != expected.Type || (action.Player == player) != expected.IsPlayersAction)
                return false;

            return IsSituationMatched(hand, actions, action, expected) && IsActionMatched(actions, action, expected);
        }

        /// <summary>
        /// Whether the player's decision offered the action: a fold or a call when facing a bet,
        /// a check or a bet when not, a raise when facing a bet he could raise; preflop the big blind
        /// is that bet, so a raise is open to a player facing only the blinds and limps too.
        /// </summary>
        private static bool IsOpen(ActionTypes type, ActionInHand decision)
        {
            switch (type)
            {
                case ActionTypes.Fold:
                case ActionTypes.Call:
                    return decision.AmountToCall > 0;
                case ActionTypes.Check:
                case ActionTypes.Bet:
                    return decision.AmountToCall <= 0;
                case ActionTypes.Raise:
                    return (decision.AmountToCall > 0 || decision.Street == Streets.Preflop) && decision.IsRaisePossible;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The conditions on where the action was taken: position, order on the street, stacks
        /// and who is left.
        /// </summary>
        private bool IsSituationMatched(Hand hand, List<ActionInHand> street, ActionInHand action, ActionInFilter expected)
        {
            if (action.Player.Position != Positions.Unknown && (expected.Positions & action.Player.Position) == 0)
                return false;

            ActionParametersHelper p = _pars[expected];
            List<ActionInHand> before = street.TakeWhile(x => x != action).ToList();
            bool noRaiseBefore = !before.Any(x => x.Type == ActionTypes.Bet || x.Type == ActionTypes.Raise);
            int playersLeft = hand.Players.Count(x => !x.IsSittingOut) - hand.GetAllActions().TakeWhile(x => x != action).Count(x => x.Type == ActionTypes.Fold);

            return Is(p.IsFirstNonFoldActionOnStreet, action.PreviousNonFoldAction == null)
                && Is(p.IsFirstPlayersActionOnStreet, before.All(x => x.Player != action.Player))
                && Is(p.IsFirstRaiseOnStreetPossible, noRaiseBefore && action.IsRaisePossible)
                && Is(p.IsRaisePossible, action.IsRaisePossible)
                && Is(p.IsHeroByNickname, hand.HasHero && action.Player == hand.HeroPlayer)
                && Is(p.IsNotHeroByNickname, !hand.HasHero || action.Player != hand.HeroPlayer)
                && Is(p.IsHeroLeftInHand, hand.HasHero && !hand.GetAllActions().TakeWhile(x => x != action).Any(x => x.Player == hand.HeroPlayer && x.Type == ActionTypes.Fold))
                && Is(p.IsReg, Workflow.Get<IRegHelper>()?.IsReg(new NicknameRoom { Nickname = action.Nickname, Room = hand.Room }) ?? false)
                && In(p.PotBeforeActionRange, InBB(hand, action.PotBeforeAction))
                && In(p.StacksizeInBBRange, action.Player.InitialStacksizeInBB)
                && In(p.StacksizeInMRange, action.Player.InitialStacksizeInM)
                && In(p.EffStacksizeInBBRange, action.EffStacksizeInBB)
                && In(p.EffStacksizeInMRange, action.EffStacksizeInM)
                && In(p.EffStacksizeToPrevActionRange, action.EffStacksizeToPrevAction)
                && In(p.EffStacksizeToPotRange, action.EffPotBeforeAction > 0 ? action.EffStacksize / action.EffPotBeforeAction : 0)
                && In(p.PlayersLeftInHandRange, playersLeft);
        }

        /// <summary>
        /// The conditions on the action itself: its size and whether it was all-in.
        /// </summary>
        private bool IsActionMatched(List<ActionInHand> street, ActionInHand action, ActionInFilter expected)
        {
            ActionParametersHelper p = _pars[expected];
            List<ActionInHand> after = street.SkipWhile(x => x != action).Skip(1).ToList();
            bool firstRaise = !street.TakeWhile(x => x != action).Any(x => x.Type == ActionTypes.Bet || x.Type == ActionTypes.Raise);

            return Is(p.OnlyAllin, action.IsAllin)
                && Is(p.ExcludeAllin, !action.IsAllin)
                && Is(p.IsFirstRaiseOnStreet, firstRaise && (action.Type == ActionTypes.Bet || action.Type == ActionTypes.Raise))
                && Is(p.IsLastNonFoldActionOnStreet, after.All(x => x.Type == ActionTypes.Fold))
                && Is(p.IsLastPlayersActionOnStreet, after.All(x => x.Player != action.Player))
                && In(p.AmountInBBRange, action.AmountEffInBB)
                && In(p.AmountInMRange, action.AmountEffInM)
                && In(p.AmountToPotRange, action.AmountToPot)
                && In(p.AmountToPrevActionRange, action.AmountToPrevAction);
        }

        /// <summary>
        /// The conditions on the hand's game and table (HandOptions).
        /// </summary>
        private bool IsGameMatched(Hand hand)
        {
            Dictionary<HandOptionParameters, double> o = Filter.HandOptions;
            if (o == null || o.Count == 0)
                return true;

            PlayerInHand hero = hand.HasHero ? hand.HeroPlayer : null;
            return InOptions(o, HandOptionParameters.BBLeft, HandOptionParameters.BBRight, hand.BBAmount)
                && InOptions(o, HandOptionParameters.PlayersInHandLeft, HandOptionParameters.PlayersInHandRight, hand.ActivePlayersCount)
                && InOptions(o, HandOptionParameters.ChipsumLeft, HandOptionParameters.ChipsumRight, hand.Chipsum)
                && InOptions(o, HandOptionParameters.AnteLeft, HandOptionParameters.AnteRight, hand.Ante)
                && (!o.TryGetValue(HandOptionParameters.BBHiddenRight, out double maxBb) || hand.BBAmount <= maxBb)
                && (!o.TryGetValue(HandOptionParameters.BuyInHiddenRight, out double maxBuyIn) || hand.TournamentInfo == null || hand.TournamentInfo.BuyIn <= maxBuyIn)
                && IsOption(o, HandOptionParameters.IsZoom, hand.IsZoom)
                && IsOption(o, HandOptionParameters.HeroOnBb, hero?.Position == Positions.BB)
                && IsOption(o, HandOptionParameters.HeroOnSB, hero?.Position == Positions.SB)
                && IsOption(o, HandOptionParameters.HeroOnSBOrBB, hero?.Position == Positions.SB || hero?.Position == Positions.BB)
                && IsOption(o, HandOptionParameters.FishOnBB, hand.IsFishOnBb)
                && IsOption(o, HandOptionParameters.FishOnSB, hand.IsFishOnSb)
                && IsOption(o, HandOptionParameters.FishOnSBorBB, hand.IsFishOnSb || hand.IsFishOnBb)
                && IsOption(o, HandOptionParameters.SomebodyPostedBlindsOutOfQueue, hand.SomebodyPostedBbOutOfQueue);
        }

        /// <summary>
        /// The start of a street: how many players see it and its pot in big blinds.
        /// </summary>
        private static bool IsStreetStartMatched(Hand hand, StreetData street, StreetDetails details)
        {
            if (details == null)
                return true;

            List<ActionInHand> before = hand.GetAllActions().Where(x => x.Street < street.Street).ToList();
            int players = hand.Players.Count(x => !x.IsSittingOut) - before.Count(x => x.Type == ActionTypes.Fold);
            ActionInHand first = street.Actions.FirstOrDefault();
            return In(details.InitialPlayersCountRange, players)
                && (details.InitialPotRange == null || first == null || details.InitialPotRange.Contains(InBB(hand, first.PotBeforeAction)));
        }

        private bool IsInPreflopRange(Hand hand, PlayerInHand player)
        {
            HandStrengthFilter strength = Filter.HandStregth;
            if (strength == null || strength.IsFullPreflopRange || strength.PreflopRange == null)
                return true;

            return player.PocketCards != null && !hand.IsOmaha && player.PocketCards.GetPreflopCellNmb() is int cell && cell < strength.PreflopRange.Length && strength.PreflopRange[cell];
        }

        private static bool Is(bool? expected, bool actual) => expected == null || expected.Value == actual;

        private static bool In(Range range, double value) => range == null || range.Contains(value);

        private static double InBB(Hand hand, double amount) => hand.BBAmount > 0 ? (amount / hand.BBAmount).RoundDeviation() : 0;

        private static bool InOptions(Dictionary<HandOptionParameters, double> options, HandOptionParameters left, HandOptionParameters right, double value)
        {
            return (!options.TryGetValue(left, out double min) || value >= min) && (!options.TryGetValue(right, out double max) || value <= max);
        }

        private static bool IsOption(Dictionary<HandOptionParameters, double> options, HandOptionParameters option, bool value)
        {
            return !options.TryGetValue(option, out double expected) || expected.IsAlmostEqual(1) == value;
        }
    }
}
