using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// All-in equity of hands whose pocket cards are known: every way to complete the board from the
	/// cards nobody holds is dealt out and judged with the HoldemHand evaluator; a board won alone
	/// counts whole, a split board shares among its winners.
	/// </summary>
	public static class AllinEquity
	{
		private const string Ranks = "23456789TJQKA";
		private const string Suits = "cdhs";

		/// <param name="board">The board cards already dealt, up to five, written as "AhKd2c".</param>
		/// <param name="pockets">Each hand's two pocket cards, written as "AhKd".</param>
		/// <returns>Each hand's share of the pot in percent, in the order of pockets.</returns>
		public static double[] Calculate(string board, IList<string> pockets)
		{
			board = board ?? string.Empty;
			var known = new HashSet<string>(Split(board).Concat(pockets.SelectMany(Split)));
			List<string> deck = (from r in Ranks from s in Suits select $"{r}{s}")
				.Where(x => !known.Contains(x)).ToList();
			int missing = 5 - board.Length / 2;

			var shares = new double[pockets.Count];
			var values = new uint[pockets.Count];
			long boards = 0;
			// The board's missing cards by their places in the deck, dealt in every order-free way.
			int[] dealt = Enumerable.Range(0, missing).ToArray();
			char[] cards = (board + new string(' ', missing * 2)).ToCharArray();
			do
			{
				for (int i = 0; i < missing; i++)
					deck[dealt[i]].CopyTo(0, cards, board.Length + 2 * i, 2);
				string fullBoard = new string(cards);
				uint best = 0;
				for (int i = 0; i < pockets.Count; i++)
				{
					values[i] = new HoldemHand.Hand(pockets[i], fullBoard).HandValue;
					if (values[i] > best)
						best = values[i];
				}
				int winners = values.Count(x => x == best);
				for (int i = 0; i < pockets.Count; i++)
				{
					if (values[i] == best)
						shares[i] += 1d / winners;
				}
				boards++;
			}
			while (Next(dealt, deck.Count));
			return shares.Select(x => x * 100d / boards).ToArray();
		}

		private static IEnumerable<string> Split(string cards)
		{
			for (int i = 0; i + 1 < cards.Length; i += 2)
				yield return char.ToUpperInvariant(cards[i]).ToString() + char.ToLowerInvariant(cards[i + 1]);
		}

		/// <summary>
		/// Moves the places to the next choice in order; false after the last choice.
		/// </summary>
		private static bool Next(int[] dealt, int deckSize)
		{
			int i = dealt.Length - 1;
			while (i >= 0 && dealt[i] == deckSize - dealt.Length + i)
				i--;
			if (i < 0)
				return false;
			dealt[i]++;
			for (int j = i + 1; j < dealt.Length; j++)
				dealt[j] = dealt[j - 1] + 1;
			return true;
		}
	}
}
