/*
 * Turns a live hand state into PokerStars-style hand history text. Convert writes the header and
 * seats, then blinds and antes, the hero's hole cards, and each street's board cards and actions.
 * After that it writes the uncalled bet, either a collection or a showdown, and a summary line per
 * seat. Pot size, the uncalled bet, winners and folds come from the state's CalculateSummaryData,
 * CalculateWinners and IsFolded methods. Amounts use the invariant culture, and seat numbers are
 * printed one higher than stored.
 */
using ZenreVex.Common;
using ZenreVex.Live.Entities;
using ZenreVex.Poker;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ZenreVex.Live
{
    public class PokerStarsLiveHhConverter : ILiveHhConverter
    {
        public string Convert(HandStateLive state)
        {
            StringBuilder text = new StringBuilder();

            InitialHandStateLive initialState = state.InitialState;

            // Only the header has no leading "\n", so the result has no trailing newline.
            text.Append(string.Format("PokerStars Hand #{0}:  Hold'em No Limit (${1}/${2} USD) - {3}", initialState.GameNumber, initialState.SBAmount.ToString(CultureInfo.InvariantCulture),
                initialState.BBAmount.ToString(CultureInfo.InvariantCulture), initialState.StartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)));
            text.Append(string.Format("\nTable '{0}' {1}-max Seat #{2} is the button", initialState.TableName, initialState.TableSize, initialState.DealerSeatNmb + 1));

            foreach (InitialSeatStateLive seat in initialState.Seats)
                text.Append(string.Format("\nSeat {0}: {1} (${2} in chips)", seat.SeatNmb + 1, seat.Nickname, seat.Stacksize.ToString(CultureInfo.InvariantCulture)));

            // First throws if no seat is flagged as posting the small blind, and the big blind
            // lookup below does the same.
            InitialSeatStateLive sbSeat = initialState.Seats.First(x => x.PostedSmallBlind);
            text.Append(string.Format("\n{0}: posts small blind ${1}", sbSeat.Nickname, initialState.SBAmount.ToString(CultureInfo.InvariantCulture)));

            InitialSeatStateLive bbSeat = initialState.Seats.First(x => x.PostedBigBlind);
            text.Append(string.Format("\n{0}: posts big blind ${1}", bbSeat.Nickname, initialState.BBAmount.ToString(CultureInfo.InvariantCulture)));

            // When there is an ante, every listed seat gets an ante line.
            if (initialState.Ante > 0)
            {
                foreach (InitialSeatStateLive seat in initialState.Seats)
                    text.Append(string.Format("\n{0}: posts the ante ${1}", seat.Nickname, initialState.Ante.ToString(CultureInfo.InvariantCulture)));
            }

            text.Append("\n*** HOLE CARDS ***");
            if (initialState.HasHero)
            {
                // This throws if HasHero is set but no seat is the hero, or if the hero's pocket
                // cards are null.
                text.Append(string.Format("\nDealt to {0} [{1}]", initialState.Heroname,
                    initialState.Seats.First(x => x.IsHero).PocketCards?.AbbreviationAhJs.SplitCards(" ") ?? throw new InvalidOperationException("Hero don't have known pocket cards")));
            }

            Board board = state.Board.Board;
            foreach (StreetActionsLive streetActions in state.StreetActions)
            {
                // Highest bet level on this street so far; preflop starts at the big blind.
                double streetBet = streetActions.Street == Streets.Preflop ? initialState.BBAmount : 0;

                // Preflop gets no street header because the HOLE CARDS line already opened it.
                if (streetActions.Street != Streets.Preflop)
                {
                    // The enum name is upper-cased, so Flop becomes "*** FLOP ***".
                    text.Append(string.Format("\n*** {0} ***", streetActions.Street.ToString().ToUpper()));

                    if (streetActions.Street == Streets.Flop)
                        text.Append(string.Format(" [{0}]", board.GetStreetBoardString(Streets.Flop).SplitCards(" ")));
                    else if (streetActions.Street == Streets.Turn)
                        text.Append(string.Format(" [{0}] [{1}]", board.GetStreetBoardString(Streets.Flop).SplitCards(" "), board.TurnCard.Abbreviation));
                    else
                        text.Append(string.Format(" [{0}] [{1}]", board.GetStreetBoardString(Streets.Turn).SplitCards(" "), board.RiverCard.Abbreviation));
                }

                foreach (ActionDataLive actionData in streetActions.Actions)
                {
                    // The verb is the lower-cased action name plus "s", for example Call becomes
                    // "calls".
                    text.Append(string.Format("\n{0}: {1}s", initialState.GetNickname(actionData.SeatNmb), actionData.ActionType.ToString().ToLower()));

                    // Zero amounts print nothing. A raise prints its increment over the street
                    // bet: with the big blind at 2, a raise to 6 reads "raises $4 to $6".
                    if (!actionData.Amount.IsAlmostZero())
                        text.Append(string.Format(" ${0}", (actionData.ActionType == ActionTypes.Raise ? actionData.Amount - streetBet : actionData.Amount).ToString(CultureInfo.InvariantCulture)));

                    if (actionData.ActionType == ActionTypes.Raise)
                        text.Append(string.Format(" to ${0}", actionData.Amount.ToString(CultureInfo.InvariantCulture)));

                    // Keeps the highest amount seen so far, so the next raise is measured from it.
                    streetBet = Math.Max(streetBet, actionData.Amount);

                }
            }

            SummaryDataLive summaryData = state.CalculateSummaryData();
            // The uncalled bet line appears only when the summary reports a non-zero amount.
            if (!summaryData.UncalledBet.IsAlmostZero())
                text.Append(string.Format("\nUncalled bet (${0}) returned to {1}", summaryData.UncalledBet.ToString(CultureInfo.InvariantCulture),
                    initialState.GetNickname(summaryData.UncalledBetSetNmb)));


            // Last throws if the hand has no street actions.
            ActionTypes? lastStreetRealAction = state.StreetActions.Last().LastNonFoldAction;

            // A showdown needs the river plus a closing call or check; a river bet followed by a
            // fold gives no showdown.
            bool isShowDown = (state.LastStreet == Streets.River && (lastStreetRealAction == ActionTypes.Call || lastStreetRealAction == ActionTypes.Check));

            var winners = state.CalculateWinners();
            // Investments of 1, 2 and 6 with 4 uncalled give a pot of 5.
            double potSize = summaryData.Investments.Sum() - summaryData.UncalledBet;
            if (!isShowDown)
            {
                // With no showdown, the whole pot goes to the seat that the summary names for the
                // uncalled bet.
                text.Append(string.Format("\n{0} collected ${1} from pot", initialState.GetNickname(summaryData.UncalledBetSetNmb), potSize.ToString(CultureInfo.InvariantCulture)));
            }
            else
            {
                text.Append("\n*** SHOW DOWN ***");

                // The hero is skipped because those cards were already printed on the Dealt to
                // line.
                foreach (InitialSeatStateLive seat in initialState.Seats)
                {
                    if (seat.PocketCards == null || seat.IsHero)
                        continue;

                    text.Append(string.Format("\n{0}: shows [{1}]", seat.Nickname, seat.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                }


                foreach (var w in winners)
                {
                    // Each winner gets its own line with its share of the pot.
                    text.Append(string.Format("\n{0} collected ${1} from pot", w.Nickname, w.Pot.ToString(CultureInfo.InvariantCulture)));
                }
            }

            text.Append("\n*** SUMMARY ***");

            // Rake is always written as $0.
            text.Append($"\nTotal pot ${potSize.ToString(CultureInfo.InvariantCulture)} | Rake $0");
            if (board != null)
                text.Append($"\nBoard [{board.BoardStr.SplitCards(" ")}]");


            foreach (InitialSeatStateLive seat in initialState.Seats)
            {
                // Folded seats are reported as folded before any winner check.
                if (state.IsFolded(seat.SeatNmb))
                {
                    text.Append(string.Format("\nSeat {0}: {1} folded", seat.SeatNmb + 1, seat.Nickname));
                    continue;
                }

                HandWinnerData winner = winners.FirstOrDefault(x => x.SeatNmb == seat.SeatNmb);
                if (winner == null) 
                {
                    // A seat that stayed in but did not win shows as mucked only if it is not the
                    // hero and its cards are known; otherwise it gets no line.
                    if (seat.PocketCards != null && !seat.IsHero)
                        text.Append(string.Format("\nSeat {0}: {1} mucked [{2}]", seat.SeatNmb + 1, seat.Nickname, seat.PocketCards.AbbreviationAhJs.SplitCards(" ")));
                    continue;
                }

                // A winner without cards "collected". A winner with cards "showed", and "and won"
                // is added only for a non-zero share.
                if (winner.Cards == null)
                    text.Append(string.Format("\nSeat {0}: {1} collected (${2})", seat.SeatNmb + 1, seat.Nickname, winner.Pot.ToString(CultureInfo.InvariantCulture)));
                else 
                {
                    text.Append(string.Format("\nSeat {0}: {1} showed [{2}]", seat.SeatNmb + 1, seat.Nickname, seat.PocketCards.AbbreviationAhJs.SplitCards(" ")));

                    if (!winner.Pot.IsAlmostZero())
                        text.Append($" and won (${winner.Pot.ToString(CultureInfo.InvariantCulture)})");
                }
            }

            return text.ToString();
        }
    }
}
