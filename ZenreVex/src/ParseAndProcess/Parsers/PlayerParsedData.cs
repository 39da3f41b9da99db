using ZenreVex.DataModel;

namespace ZenreVex.ParseAndProcess.Parsers
{
	/// <summary>
	/// One seat as read from a hand history: who sits there, the chips before the hand, what was
	/// posted before the cards, the cards shown and what was collected. The base statistics flags
	/// (Nickname is among them) are set by the light parse, for the players table.
	/// </summary>
	public class PlayerParsedData : PlayerBaseStatsData
	{
		public int SeatNmb { get; set; }
		public double Stacksize { get; set; }
		public bool IsSittingOut { get; set; }

		/// <summary>
		/// Pocket cards written together, e.g. "AhKs", or null when they were not shown.
		/// </summary>
		public string Cards { get; set; }

		public double SmallBlindPosted { get; set; }
		public double BigBlindPosted { get; set; }
		/// <summary>
		/// Dead money posted besides the blinds (antes, a dead small blind with the big one).
		/// </summary>
		public double DeadMoneyPosted { get; set; }
		/// <summary>
		/// The order in which this seat posted a blind, starting at 1; 0 when it posted none.
		/// </summary>
		public int BlindPostOrder { get; set; }

		public double AmountCollected { get; set; }
		public double UncalledBetReturned { get; set; }
	}
}
