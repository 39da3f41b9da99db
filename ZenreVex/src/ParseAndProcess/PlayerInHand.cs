using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// One seat of a hand. The parsed values are set by the constructor; the rest is filled in by
	/// Hand when it walks through the actions (amounts are in chips or money of the hand, "InBB" and
	/// "InM" values are divided by the big blind and by Hand.M).
	/// </summary>
	public class PlayerInHand
	{
		public PlayerInHand(PlayerParsedData parsedData)
		{
			Nickname = parsedData.Nickname;
			SeatNmb = parsedData.SeatNmb;
			InitialStacksize = parsedData.Stacksize;
			IsSittingOut = parsedData.IsSittingOut;
			PocketCards = string.IsNullOrEmpty(parsedData.Cards) ? null : new PocketCards(parsedData.Cards);
		}

		public string Nickname { get; set; }
		public string Name => Nickname;
		public int SeatNmb { get; set; }
		public double InitialStacksize { get; set; }
		public bool IsSittingOut { get; set; }
		public PocketCards PocketCards { get; set; }
		public bool IsCardsKnown => PocketCards != null;

		public bool IsHero { get; set; }
		public Positions Position { get; set; }
		public bool IsFirstToActInHand { get; set; }
		public bool PostedSmallBlindFirst { get; set; }
		public bool PostedBigBlindFirst { get; set; }

		[Initial] public double InitialStacksizeInBB { get; set; }
		[Initial] public double InitialStacksizeInM { get; set; }
		/// <summary>
		/// The smaller of this player's initial stack and the largest one among the other players.
		/// </summary>
		[Initial] public double EffInitialStacksizeInBB { get; set; }
		[Initial] public double EffInitialStacksizeInM { get; set; }
		/// <summary>
		/// Effective initial stack against the players who act after this one preflop.
		/// </summary>
		[Initial] public double EffStackAmongNextPlayersInBB { get; set; }
		[Initial] public double EffStackAmongNextPlayersInM { get; set; }

		[Dynamic] public bool IsFolded { get; set; }
		[Dynamic] public bool DidVpip { get; set; }
		/// <summary>
		/// Chips left behind after the last processed action.
		/// </summary>
		[Dynamic] public double Stacksize { get; set; }
		[Dynamic] public double StacksizeInBBDynamic { get; set; }
		/// <summary>
		/// Null once the player folded or when nobody else is left to play against.
		/// </summary>
		[Dynamic] public double? EffStacksizeInBBDynamic { get; set; }
		/// <summary>
		/// Null when the hand has no hero or either of the two folded.
		/// </summary>
		[Dynamic] public double? EffStacksizeVsHeroInBBDynamic { get; set; }

		[Final] public double AmountCollected { get; set; }
		/// <summary>
		/// Net result of the hand: collected less invested.
		/// </summary>
		[Final] public double AmountWonInHand { get; set; }
		[Final] public bool IsWinner => AmountCollected > 0;
		[Final] public bool WentToSd { get; set; }

		private Lazy<double[]> _allinEquities;
		private int _allinIndex;

		/// <summary>
		/// This player's all-in equity in percent against the other hands shown in the all-in, on the
		/// board dealt when the betting ended; null when the hand had no all-in comparison, is Omaha or
		/// this player's cards were not shown. Worked out on first read, shared by all the players compared.
		/// </summary>
		[Final] public double? WinAllInChance => _allinEquities?.Value[_allinIndex];

		/// <summary>
		/// Gives every player of the all-in comparison the same lazily worked-out equities.
		/// </summary>
		internal static void SetAllinComparison(IList<PlayerInHand> players, string board)
		{
			var equities = new Lazy<double[]>(() => AllinEquity.Calculate(board, players.Select(x => x.PocketCards.AbbreviationAhJs).ToList()));
			for (int i = 0; i < players.Count; i++)
			{
				players[i]._allinEquities = equities;
				players[i]._allinIndex = i;
			}
		}

		[Final] public double EstimatedInitialStackInNextHand { get; set; }
		[Final] public double EstimatedEffInitialStackInNextHand { get; set; }
		[Final] public Positions EstimatedPositionInNextHand { get; set; }
	}
}
