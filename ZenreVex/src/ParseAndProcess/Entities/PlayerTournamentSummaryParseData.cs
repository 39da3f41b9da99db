namespace ZenreVex.ParseAndProcess.Entities
{
	/// <summary>
	/// One player's result in a tournament summary. EntriesCount counts the first entry and every
	/// re-entry or rebuy, each paid at the tournament's buy-in.
	/// </summary>
	public class PlayerTournamentSummaryParseData
	{
		public string Nickname { get; set; }
		public bool IsHero { get; set; }
		/// <summary>
		/// Null while the player is still playing.
		/// </summary>
		public int? Place { get; set; }
		public double Prize { get; set; }
		public int EntriesCount { get; set; } = 1;
	}
}
