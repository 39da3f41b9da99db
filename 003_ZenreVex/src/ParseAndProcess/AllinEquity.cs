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
			foreach (string rest in Combinations(deck, missing))
			{
				string fullBoard = board + rest;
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
			return shares.Select(x => boards > 0 ? x * 100d / boards : 0d).ToArray();
		}

		private static IEnumerable<string> Split(string cards)
		{
			for (int i = 0; i + 1 < cards.Length; i += 2)
				yield return char.ToUpperInvariant(cards[i]).ToString() + char.ToLowerInvariant(cards[i + 1]);
		}

		private static IEnumerable<string> Combinations(List<string> deck, int count, int start = 0)
		{
			if (count <= 0)
			{
				yield return string.Empty;
				yield break;
			}
			for (int i = start; i <= deck.Count - count; i++)
			{
				foreach (string rest in Combinations(deck, count - 1, i + 1))
					yield return deck[i] + rest;
			}
		}
	}
}
