/*
 * Build walks a hand's streets in order and produces a list of states. Each new state is a deep
 * copy of the last one made by Next, so earlier states never change. Add numbers each state, then
 * derives its pot, its amounts in big blinds and the pot odds of the seat to act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Replayer
{
    /// <summary>
    /// Turns a hand into the states the replayer steps through: the blinds and antes posted, then
    /// one state after each action, one at each new street with the bets gathered into the middle
    /// and the new board cards, and a final state with the pot given to the winners and the
    /// showdown cards turned up.
    /// </summary>
    public static class ReplayerHandStatesBuilder
    {
        public static List<ReplayerHandState> Build(Hand hand)
        {
            var states = new List<ReplayerHandState>();
            // Players sitting out get no seat, and seats are ordered by seat number.
            List<PlayerInHand> players = hand.Players.Where(x => !x.IsSittingOut).OrderBy(x => x.SeatNmb).ToList();

            var current = new ReplayerHandState
            {
                Street = Streets.Preflop,
                Seats = players.Select(x => new ReplayerSeatState
                {
                    Nickname = x.Nickname,
                    SeatNmb = x.SeatNmb,
                    IsHero = x.IsHero,
                    Stack = x.InitialStacksize,
                    Cards = x.PocketCards?.AbbreviationAhJs.GetCards(),
                    IsCardsShown = x.IsHero && x.PocketCards != null,
                }).ToList(),
            };

            // Antes go to the middle, blinds in front of their posters.
            foreach (ReplayerSeatState seat in current.Seats)
            {
                PlayerInHand player = hand.FindPlayer(seat.Nickname);
                // An ante or blind is capped at the stack, so a stack never goes negative. For
                // example, an ante of 1 with 0.5 left posts 0.5.
                double ante = Math.Min(hand.Ante, seat.Stack);
                seat.Stack -= ante;
                current.InitialPot += ante;

                // A big blind poster counts as such even if the small blind flag is also set.
                // Blinds stay as bets, so preflop actions add to them.
                double blind = player.PostedBigBlindFirst ? hand.BBAmount : player.PostedSmallBlindFirst ? hand.SBAmount : 0;
                blind = Math.Min(blind, seat.Stack);
                seat.Stack -= blind;
                seat.BetAmount = blind;
            }

            List<ActionInHand> actions = hand.GetAllActions().ToList();
            // The first action of the whole hand marks who is to act in the opening state.
            SetActive(current, actions.FirstOrDefault()?.Player?.Nickname);
            Add(states, current, hand);

            foreach (StreetData street in hand.StreetDatas)
            {
                // Preflop already has its opening state, so only later streets add one.
                if (street.Street != Streets.Preflop)
                {
                    current = Next(current);
                    current.Street = street.Street;
                    GatherBets(current);
                    // A street with no new board cards adds none.
                    current.BoardCards.AddRange(street.NewBoardCards?.GetCards() ?? new List<Card>());
                    SetActive(current, street.Actions.FirstOrDefault()?.Player?.Nickname);
                    Add(states, current, hand);
                }

                foreach (ActionInHand action in street.Actions)
                {
                    current = Next(current);
                    // An action whose player has no seat still produces a state, but it changes no
                    // seat.
                    ReplayerSeatState seat = current.GetSeatState(action.Nickname);
                    if (seat != null)
                    {
                        // The amount is capped at the stack, as with the blinds.
                        double added = Math.Min(action.AmountAdded, seat.Stack);
                        seat.Stack -= added;
                        seat.BetAmount += added;
                        seat.LastAction = action.Type;
                        if (action.Type == ActionTypes.Fold)
                            seat.IsFolded = true;
                    }

                    SetActive(current, action.NextPlayerToAct?.Nickname);
                    Add(states, current, hand);
                }
            }

            // The final state first moves the last street's bets into the pot.
            current = Next(current);
            GatherBets(current);
            current.IsFinalState = true;
            SetActive(current, null);
            foreach (ReplayerSeatState seat in current.Seats)
            {
                PlayerInHand player = hand.FindPlayer(seat.Nickname);
                seat.AmountWon = player.AmountCollected;
                seat.Stack += player.AmountCollected;
                // Cards are turned up only if they are known and the seat is the hero's or went to
                // showdown.
                seat.IsCardsShown = seat.Cards != null && (seat.IsHero || player.WentToSd);
            }
            // With the pot zeroed and the bets already gathered, the final Pot is 0: everything
            // has gone to the winners' stacks.
            current.InitialPot = 0;
            Add(states, current, hand);

            return states;
        }

        private static ReplayerHandState Next(ReplayerHandState state)
        {
            // Seats are cloned and the board list copied, so the states share no seat or card
            // list. IsFinalState and PotOdds start fresh, and Add sets StateIndex.
            return new ReplayerHandState
            {
                Street = state.Street,
                InitialPot = state.InitialPot,
                BoardCards = state.BoardCards.ToList(),
                Seats = state.Seats.Select(x => x.Clone()).ToList(),
            };
        }

        /// <summary>A new street: the bets go to the middle and nobody has acted on it yet.</summary>
        private static void GatherBets(ReplayerHandState state)
        {
            foreach (ReplayerSeatState seat in state.Seats)
            {
                state.InitialPot += seat.BetAmount;
                seat.BetAmount = 0;
                seat.LastAction = null;
            }
        }

        private static void SetActive(ReplayerHandState state, string nickname)
        {
            foreach (ReplayerSeatState seat in state.Seats)
                seat.IsActive = seat.Nickname == nickname;
        }

        /// <summary>Numbers the state, works out its pot and amounts in big blinds, and adds it.</summary>
        private static void Add(List<ReplayerHandState> states, ReplayerHandState state, Hand hand)
        {
            // StateIndex always equals the state's position in the list.
            state.StateIndex = states.Count;
            state.Pot = state.InitialPot + state.Seats.Sum(x => x.BetAmount);
            state.PotInBB = InBB(state.Pot, hand);
            state.InitialPotInBB = InBB(state.InitialPot, hand);
            foreach (ReplayerSeatState seat in state.Seats)
            {
                seat.StackInBB = InBB(seat.Stack, hand);
                seat.BetAmountInBB = InBB(seat.BetAmount, hand);
            }

            ReplayerSeatState active = state.Seats.FirstOrDefault(x => x.IsActive);
            // The call is capped at the active seat's stack. For example, with a top bet of 6, the
            // active seat at 2 and 3 behind, toCall = min(4, 3) = 3. With no one active or nothing
            // to call, PotOdds is null.
            double toCall = active == null ? 0 : Math.Min(state.Seats.Max(x => x.BetAmount) - active.BetAmount, active.Stack);
            state.PotOdds = toCall > 0 ? new PotOdds { AmountToCall = toCall, Pot = state.Pot } : null;
            states.Add(state);
        }

        private static double InBB(double amount, Hand hand)
        {
            // A big blind of zero or less gives 0 rather than dividing by it.
            return hand.BBAmount > 0 ? amount / hand.BBAmount : 0;
        }
    }
}
