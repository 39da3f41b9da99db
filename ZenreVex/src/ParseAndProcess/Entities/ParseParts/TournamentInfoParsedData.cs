namespace ZenreVex.ParseAndProcess.Entities.ParseParts
{
	/// <summary>
	/// Tournament details read from a hand's first line, e.g. "Tournament #123, $3.30+$0.20 USD".
	/// Amounts are in the tournament's currency.
	/// </summary>
	public class TournamentInfoParsedData
	{
		public long TournamentId { get; set; }
		public double BuyIn { get; set; }
		public double Rake { get; set; }
		public double Bounty { get; set; }
	}
}
