using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Live.Entities
{
    /// <summary>
    /// A hand played live: its start, the board and the actions street by street.
    /// </summary>
    public class HandStateLive
    {
        public InitialHandStateLive InitialState;
        public BoardStateLive Board = new BoardStateLive();
        public List<StreetActionsLive> StreetActions = new List<StreetActionsLive>();

        public Streets LastStreet => StreetActions.Count > 0 ? StreetActions[StreetActions.Count - 1].Street : Streets.Preflop;

        public bool IsFolded(int seatNmb)
        {
            return StreetActions.Any(x => x.Actions.Any(a => a.SeatNmb == seatNmb && a.ActionType == ActionTypes.Fold));
        }

        /// <summary>
        /// Adds up blinds, antes and actions per seat. The largest investment less the second
        /// largest is the uncalled bet, returned to the seat that made it.
        /// </summary>
        public SummaryDataLive CalculateSummaryData()
        {
            List<InitialSeatStateLive> seats = InitialState.Seats;
            var invested = seats.Select(x => InitialState.Ante + (x.PostedSmallBlind ? InitialState.SBAmount : 0) + (x.PostedBigBlind ? InitialState.BBAmount : 0)).ToList();

            foreach (StreetActionsLive street in StreetActions)
            {
                // Preflop the blinds already count toward calling, on later streets nothing does.
                var onStreet = seats.Select(x => street.Street == Streets.Preflop
                    ? (x.PostedSmallBlind ? InitialState.SBAmount : 0) + (x.PostedBigBlind ? InitialState.BBAmount : 0)
                    : 0).ToList();

                foreach (ActionDataLive action in street.Actions)
                {
                    int index = seats.FindIndex(x => x.SeatNmb == action.SeatNmb);
                    double added = action.ActionType == ActionTypes.Raise ? action.Amount - onStreet[index] : action.Amount;
                    onStreet[index] += added;
                    invested[index] += added;
                }
            }

            var summary = new SummaryDataLive { Investments = invested };
            if (invested.Count == 0)
                return summary;

            double max = invested.Max();
            int maxIndex = invested.LastIndexOf(max);
            double second = invested.Where((x, i) => i != maxIndex).DefaultIfEmpty(0).Max();
            summary.UncalledBet = (max - second).RoundDeviation();
            summary.UncalledBetSetNmb = seats[maxIndex].SeatNmb;
            return summary;
        }

        /// <summary>
        /// Splits the pot among the seats left in the hand: pot by pot (the main pot and side pots
        /// cut at each all-in investment), each to the best hand of the seats that put in that much;
        /// seats with unknown cards win only when nobody with known cards contests the pot. A seat
        /// left alone takes everything without showing (Cards null).
        /// </summary>
        public List<HandWinnerData> CalculateWinners()
        {
            SummaryDataLive summary = CalculateSummaryData();
            List<InitialSeatStateLive> seats = InitialState.Seats;
            List<double> invested = summary.Investments.ToList();
            if (invested.Count == 0)
                return new List<HandWinnerData>();
            invested[seats.FindIndex(x => x.SeatNmb == summary.UncalledBetSetNmb)] -= summary.UncalledBet;

            List<int> contenders = Enumerable.Range(0, seats.Count).Where(i => !IsFolded(seats[i].SeatNmb)).ToList();
            var won = new double[seats.Count];
            string board = Board.Board?.BoardStr;

            if (contenders.Count == 1)
            {
                won[contenders[0]] = invested.Sum();
            }
            else
            {
                Dictionary<int, uint> handValues = contenders
                    .Where(i => seats[i].PocketCards != null && board != null && board.Length == 10)
                    .ToDictionary(i => i, i => new HoldemHand.Hand(seats[i].PocketCards.AbbreviationAhJs, board).HandValue);

                double previousLevel = 0;
                foreach (double level in invested.Where(x => x > 0).Distinct().OrderBy(x => x))
                {
                    double pot = invested.Sum(x => Math.Min(x, level) - Math.Min(x, previousLevel));
                    List<int> eligible = contenders.Where(i => invested[i] >= level).ToList();
                    List<int> known = eligible.Where(handValues.ContainsKey).ToList();
                    if (known.Count > 0)
                    {
                        uint best = known.Max(i => handValues[i]);
                        eligible = known.Where(i => handValues[i] == best).ToList();
                    }

                    // A slice nobody left in the hand is eligible for goes to the contenders who
                    // invested most.
                    if (eligible.Count == 0)
                        eligible = contenders.Where(i => invested[i] == contenders.Max(c => invested[c])).ToList();

                    foreach (int i in eligible)
                        won[i] += pot / eligible.Count;
                    previousLevel = level;
                }
            }

            return Enumerable.Range(0, seats.Count)
                .Where(i => won[i] > 0)
                .Select(i => new HandWinnerData
                {
                    SeatNmb = seats[i].SeatNmb,
                    Nickname = seats[i].Nickname,
                    Pot = won[i].RoundDeviation(),
                    Cards = contenders.Count == 1 ? null : seats[i].PocketCards,
                })
                .ToList();
        }
    }
}
