/*
 * Turns a Board into three flag masks, one each for the flop, the turn and the river, by OR-ing
 * enum bits for card ranks, pairing patterns, suit patterns and connectivity. Each method returns
 * 0 when the board has no cards on its street; otherwise it builds the mask only from Board
 * properties. Ranks are bucketed: 14 maps to the A flag, 13 to K and so on down to 8, and every
 * lower rank shares a single 72 flag. The methods are static and keep no state, so they can be
 * called in any order.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex
{
	public class BoardToMaskConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FlopBoard GetFlopMask(Board board)
		{
			// With no flop cards the result is 0, with no flags set at all.
			if (board.IsEmptyOnStreet(Streets.Flop))
			{
				return 0;
			}
			FlopBoard result = 0;
			// Each of ranks 14 down to 8 has its own flag; any other rank, such as 7 or 2, sets
			// HighCard72.
			switch (board.FlopHighCard.Rank)
			{
			case 14:
				result |= FlopBoard.HighCardA;
				break;
			case 13:
				result |= FlopBoard.HighCardK;
				break;
			case 12:
				result |= FlopBoard.HighCardQ;
				break;
			case 11:
				result |= FlopBoard.HighCardJ;
				break;
			case 10:
				result |= FlopBoard.HighCardT;
				break;
			case 9:
				result |= FlopBoard.HighCard9;
				break;
			case 8:
				result |= FlopBoard.HighCard8;
				break;
			default:
				result |= FlopBoard.HighCard72;
				break;
			}
			// A null second card adds no second-card flag. The buckets here run from K down to 8,
			// and every other rank sets SecondCard72.
			if (board.FlopSecondCard != null)
			{
				switch (board.FlopSecondCard.Rank)
				{
				case 13:
					result |= FlopBoard.SecondCardK;
					break;
				case 12:
					result |= FlopBoard.SecondCardQ;
					break;
				case 11:
					result |= FlopBoard.SecondCardJ;
					break;
				case 10:
					result |= FlopBoard.SecondCardT;
					break;
				case 9:
					result |= FlopBoard.SecondCard9;
					break;
				case 8:
					result |= FlopBoard.SecondCard8;
					break;
				default:
					result |= FlopBoard.SecondCard72;
					break;
				}
			}
			// The third-card buckets run from Q down to 8, and every other rank sets ThirdCard72.
			if (board.FlopThirdCard != null)
			{
				switch (board.FlopThirdCard.Rank)
				{
				case 12:
					result |= FlopBoard.ThirdCardQ;
					break;
				case 11:
					result |= FlopBoard.ThirdCardJ;
					break;
				case 10:
					result |= FlopBoard.ThirdCardT;
					break;
				case 9:
					result |= FlopBoard.ThirdCard9;
					break;
				case 8:
					result |= FlopBoard.ThirdCard8;
					break;
				default:
					result |= FlopBoard.ThirdCard72;
					break;
				}
			}
			int minValueFrom;
			int mimValueTo;
			// Three of a kind takes precedence, and pairing is checked only when it is absent. For
			// a pair, minValueFrom < mimValueTo sets BelowThirdCard; an equal or greater value
			// sets AboveThirdCard.
			if (board.IsFlopXXX)
			{
				result |= FlopBoard.ThreeOnBoard;
			}
			else if (board.IsFlopPaired(out minValueFrom, out mimValueTo))
			{
				if (minValueFrom < mimValueTo)
				{
					result |= FlopBoard.BoardPairedBelowThirdCard;
				}
				else
				{
					result |= FlopBoard.BoardPairedAboveThirdCard;
				}
			}
			// Exactly one suit flag is always set: monotone, then two-tone, and rainbow for
			// everything else.
			if (board.IsFlop3f)
			{
				result |= FlopBoard.AllThreeCardsOfOneSuit;
			}
			else if (board.IsFlop2f)
			{
				result |= FlopBoard.ExactlyTwoCardsOfOneSuit;
			}
			else
			{
				result |= FlopBoard.AllThreeCardsOfDifferrentSuit;
			}
			int gapFlop = board.GapFlop1;
			int gapFlop2 = board.GapFlop2;
			// Only when both gaps are 0 does the method return early without connectivity flags.
			// If just one gap is 0, the checks below still run; for example, gaps 0 and 1 set only
			// AnyTwoCardsAreConnected.
			if (gapFlop == 0 && gapFlop2 == 0)
			{
				return result;
			}
			// The checks below do not exclude one another. Gaps 1 and 1 set AllThreeCardsInARow
			// plus AnyTwoCardsAreConnected.
			if (gapFlop == 1 && gapFlop2 == 1)
			{
				result |= FlopBoard.AllThreeCardsInARow;
			}
			// Gaps 1 and 2, in either order, set CardsAreInARow1Gap, AnyTwoCardsAreConnected and
			// TwoCardsAreGapped together.
			if ((gapFlop == 1 && gapFlop2 == 2) || (gapFlop == 2 && gapFlop2 == 1))
			{
				result |= FlopBoard.CardsAreInARow1Gap;
			}
			// Gaps 2 and 2 set CardsAreInARow2Gap and TwoCardsAreGapped. Gaps 1 and 3 also add
			// AnyTwoCardsAreConnected.
			if ((gapFlop == 1 && gapFlop2 == 3) || (gapFlop == 3 && gapFlop2 == 1) || (gapFlop == 2 && gapFlop2 == 2))
			{
				result |= FlopBoard.CardsAreInARow2Gap;
			}
			if (gapFlop == 1 || gapFlop2 == 1)
			{
				result |= FlopBoard.AnyTwoCardsAreConnected;
			}
			if (gapFlop == 2 || gapFlop2 == 2)
			{
				result |= FlopBoard.TwoCardsAreGapped;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TurnBoard GetTurnMask(Board board)
		{
			// With no turn card the result is 0.
			if (board.IsEmptyOnStreet(Streets.Turn))
			{
				return 0;
			}
			TurnBoard result = 0;
			// At most one pairing flag is set: the first match in the order xxyz, xxyy, xxxy,
			// xxxx. If none matches, no pairing flag is set.
			if (board.IsTurnXXYZ)
			{
				result |= TurnBoard.xxyz;
			}
			else if (board.IsTurnXXYY)
			{
				result |= TurnBoard.xxyy;
			}
			else if (board.IsTurnXXXY)
			{
				result |= TurnBoard.xxxy;
			}
			else if (board.IsTurnXXXX)
			{
				result |= TurnBoard.xxxx;
			}
			// The turn card's rank uses the same A-to-8 buckets, with the 72 flag for lower ranks.
			switch (board.TurnCard.Rank)
			{
			case 14:
				result |= TurnBoard.TurnCardA;
				break;
			case 13:
				result |= TurnBoard.TurnCardK;
				break;
			case 12:
				result |= TurnBoard.TurnCardQ;
				break;
			case 11:
				result |= TurnBoard.TurnCardJ;
				break;
			case 10:
				result |= TurnBoard.TurnCardT;
				break;
			case 9:
				result |= TurnBoard.TurnCard9;
				break;
			case 8:
				result |= TurnBoard.TurnCard8;
				break;
			default:
				result |= TurnBoard.TurnCard72;
				break;
			}
			// The overcard flag is added on top of the rank flag, not instead of it.
			if (board.IsTurnOverCard)
			{
				result |= TurnBoard.TurnIsAnOverCard;
			}
			switch (board.TurnHighCard.Rank)
			{
			case 14:
				result |= TurnBoard.HighCardA;
				break;
			case 13:
				result |= TurnBoard.HighCardK;
				break;
			case 12:
				result |= TurnBoard.HighCardQ;
				break;
			case 11:
				result |= TurnBoard.HighCardJ;
				break;
			case 10:
				result |= TurnBoard.HighCardT;
				break;
			case 9:
				result |= TurnBoard.HighCard9;
				break;
			case 8:
				result |= TurnBoard.HighCard8;
				break;
			default:
				result |= TurnBoard.HighCard72;
				break;
			}
			// A null second card adds no flag. As on the flop, the buckets start at K.
			if (board.TurnSecondCard != null)
			{
				switch (board.TurnSecondCard.Rank)
				{
				case 13:
					result |= TurnBoard.SecondCardK;
					break;
				case 12:
					result |= TurnBoard.SecondCardQ;
					break;
				case 11:
					result |= TurnBoard.SecondCardJ;
					break;
				case 10:
					result |= TurnBoard.SecondCardT;
					break;
				case 9:
					result |= TurnBoard.SecondCard9;
					break;
				case 8:
					result |= TurnBoard.SecondCard8;
					break;
				default:
					result |= TurnBoard.SecondCard72;
					break;
				}
			}
			// A four-flush wins first, then a two-tone flop joined by the third card of a suit,
			// then rainbow. If none of these holds, no suit flag is set.
			if (board.IsTurnBoard4f)
			{
				result |= TurnBoard.AllFourCardsOfOneSuit;
			}
			else if (board.IsFlop2f && board.IsTurnBoard3f)
			{
				result |= TurnBoard.TurnIsTheThirdCardOfSuit;
			}
			else if (board.IsTurnBoardRainbow)
			{
				result |= TurnBoard.FourDifferentSuitOnBoard;
			}
			if (board.IsTurnBoard4s)
			{
				result |= TurnBoard.AllFourCardsInRow;
			}
			// A MinNonZeroGapTurn of 1 or 2 counts as a small gap; 0 does not.
			bool hasSmallGap = board.MinNonZeroGapTurn != 0 && board.MinNonZeroGapTurn <= 2;
			// The wheel case needs every rank to be 14, 5, 4, 3 or 2 and all ranks distinct. For
			// example, 14,5,3,2 qualifies, but 5,5,3,2 does not.
			bool isWheelBoard = board.TurnBoardCards.All(card => card.Rank == 14 || card.Rank == 5 || card.Rank == 4 || card.Rank == 3 || card.Rank == 2)
				&& board.TurnBoardCards.Select(card => card.Rank).ToList().IsDistinct();
			if (hasSmallGap || isWheelBoard)
			{
				result |= TurnBoard.AtLeast2CardsWith1Gap;
			}
			// This is checked separately from AllFourCardsInRow, so both flags can be set on the
			// same board.
			if (board.IsTurnBoardInARowWith1Gap)
			{
				result |= TurnBoard.AllFourCardsInRowWithGap;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static RiverBoard GetRiverMask(Board board)
		{
			// With no river card the result is 0.
			if (board.IsEmptyOnStreet(Streets.River))
			{
				return 0;
			}
			RiverBoard result = 0;
			// At most one pairing flag is set, the first match in the order xxyyz, xxxyz, xxxyy,
			// xxxxy.
			if (board.IsRiverXXYYZ)
			{
				result |= RiverBoard.xxyyz;
			}
			else if (board.IsRiverXXXYZ)
			{
				result |= RiverBoard.xxxyz;
			}
			else if (board.IsRiverXXXYY)
			{
				result |= RiverBoard.xxxyy;
			}
			else if (board.IsRiverXXXXY)
			{
				result |= RiverBoard.xxxxy;
			}
			// The overcard flag is independent of the river rank flag set below.
			if (board.IsRiverOvercard)
			{
				result |= RiverBoard.RiverIsOvercard;
			}
			switch (board.RiverCard.Rank)
			{
			case 14:
				result |= RiverBoard.RiverCardA;
				break;
			case 13:
				result |= RiverBoard.RiverCardK;
				break;
			case 12:
				result |= RiverBoard.RiverCardQ;
				break;
			case 11:
				result |= RiverBoard.RiverCardJ;
				break;
			case 10:
				result |= RiverBoard.RiverCardT;
				break;
			case 9:
				result |= RiverBoard.RiverCard9;
				break;
			case 8:
				result |= RiverBoard.RiverCard8;
				break;
			default:
				result |= RiverBoard.RiverCard72;
				break;
			}
			switch (board.RiverHighCard.Rank)
			{
			case 14:
				result |= RiverBoard.HighCardA;
				break;
			case 13:
				result |= RiverBoard.HighCardK;
				break;
			case 12:
				result |= RiverBoard.HighCardQ;
				break;
			case 11:
				result |= RiverBoard.HighCardJ;
				break;
			case 10:
				result |= RiverBoard.HighCardT;
				break;
			case 9:
				result |= RiverBoard.HighCard9;
				break;
			case 8:
				result |= RiverBoard.HighCard8;
				break;
			default:
				result |= RiverBoard.HighCard72;
				break;
			}
			// The second-card buckets run from K down to 8, with the 72 flag for every other rank.
			switch (board.RiverSecondCard.Rank)
			{
			case 13:
				result |= RiverBoard.SecondCardK;
				break;
			case 12:
				result |= RiverBoard.SecondCardQ;
				break;
			case 11:
				result |= RiverBoard.SecondCardJ;
				break;
			case 10:
				result |= RiverBoard.SecondCardT;
				break;
			case 9:
				result |= RiverBoard.SecondCard9;
				break;
			case 8:
				result |= RiverBoard.SecondCard8;
				break;
			default:
				result |= RiverBoard.SecondCard72;
				break;
			}
			// The five-flush and four-flush checks are independent, so both flags are set whenever
			// both properties are true.
			if (board.IsRiverBoard5f)
			{
				result |= RiverBoard.FiveFlushCardOnBoard;
			}
			if (board.IsRiverBoard4f)
			{
				result |= RiverBoard.FourFlushCardsOnBoard;
			}
			// ThirdCardToFlush needs three things: a two-suited flop or turn, a turn board not yet
			// three-suited, and a three-suited river board.
			if ((board.IsFlop2f || board.IsTurn2f) && !board.IsTurnBoard3f && board.IsRiverBoard3f)
			{
				result |= RiverBoard.ThirdCardToFlush;
			}
			// The straight flags are tested independently, so several can be set at once.
			if (board.IsRiver5s)
			{
				result |= RiverBoard.StraightOnBoard;
			}
			if (board.IsRiverBoardInARowWith1Gap)
			{
				result |= RiverBoard.FourCardInRowWith1Gap;
			}
			if (board.IsRiverBoard4s)
			{
				result |= RiverBoard.FourCardsInARow;
			}
			return result;
		}
	}
}
