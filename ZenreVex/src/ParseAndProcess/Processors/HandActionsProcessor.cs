/*
 * Replays one parsed hand's betting to fill each player and action with derived figures. Process
 * runs in a fixed order. SeatPlayers builds _seated and positions, the blind posts set the three
 * chip ledgers, and SetPostingOrder and SetInitialStacks record who posted and the starting
 * stacks. Each street's actions are then walked, setting amounts to call, effective stacks and
 * allowed bet and raise ranges before the ledgers move. Finally SetResults settles winnings,
 * showdown and next-hand estimates. Players and the parsed player list are matched by index
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Processors;

/// <summary>
/// Seats the players of a freshly read hand, then replays the posts and the actions street by
/// street, keeping each player's chips behind and money in the pot, and records on every action the
/// situation it was taken in; ends with the results of the hand.
/// </summary>
public class HandActionsProcessor
{
    private readonly Hand _hand;
    private readonly HandParseResult _rawData;
    /// <summary>
    /// Chips each player still has behind.
    /// </summary>
    private readonly Dictionary<PlayerInHand, double> _stack = new Dictionary<PlayerInHand, double>();
    /// <summary>
    /// Chips each player has in front on the current street; reset to 0 at each street after
    /// preflop.
    /// </summary>
    private readonly Dictionary<PlayerInHand, double> _onStreet = new Dictionary<PlayerInHand, double>();
    /// <summary>
    /// All chips each player has put in this hand, dead blinds included; their sum is the pot.
    /// </summary>
    private readonly Dictionary<PlayerInHand, double> _invested = new Dictionary<PlayerInHand, double>();
    /// <summary>
    /// The players dealt in, clockwise from the seat after the button.
    /// </summary>
    private List<PlayerInHand> _seated;

    /// <param name="hand">A hand just initialized from rawData, its players made from rawData.PlayersParseData in the same order.</param>
    public HandActionsProcessor(Hand hand, HandParseResult rawData)
    {
        _hand = hand;
        _rawData = rawData;
    }

    private List<PlayerInHand> Players => _hand.Players;
    private double BBAmount => _hand.BBAmount;
    private double M => _hand.M;
    private bool IsLimit => _hand.IsLimit;
    private bool IsPotLimit => _hand.IsPotLimit;

    public void Process()
    {
        List<PlayerParsedData> parsedPlayers = _rawData.PlayersParseData;

        SeatPlayers();
        for (int i = 0; i < Players.Count; i++)
        {
            PlayerInHand player = Players[i];
            PlayerParsedData parsed = parsedPlayers[i];
            player.IsHero = player == _hand.HeroPlayer;

            // Live blinds count toward matching on the street, while dead money only goes into the
            // pot. With 100 initial, a big blind of 2 and 1 dead, the player has 97 behind, 2 on
            // the street and 3 invested.
            double live = parsed.SmallBlindPosted + parsed.BigBlindPosted;
            _stack[player] = player.InitialStacksize - live - parsed.DeadMoneyPosted;
            _onStreet[player] = live;
            _invested[player] = live + parsed.DeadMoneyPosted;
        }

        SetPostingOrder(parsedPlayers);
        // Needs _seated and the positions from SeatPlayers.
        SetInitialStacks();

        // Preflop the big blind is the first bet and the smallest raise.
        double lastRaise = BBAmount;
        // Limit raising stops once four bets are made on a street (see IsRaisePossible).
        int betsOnStreet = 1;
        foreach (StreetData street in _hand.StreetDatas)
        {
            // From the flop on, each street starts with nothing to match and no minimum raise.
            if (street.Street != Streets.Preflop)
            {
                foreach (PlayerInHand player in Players)
                    _onStreet[player] = 0;
                lastRaise = 0;
                betsOnStreet = 0;
            }

            // Players who have acted on this street. FindNextPlayerToAct uses it so that a player
            // who has only posted still gets a turn.
            var acted = new HashSet<PlayerInHand>();
            ActionInHand previousNonFold = null;
            // The limit bet is the small bet preflop and on the flop and the big bet later,
            // falling back to one and two big blinds.
            double limitBet = street.Street == Streets.Preflop || street.Street == Streets.Flop ? _hand.SmallBetAmount ?? BBAmount : _hand.BigBetAmount ?? 2 * BBAmount;

            foreach (ActionInHand action in street.Actions)
            {
                PlayerInHand player = _hand.FindPlayer(action.Nickname) ?? throw new HandProcessingException("Unknown player in an action: " + action.Nickname, _hand.HH);
                double pot = _invested.Values.Sum().RoundDeviation();
                double toMatch = _onStreet.Values.Max().RoundDeviation();
                List<PlayerInHand> opponents = _seated.Where(x => x != player && !x.IsFolded).ToList();
                // The most the player could still add and be covered. With 2 in front, an opponent
                // holding 30 behind and 6 in front gives 36 - 2 = 34.
                double opponentsCover = opponents.Count > 0 ? opponents.Max(x => _stack[x] + _onStreet[x]) - _onStreet[player] : 0;

                action.Player = player;
                action.BBAmount = BBAmount;
                action.M = M;
                action.PreviousNonFoldAction = previousNonFold;
                action.PotBeforeAction = pot;
                // Clamped to the chips behind: with 6 to match, 2 in front and 3 behind, the call
                // is 3.
                action.AmountToCall = Math.Max(0, Math.Min(toMatch - _onStreet[player], _stack[player])).RoundDeviation();
                action.EffStacksize = Math.Max(0, Math.Min(_stack[player], opponentsCover)).RoundDeviation();
                // A raise needs chips beyond the call and an opponent with chips behind, and in
                // limit fewer than four bets.
                action.IsRaisePossible = _stack[player] > action.AmountToCall && opponents.Any(x => _stack[x] > 0) && (!IsLimit || betsOnStreet < 4);

                double maxTotal = _onStreet[player] + action.EffStacksize;
                if (toMatch <= 0)
                {
                    // On an unopened street, limit bets one limit bet, pot limit up to the pot,
                    // and no limit up to the effective stack. The floor is the limit bet or a big
                    // blind, so no limit with BB 2 and effective 34 gives 2 to 34.
                    double maxBet = IsLimit ? limitBet : IsPotLimit ? Math.Min(pot, maxTotal) : maxTotal;
                    action.PossibleBetAmountRange = _stack[player] > 0 ? new Range(Math.Min(IsLimit ? limitBet : BBAmount, maxBet).RoundDeviation(), maxBet.RoundDeviation()) : new Range();
                    action.PossibleRaiseAmountRange = new Range();
                }
                else
                {
                    action.PossibleBetAmountRange = new Range();
                    if (action.IsRaisePossible)
                    {
                        // Amounts are totals on the street. In pot limit with blinds 1/2 and a
                        // raise to 6, the big blind faces a pot of 9 and a call of 4, allowing up
                        // to 6 + 9 + 4 = 19. The minimum is 6 plus the last raise of 4, so 10.
                        double maxTo = Math.Min(maxTotal, IsLimit ? toMatch + limitBet : IsPotLimit ? toMatch + pot + action.AmountToCall : maxTotal);
                        double minTo = Math.Min(maxTo, toMatch + (IsLimit ? limitBet : Math.Max(lastRaise, BBAmount)));
                        action.PossibleRaiseAmountRange = new Range(minTo.RoundDeviation(), maxTo.RoundDeviation());
                    }
                    else
                        action.PossibleRaiseAmountRange = new Range();
                }

                double added = Math.Min(action.AmountAdded, _stack[player]);
                switch (action.Type)
                {
                    case ActionTypes.Fold:
                        player.IsFolded = true;
                        break;
                    case ActionTypes.Call:
                        action.Amount = added;
                        break;
                    case ActionTypes.Bet:
                    case ActionTypes.Raise:
                        action.Amount = (_onStreet[player] + added).RoundDeviation();
                        // The largest raise increment on the street so far. Raising 2 to 6 makes
                        // it 4, and a smaller later raise does not lower it.
                        lastRaise = Math.Max(lastRaise, action.Amount - toMatch);
                        betsOnStreet++;
                        if (street.Street == Streets.Preflop && action.Type == ActionTypes.Raise && _hand.PositionOfFirstRaiser == null)
                            _hand.PositionOfFirstRaiser = player.Position;
                        break;
                }

                _stack[player] = (_stack[player] - added).RoundDeviation();
                _onStreet[player] = (_onStreet[player] + added).RoundDeviation();
                _invested[player] = (_invested[player] + added).RoundDeviation();
                acted.Add(player);

                // Only chips added by an action count; blinds taken at seating never set VPIP.
                if (street.Street == Streets.Preflop && added > 0 && action.Type != ActionTypes.Fold)
                {
                    player.DidVpip = true;
                    _hand.SomebodyDidVip = true;
                }

                // Folds are skipped, so the next action links to the last one that stayed in.
                if (action.Type != ActionTypes.Fold)
                    previousNonFold = action;

                action.NextPlayerToAct = FindNextPlayerToAct(player, acted);
            }
        }

        SetResults();
    }

    /// <summary>
    /// Orders the players dealt in clockwise from the seat after the button and gives them
    /// positions counted back from the big blind (BB, SB, BTN, CO...); heads-up the button is the
    /// small blind.
    /// </summary>
    private void SeatPlayers()
    {
        // The seat count is at least the highest seat number, so the modulo below keeps seats
        // beyond the table size in order.
        int seatsCount = Math.Max(_hand.TableSize, Players.Select(x => x.SeatNmb).DefaultIfEmpty(0).Max());
        // Sitting-out players are left out. The key makes the seat after the button 0: with six
        // seats and the button at 4, seats 5, 6 and 1 get 0, 1 and 2, and the double modulo keeps
        // negative differences in range.
        _seated = Players
            .Where(x => !x.IsSittingOut)
            .OrderBy(x => ((x.SeatNmb - _hand.ButtonSeatNmb - 1) % seatsCount + seatsCount) % seatsCount)
            .ToList();

        int count = _seated.Count;
        for (int k = 0; k < count; k++)
        {
            // Position bit index. With six dealt in, k 0 (the small blind) gets 1, k 1 gets 0, k 2
            // gets 5 and k 5 (the button) gets 2. Heads-up, k is used as it stands, so the button
            // at k 1 gets 1.
            int index = count == 2 ? k : (1 - k + count) % count;
            // Only ten positions have a flag; anyone further round is Unknown.
            _seated[k].Position = index < 10 ? (Positions)(1 << index) : Positions.Unknown;
        }

        foreach (PlayerInHand player in Players.Where(x => x.IsSittingOut))
            player.Position = Positions.Unknown;

        _hand.PlayerOnBB = _seated.FirstOrDefault(x => x.Position == Positions.BB);
    }

    private void SetPostingOrder(List<PlayerParsedData> parsedPlayers)
    {
        // The earliest small blind poster by BlindPostOrder; players are matched by reference to
        // their parsed entries.
        var postedSmallBlind = parsedPlayers.Where(x => x.SmallBlindPosted > 0).OrderBy(x => x.BlindPostOrder).FirstOrDefault();
        var postedBigBlind = parsedPlayers.Where(x => x.BigBlindPosted > 0).OrderBy(x => x.BlindPostOrder).ToList();
        for (int i = 0; i < Players.Count; i++)
        {
            Players[i].PostedSmallBlindFirst = parsedPlayers[i] == postedSmallBlind;
            Players[i].PostedBigBlindFirst = postedBigBlind.Count > 0 && parsedPlayers[i] == postedBigBlind[0];
        }

        // More than one big blind poster means at least one posted out of turn.
        _hand.SomebodyPostedBbOutOfQueue = postedBigBlind.Count > 1;
    }

    private void SetInitialStacks()
    {
        // Preflop order: from the seat after the big blind round to the big blind.
        List<PlayerInHand> preflopOrder = _seated.Count == 2
            ? new List<PlayerInHand> { _seated[1], _seated[0] }
            : _seated.Skip(2).Concat(_seated.Take(2)).ToList();

        // The player of the first action acts first; with no actions, the first player in preflop
        // order is taken.
        PlayerInHand firstToAct = _hand.GetAllActions().Select(x => _hand.FindPlayer(x.Nickname)).FirstOrDefault() ?? preflopOrder.FirstOrDefault();
        _hand.FirstPlayerToAct = firstToAct;

        for (int i = 0; i < preflopOrder.Count; i++)
        {
            PlayerInHand player = preflopOrder[i];
            // These use starting stacks. eff is the smaller of the player's own stack and the
            // largest other dealt in. effAmongNext considers only players after them in preflop
            // order, so the big blind, acting last, gets 0.
            double largestOther = preflopOrder.Where(x => x != player).Select(x => x.InitialStacksize).DefaultIfEmpty(0).Max();
            double largestNext = preflopOrder.Skip(i + 1).Select(x => x.InitialStacksize).DefaultIfEmpty(0).Max();
            double eff = Math.Min(player.InitialStacksize, largestOther);
            double effAmongNext = Math.Min(player.InitialStacksize, largestNext);

            player.IsFirstToActInHand = player == firstToAct;
            player.InitialStacksizeInBB = InBB(player.InitialStacksize);
            player.InitialStacksizeInM = InM(player.InitialStacksize);
            player.EffInitialStacksizeInBB = InBB(eff);
            player.EffInitialStacksizeInM = InM(eff);
            player.EffStackAmongNextPlayersInBB = InBB(effAmongNext);
            player.EffStackAmongNextPlayersInM = InM(effAmongNext);
        }
    }

    /// <summary>
    /// The next player clockwise who still has a decision: not folded, with chips behind, and
    /// either not yet acted on this street or facing a bet. Null when nobody has.
    /// </summary>
    private PlayerInHand FindNextPlayerToAct(PlayerInHand actor, HashSet<PlayerInHand> acted)
    {
        if (_seated.Count(x => !x.IsFolded) < 2)
            return null;

        double toMatch = _onStreet.Values.Max();
        int actorIndex = _seated.IndexOf(actor);
        for (int i = 1; i < _seated.Count; i++)
        {
            PlayerInHand player = _seated[(actorIndex + i) % _seated.Count];
            // All-in players are skipped. A player acts if they have not yet acted on the street
            // or are behind the largest amount in front.
            if (!player.IsFolded && _stack[player] > 0 && (!acted.Contains(player) || _onStreet[player] < toMatch))
                return player;
        }

        return null;
    }

    private void SetResults()
    {
        PlayerInHand hero = _hand.HeroPlayer;
        for (int i = 0; i < Players.Count; i++)
        {
            PlayerInHand player = Players[i];
            PlayerParsedData parsed = _rawData.PlayersParseData[i];
            // Uncalled chips that are returned go back behind and leave the invested total.
            _stack[player] += parsed.UncalledBetReturned;
            _invested[player] -= parsed.UncalledBetReturned;

            player.AmountCollected = parsed.AmountCollected;
            // Invested 10 with 4 returned leaves 6; collecting 15 then gives a win of 9, and
            // folding with 6 in gives -6.
            player.AmountWonInHand = (parsed.AmountCollected - _invested[player]).RoundDeviation();
            player.Stacksize = _stack[player].RoundDeviation();
            // Stacksize is taken before collecting; the next hand starts from it plus the amount
            // collected.
            player.EstimatedInitialStackInNextHand = (_stack[player] + parsed.AmountCollected).RoundDeviation();
        }

        List<PlayerInHand> left = _seated.Where(x => !x.IsFolded).ToList();
        _hand.PlayersLeftCount = left.Count;
        // A showdown is any hand where two or more dealt-in players never folded.
        _hand.HasShowDown = left.Count > 1;
        _hand.HasAllinComparison = _hand.HasShowDown && _hand.GetAllActions().Any(x => x.IsAllin);
        if (_hand.HasAllinComparison)
        {
            // The equity is that of the board dealt up to the street where the betting ended.
            int lastBetStreet = _hand.StreetDatas.FindLastIndex(x => x.Actions.Count > 0);
            // The board is built from the streets up to and including the last with actions. When
            // no street has actions the index is -1 and the board is empty.
            string board = string.Concat(_hand.StreetDatas.Take(lastBetStreet + 1).Select(x => x.NewBoardCards));
            List<PlayerInHand> shown = left.Where(x => x.PocketCards != null).ToList();
            // The equity is worked out for hold'em's two pocket cards only (AllinEquity).
            if (shown.Count > 1 && !_hand.IsOmaha)
                PlayerInHand.SetAllinComparison(shown, board);
        }
        // Summed after uncalled bets are taken out, so the final pot excludes them.
        _hand.FinalPotSize = _invested.Values.Sum().RoundDeviation();
        _hand.Rake = _rawData.Rake ?? 0;
        _hand.IsInInitialState = !_hand.GetAllActions().Any();
        // Counts all players, sitting-out ones included, who would have chips next hand.
        _hand.EstimatedPlayersCountInNextHand = Players.Count(x => x.EstimatedInitialStackInNextHand > 0);

        foreach (PlayerInHand player in _seated)
        {
            player.WentToSd = _hand.HasShowDown && !player.IsFolded;
            player.StacksizeInBBDynamic = InBB(player.Stacksize);

            // -1 marks that no other player is still in; in that case, or when the player folded,
            // the effective stack is null.
            double largestOther = left.Where(x => x != player).Select(x => x.Stacksize).DefaultIfEmpty(-1).Max();
            player.EffStacksizeInBBDynamic = player.IsFolded || largestOther < 0 ? (double?)null : InBB(Math.Min(player.Stacksize, largestOther));
            // For the hero, the value is the hero's own stack in big blinds.
            player.EffStacksizeVsHeroInBBDynamic = hero == null || hero.IsFolded || player.IsFolded
                ? (double?)null
                : InBB(Math.Min(player.Stacksize, hero.Stacksize));

            double largestOtherNextHand = _seated.Where(x => x != player).Select(x => x.EstimatedInitialStackInNextHand).DefaultIfEmpty(0).Max();
            // The smaller of the player's next-hand stack and the largest next-hand stack among
            // the other seated players; 0 when the player is alone.
            player.EstimatedEffInitialStackInNextHand = Math.Min(player.EstimatedInitialStackInNextHand, largestOtherNextHand);
            // The button moves one seat on: the small blind becomes the button, the big blind the
            // small blind, the first seat after the big blind the big blind.
            player.EstimatedPositionInNextHand = player.Position == Positions.Unknown ? Positions.Unknown : player.Position.GetPositionShifted(-1, _seated.Count);
        }

        foreach (PlayerInHand player in Players.Where(x => x.IsSittingOut))
            player.EstimatedPositionInNextHand = Positions.Unknown;
    }

    private double InBB(double amount)
    {
        // Zero when the big blind is not positive, which avoids a division by zero.
        return BBAmount > 0 ? (amount / BBAmount).RoundDeviation() : 0;
    }

    private double InM(double amount)
    {
        double m = M;
        return m > 0 ? (amount / m).RoundDeviation() : 0;
    }
}
