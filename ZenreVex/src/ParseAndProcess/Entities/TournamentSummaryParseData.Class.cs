using System;
using System.Collections.Generic;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess.Entities
{
	/// <summary>
	/// What a tournament summary tells: the tournament, its price and the players' results.
	/// BuyIn is the whole price of one entry in cents; BuyInWithRake the same in money of Currency.
	/// </summary>
	public class TournamentSummaryParseData
	{
		public long TournamentId { get; set; }
		public Rooms Room { get; set; }
		public DateTime? StartDate { get; set; }
		public Currencies Currency { get; set; }
		public double BuyInWithRake { get; set; }
		public int BuyIn => (int)Math.Round(BuyInWithRake * 100);
		public bool IsSatellite { get; set; }
		/// <summary>
		/// The summary was exported by another tracker rather than written by the room.
		/// </summary>
		public bool IsImportedFromPT4 { get; set; }
		public List<PlayerTournamentSummaryParseData> PlayerDatas { get; set; } = new List<PlayerTournamentSummaryParseData>();
	}
}
